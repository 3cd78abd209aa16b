// Stand-in for the 7-Zip LZMA SDK's adaptive bit decoder (not the SDK's code), written from the
// LZMA range coding algorithm: an 11-bit probability that the next bit is 0, moved 1/32 of the way
// towards each bit it decodes.
namespace SevenZip.Compression.RangeCoder
{
	public struct BitDecoder
	{
		private const int ProbabilityBits = 11;
		private const uint One = 1u << ProbabilityBits;
		private const int AdaptShift = 5;

		private uint probabilityOfZero;

		// Even odds.
		public void Init()
		{
			probabilityOfZero = One / 2;
		}

		public uint Decode(Decoder rangeDecoder)
		{
			uint bound = (rangeDecoder.range >> ProbabilityBits) * probabilityOfZero;
			uint bit;
			if (rangeDecoder.code < bound)
			{
				rangeDecoder.range = bound;
				probabilityOfZero += (One - probabilityOfZero) >> AdaptShift;
				bit = 0;
			}
			else
			{
				rangeDecoder.range -= bound;
				rangeDecoder.code -= bound;
				probabilityOfZero -= probabilityOfZero >> AdaptShift;
				bit = 1;
			}
			rangeDecoder.Normalize();
			return bit;
		}
	}
}
