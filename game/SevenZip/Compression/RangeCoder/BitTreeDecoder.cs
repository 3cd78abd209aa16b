/*
 * Decodes fixed-width symbols from a range decoder by walking a binary tree of adaptive bit
 * models, where each step doubles the node index and adds the decoded bit. Init must run before
 * decoding. Decode yields the most significant bit first, and ReverseDecode yields the least
 * significant bit first.
 */
namespace SevenZip.Compression.RangeCoder
{
	internal struct BitTreeDecoder
	{
		private BitDecoder[] Models;

		private int NumBitLevels;

		public BitTreeDecoder(int numBitLevels)
		{
			NumBitLevels = numBitLevels;
			Models = new BitDecoder[1 << numBitLevels];
		}

		public void Init()
		{
			for (uint i = 1u; (ulong)i < (ulong)(1 << NumBitLevels); i++)
			{
				Models[i].Init();
			}
		}

		public uint Decode(Decoder rangeDecoder)
		{
			uint index = 1u;
			for (int bitIndex = NumBitLevels; bitIndex > 0; bitIndex--)
			{
				index = (index << 1) + Models[index].Decode(rangeDecoder);
			}
			// The index ends at 2^n plus the symbol: for n = 3 and bits 1,0,1 it reaches 13, which
			// gives 5.
			return index - (uint)(1 << NumBitLevels);
		}

		public uint ReverseDecode(Decoder rangeDecoder)
		{
			uint index = 1u;
			uint symbol = 0u;
			for (int i = 0; i < NumBitLevels; i++)
			{
				uint bit = Models[index].Decode(rangeDecoder);
				index <<= 1;
				index += bit;
				symbol |= bit << (i & 0x1F);
			}
			return symbol;
		}

		public static uint ReverseDecode(BitDecoder[] Models, uint startIndex, Decoder rangeDecoder, int NumBitLevels)
		{
			uint index = 1u;
			uint symbol = 0u;
			for (int i = 0; i < NumBitLevels; i++)
			{
				uint bit = Models[startIndex + index].Decode(rangeDecoder);
				index <<= 1;
				index += bit;
				symbol |= bit << (i & 0x1F);
			}
			return symbol;
		}
	}
}
