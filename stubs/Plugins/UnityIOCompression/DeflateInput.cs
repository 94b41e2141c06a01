// Stands in for the Unity.IO.Compression library's internal DeflateInput: the bytes still waiting to be
// encoded (Buffer from StartIndex, Count bytes), as the game's CopyEncoder reads and consumes them.
using System;

namespace Unity.IO.Compression
{
	internal class DeflateInput
	{
		internal DeflateInput(byte[] buffer, int startIndex, int count)
		{
			Buffer = buffer;
			StartIndex = startIndex;
			Count = count;
		}

		internal byte[] Buffer { get; private set; }
		internal int StartIndex { get; private set; }
		internal int Count { get; private set; }

		internal void ConsumeBytes(int n)
		{
			if (n < 0 || n > Count) throw new ArgumentOutOfRangeException("n");
			StartIndex += n;
			Count -= n;
		}
	}
}
