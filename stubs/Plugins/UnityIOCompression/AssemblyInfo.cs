// Part of the plain stand-in for Unity.IO.Compression.
// The game's src/unity_IO_compression/CopyEncoder.cs (built into its assembly) uses the
// library-internal DeflateInput and OutputBuffer.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("StarRaid")]
