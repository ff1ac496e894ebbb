/*
 * Compresses and decompresses byte arrays in gzip format with SharpZipLib, entirely in memory.
 */
namespace com.dalrilia.openkernel.util
{
    using com.dalrilia.openfoundation.util;
    using ICSharpCode.SharpZipLib.GZip;
    using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
    using System.IO;

    public class PTGZip
    {
        private PTGZip()
        {
        }

        /// <summary>
        /// Decompresses in two passes. The first reads the whole stream into a scratch buffer the
        /// size of the input only to count the output length. The stream is then rewound and read
        /// again into an array of exactly that length.
        /// </summary>
        public static byte[] Unzip(byte[] data)
        {
            int num = 0;
            int num2 = 0;
            MemoryStream baseInputStream = new MemoryStream(data);
            GZipInputStream stream2 = new GZipInputStream(baseInputStream);
            byte[] buffer = new byte[data.Length];
            while (true)
            {
                num2 = stream2.Read(buffer, 0, buffer.Length);
                if (num2 <= 0)
                {
                    break;
                }
                num += num2;
            }
            buffer = new byte[num];
            baseInputStream.Seek((long) 0L, SeekOrigin.Begin);
            stream2 = new GZipInputStream(baseInputStream);
            num2 = 0;
            while (num > num2)
            {
                int num3 = stream2.Read(buffer, num2, num - num2);
                num2 += num3;
                if (num3 <= 0)
                {
                    break;
                }
            }
            // If the second pass yields a different number of bytes than the first counted, an
            // XPException reports both sizes.
            if (num2 != num)
            {
                throw new XPException("PTGZip internal error: expected size: " + num + ". Read size: " + num2);
            }
            return buffer;
        }

        public static byte[] Zip(byte[] data)
        {
            MemoryStream baseOutputStream = new MemoryStream(data.Length * 3);
            GZipOutputStream stream2 = new GZipOutputStream(baseOutputStream);
            stream2.Write(data, 0, data.Length);
            stream2.Flush();
            // Finish writes the gzip trailer; without it, the returned array would not be a
            // complete gzip stream.
            stream2.Finish();
            return baseOutputStream.ToArray();
        }
    }
}
