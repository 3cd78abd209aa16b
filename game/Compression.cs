/*
 * Compresses files with the SevenZip LZMA encoder and restores them from a file or a byte array.
 * The class is a singleton reached through instance. Compressed data starts with a header of 5
 * coder-property bytes followed by the 8-byte uncompressed length, and the LZMA stream comes after
 * that. Both decompress overloads read this header in the same order to set up the decoder and
 * learn the output size.
 */
using SevenZip;
using SevenZip.Compression.LZMA;
using System.IO;
using System;

public class Compression
{
    /// <summary>
    /// 单例
    /// </summary>
    private Compression() { }
    /// <summary>
    /// The private constructor means this field is the only instance.
    /// </summary>
    public static readonly Compression instance = new Compression();

    //压缩文件
    public void CompressFileLZMA(string inFile, string outFile)
    {
        // The header order here (properties, then length) must match what the decompress methods
        // read.
        Encoder coder = new Encoder();
        FileStream input = new FileStream(inFile, FileMode.Open);
        // FileMode.Create replaces any existing outFile.
        FileStream output = new FileStream(outFile, FileMode.Create);

        // Write the encoder properties
        coder.WriteCoderProperties(output);

        // Write the decompressed file size.
        output.Write(BitConverter.GetBytes(input.Length), 0, 8);

        // Encode the file.
        coder.Code(input, output, input.Length, -1, null);
        output.Flush();
        output.Close();
        input.Close();
    }

    //解压文件
    public void DecompressFileLZMA(string inFile, string outFile)
    {
        Decoder coder = new Decoder();
        using FileStream input = new FileStream(inFile, FileMode.Open);
        using FileStream output = new FileStream(outFile, FileMode.Create);

        // Read the decoder properties
        byte[] properties = new byte[5];
        // These five bytes are the ones WriteCoderProperties put at the head of the file.
        input.Read(properties, 0, 5);

        // Read in the decompress file size.
        byte[] fileLengthBytes = new byte[8];
        input.Read(fileLengthBytes, 0, 8);
        // For example, a 1024-byte original was stored as the 8 bytes of 1024L. Those bytes are
        // read back here as the exact output size.
        long fileLength = BitConverter.ToInt64(fileLengthBytes, 0);

        // Decompress the file.
        coder.SetDecoderProperties(properties);
        // The decoder stops once fileLength bytes are written. input.Length also counts the 13
        // header bytes.
        coder.Code(input, output, input.Length, fileLength, null);
        output.Flush();
        output.Close();
        input.Close();
    }
    //byte[] 转换成文件
    public void DecompressFileLZMA(byte[] inFile, string outFile)
    {
        Decoder coder = new Decoder();
        // The array must hold the whole compressed file, header included, as written by
        // CompressFileLZMA.
        MemoryStream input = new MemoryStream(inFile);
        using FileStream output = new FileStream(outFile, FileMode.Create);

        // Read the decoder properties
        byte[] properties = new byte[5];
        input.Read(properties, 0, 5);

        // Read in the decompress file size.
        byte[] fileLengthBytes = new byte[8];
        input.Read(fileLengthBytes, 0, 8);
        long fileLength = BitConverter.ToInt64(fileLengthBytes, 0);

        // Decompress the file.
        coder.SetDecoderProperties(properties);
        coder.Code(input, output, input.Length, fileLength, null);
        output.Flush();
        output.Close();
        input.Close();
    }
}
