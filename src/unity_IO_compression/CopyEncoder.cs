/*
 * Writes one Deflate stored block: a three-bit header, padding to a byte boundary, the LEN/NLEN
 * pair, then up to 65531 raw input bytes, which are marked as consumed.
 */
using System;

namespace Unity.IO.Compression
{
    internal class CopyEncoder
    {
        const int PaddingSize = 5;
        const int MaxUncompressedBlockSize = 65536;

        public CopyEncoder() { }
      
      public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
        {
            int blockSize = 0;
            if (input != null)
            {
                // Leaves output room for the header and length fields; a null input produces an
                // empty block.
                blockSize = Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);
                if (blockSize > MaxUncompressedBlockSize - PaddingSize)
                    blockSize = MaxUncompressedBlockSize - PaddingSize;
            }
            if (isFinal)
                output.WriteBits(3, 1);
            else
                output.WriteBits(3, 0);
            // LEN and NLEN must start on a byte boundary.
            output.FlushBits();
            WriteLenNLen((ushort)blockSize, output);
            if (input != null && blockSize > 0)
            {
                output.WriteBytes(input.Buffer, input.StartIndex, blockSize);
                // Advances the input so the next call continues after these bytes.
                input.ConsumeBytes(blockSize);
            }
        }


        private void WriteLenNLen(ushort len, OutputBuffer output)
        {
            output.WriteUInt16(len);
            // One's-complement check value, so a length of 5 gives 65530.
            ushort notLen = (ushort)~len;
            output.WriteUInt16(notLen);
        }
    }
}
