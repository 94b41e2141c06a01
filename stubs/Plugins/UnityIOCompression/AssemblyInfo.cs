// Part of the plain stand-in for Unity.IO.Compression.
// The first commit's src/unity_IO_compression/CopyEncoder.cs (built into the game's assembly) uses the
// library-internal DeflateInput and OutputBuffer.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("StarRaid")]
