// Stand-in for the 7-Zip LZMA SDK's decoder (not the SDK's code): the work is done by the
// SharpCompress package's LZMA decoder, reading a raw LZMA stream after the 5 property bytes were
// given to SetDecoderProperties.
using System.IO;

namespace SevenZip.Compression.LZMA
{
	public class Decoder
	{
		private readonly SharpCompress.Compressors.LZMA.Decoder decoder = new SharpCompress.Compressors.LZMA.Decoder();

		public void SetDecoderProperties(byte[] properties)
		{
			decoder.SetDecoderProperties(properties);
		}

		// Writes outSize bytes (or up to the end marker when outSize is -1). An empty file's stream
		// holds no coded bytes, so nothing is read for outSize 0.
		public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
		{
			if (outSize == 0)
				return;
			decoder.Code(inStream, outStream, inSize, outSize, progress == null ? null : new Progress(progress));
		}

		private class Progress : SharpCompress.Compressors.LZMA.ICodeProgress
		{
			private readonly ICodeProgress target;

			public Progress(ICodeProgress target)
			{
				this.target = target;
			}

			public void SetProgress(long inSize, long outSize)
			{
				target.SetProgress(inSize, outSize);
			}
		}
	}
}
