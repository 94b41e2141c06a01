// Stands in for the Unity.IO.Compression library's internal OutputBuffer: writes a deflate stream into a
// byte array as RFC 1951 packs it. Bits fill each byte from its least significant bit up, a value's low bit
// first; FlushBits pads to the next byte boundary with zeros; 16-bit values (a stored block's LEN/NLEN) are
// written little-endian. The game's CopyEncoder writes stored blocks through it.
using System;

namespace Unity.IO.Compression
{
	internal class OutputBuffer
	{
		private byte[] mBuffer;
		private int mPos;
		private uint mBitBuf;     // pending bits, the first at bit 0
		private int mBitCount;    // number of pending bits, always below 8 between calls

		internal OutputBuffer(byte[] output)
		{
			mBuffer = output;
		}

		internal int FreeBytes { get { return mBuffer.Length - mPos; } }

		// bytes the pending bits may still take (as the library counts it: whole bytes plus one)
		internal int BitsInBuffer { get { return (mBitCount / 8) + 1; } }

		internal void WriteBits(int n, uint bits)
		{
			mBitBuf |= (bits & ((1u << n) - 1)) << mBitCount;
			mBitCount += n;
			while (mBitCount >= 8)
			{
				mBuffer[mPos++] = (byte)mBitBuf;
				mBitBuf >>= 8;
				mBitCount -= 8;
			}
		}

		internal void FlushBits()
		{
			if (mBitCount > 0)
			{
				mBuffer[mPos++] = (byte)mBitBuf;
				mBitBuf = 0;
				mBitCount = 0;
			}
		}

		internal void WriteUInt16(ushort value)
		{
			WriteBits(8, (uint)(value & 0xFF));
			WriteBits(8, (uint)(value >> 8));
		}

		internal void WriteBytes(byte[] byteArray, int offset, int count)
		{
			if (mBitCount == 0)
			{
				Array.Copy(byteArray, offset, mBuffer, mPos, count);
				mPos += count;
				return;
			}
			for (int i = 0; i < count; i++)
			{
				WriteBits(8, byteArray[offset + i]);
			}
		}
	}
}
