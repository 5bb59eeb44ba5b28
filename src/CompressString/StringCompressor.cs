/*
 * Compresses and restores data in two separate formats. Compress and Decompress run raw Deflate
 * over byte arrays. CompressString and DecompressString GZip the UTF-8 text, prefix the original
 * byte count and encode the result as Base64. Each pair reads only its own output, and every
 * method returns null for null input.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace CompressString
{

internal static class StringCompressor
{
    public static byte[] Compress(byte[] data) {
        if (data == null) {
            return null;
        }

        MemoryStream memoryStream = new MemoryStream();
        // Disposing the Deflate stream flushes its last block into memoryStream, and
        // MemoryStream.ToArray still works after the stream is closed.
        using (DeflateStream deflateStream = new DeflateStream(memoryStream, CompressionLevel.Optimal)) {
            deflateStream.Write(data, 0, data.Length);
        }
        return memoryStream.ToArray();
    }

    public static byte[] Decompress(byte[] data) {
        if (data == null) {
            return null;
        }

        MemoryStream input = new MemoryStream(data);
        MemoryStream output = new MemoryStream();
        using (DeflateStream deflateStream = new DeflateStream(input, CompressionMode.Decompress)) {
            deflateStream.CopyTo(output);
        }
        return output.ToArray();
    }

    public static string CompressString(string text) {
        if (text == null) {
            return null;
        }

        byte[] textBytes = Encoding.UTF8.GetBytes(text);
        MemoryStream memoryStream = new MemoryStream();
        byte[] compressedData;
        // leaveOpen true keeps memoryStream usable after the GZip stream is disposed and flushed,
        // so it can be rewound and read back.
        using (GZipStream gzipStream = new GZipStream(memoryStream, CompressionMode.Compress, true)) {
            gzipStream.Write(textBytes, 0, textBytes.Length);
        }
        memoryStream.Position = 0;
        compressedData = new byte[memoryStream.Length];
        memoryStream.Read(compressedData, 0, compressedData.Length);

        byte[] gZipBuffer = new byte[compressedData.Length + 4];
        Buffer.BlockCopy(compressedData, 0, gZipBuffer, 4, compressedData.Length);
        // The first 4 bytes hold the uncompressed UTF-8 byte count in BitConverter's machine byte
        // order, and the GZip data follows; "abc" stores 3.
        Buffer.BlockCopy(BitConverter.GetBytes(textBytes.Length), 0, gZipBuffer, 0, 4);
        return Convert.ToBase64String(gZipBuffer);
    }

    public static string DecompressString(string compressedText) {
        if (compressedText == null) {
            return null;
        }

        byte[] gZipBuffer = Convert.FromBase64String(compressedText);
        using (MemoryStream memoryStream = new MemoryStream()) {
            // The prefix sizes the output buffer, so it must be the byte count of the text that
            // was compressed.
            int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
            memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

            byte[] buffer = new byte[dataLength];

            memoryStream.Position = 0;
            using (GZipStream gzipStream = new GZipStream(memoryStream, CompressionMode.Decompress)) {
                int totalRead = 0;
                // A single Read can return fewer bytes than requested, so reading repeats until
                // the buffer is full or the stream ends.
                while (totalRead < buffer.Length) {
                    int read = gzipStream.Read(buffer, totalRead, buffer.Length - totalRead);
                    if (read <= 0) {
                        break;
                    }
                    totalRead += read;
                }
            }

            return Encoding.UTF8.GetString(buffer);
        }
    }
}
}
