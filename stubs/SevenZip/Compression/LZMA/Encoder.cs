// Stand-in for the 7-Zip LZMA SDK's encoder (not the SDK's code): the work is done by the
// SharpCompress package's LZMA encoder. WriteCoderProperties writes the 5 property bytes (lc/lp/pb
// and dictionary size) and Code writes the raw LZMA stream, with no end marker, for what follows.
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip.Compression.LZMA
{
	public class Encoder
	{
		// SharpCompress's defaults: lc 3, lp 0, pb 2, a 1 MiB dictionary, no end marker.
		private readonly LzmaEncoderProperties settings = new LzmaEncoderProperties();

		public void WriteCoderProperties(Stream outStream)
		{
			// The encoder reports its property bytes as soon as it is made; nothing is written to
			// its own output until data comes.
			using (LzmaStream encoder = new LzmaStream(settings, false, Stream.Null))
			{
				outStream.Write(encoder.Properties, 0, encoder.Properties.Length);
			}
		}

		// Encodes inStream from its position to its end. inSize and outSize are not needed: the
		// caller records the size itself. Progress gets the bytes read so far (output size unknown).
		public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
		{
			long done = 0;
			byte[] buffer = new byte[1 << 16];
			int read;
			using (LzmaStream encoder = new LzmaStream(settings, false, outStream))
			{
				while ((read = inStream.Read(buffer, 0, buffer.Length)) > 0)
				{
					encoder.Write(buffer, 0, read);
					done += read;
					if (progress != null)
						progress.SetProgress(done, -1);
				}
			}
		}
	}
}
