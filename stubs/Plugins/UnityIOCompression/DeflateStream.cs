// Stands in for the Unity.IO.Compression library (a port of .NET's managed deflate): DeflateStream and
// CompressionMode, handed on to System.IO.Compression (raw RFC 1951 deflate data, no zlib header).
using System;
using System.IO;

namespace Unity.IO.Compression
{
	public enum CompressionMode
	{
		Decompress = 0,
		Compress = 1,
	}

	public class DeflateStream : Stream
	{
		private System.IO.Compression.DeflateStream mStream;

		public DeflateStream(Stream stream, CompressionMode mode) : this(stream, mode, false)
		{
		}

		public DeflateStream(Stream stream, CompressionMode mode, bool leaveOpen)
		{
			// Any mode but Compress decompresses here, while the library rejects a value outside
			// the enum.
			mStream = new System.IO.Compression.DeflateStream(stream,
				mode == CompressionMode.Compress ? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress,
				leaveOpen);
		}

		public override bool CanRead { get { return mStream.CanRead; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return mStream.CanWrite; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }

		public override int Read(byte[] array, int offset, int count) { return mStream.Read(array, offset, count); }
		public override void Write(byte[] array, int offset, int count) { mStream.Write(array, offset, count); }
		public override void Flush() { mStream.Flush(); }

		protected override void Dispose(bool disposing)
		{
			if (disposing) mStream.Dispose();
			base.Dispose(disposing);
		}
	}
}
