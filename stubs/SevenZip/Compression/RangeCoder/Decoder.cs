// Stand-in for the 7-Zip LZMA SDK's range decoder (not the SDK's code), written from the LZMA range
// coding algorithm: it holds the current range and code value and reads the coded bytes from a
// stream. BitDecoder does the per-bit work; the project's BitTreeDecoder passes this along.
using System.IO;

namespace SevenZip.Compression.RangeCoder
{
	public class Decoder
	{
		// Below this the range is widened by one byte.
		internal const uint TopValue = 1u << 24;

		internal uint range;
		internal uint code;
		private Stream input;

		internal void Normalize()
		{
			if (range < TopValue)
			{
				range <<= 8;
				code = (code << 8) | (byte)input.ReadByte();
			}
		}
	}
}
