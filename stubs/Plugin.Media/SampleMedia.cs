// Stand-in for the phone's camera sensor and codecs: writes the pictures (PNG) and clips
// (uncompressed AVI) the camera and gallery stand-ins hand out, and encodes PNGs for the signature
// pad and the image editor's blank canvas. Linked into the Plugin.Media, NativeMedia, SignaturePad.Forms and
// SfImageEditor stand-ins.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace DeviceStandIns
{
    internal static class SampleMedia
    {
        private static readonly uint[] CrcTable = BuildCrcTable();

        /// <summary>
        /// A photo: a colour gradient whose tint changes with the time it was taken.
        /// </summary>
        public static void WritePhoto(string path, int width, int height)
        {
            var tint = (byte)(DateTime.Now.Ticks / TimeSpan.TicksPerSecond % 256);
            var rgba = new byte[width * height * 4];
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    var i = (y * width + x) * 4;
                    rgba[i] = (byte)(x * 255 / Math.Max(1, width - 1));
                    rgba[i + 1] = (byte)(y * 255 / Math.Max(1, height - 1));
                    rgba[i + 2] = tint;
                    rgba[i + 3] = 255;
                }
            }

            File.WriteAllBytes(path, Png(width, height, rgba));
        }

        public static byte[] Png(int width, int height, byte[] rgba)
        {
            // Each row uses the Sub filter: a byte is stored as its difference to the pixel on its left.
            var raw = new byte[(width * 4 + 1) * height];
            for (var y = 0; y < height; y++)
            {
                var row = y * (width * 4 + 1);
                raw[row] = 1;
                for (var i = 0; i < width * 4; i++)
                {
                    raw[row + 1 + i] = (byte)(rgba[y * width * 4 + i] - (i < 4 ? 0 : rgba[y * width * 4 + i - 4]));
                }
            }

            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                zlib.Write(raw, 0, raw.Length);
            }

            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;

            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            WritePngChunk(png, "IHDR", header);
            WritePngChunk(png, "IDAT", compressed.ToArray());
            WritePngChunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        /// <summary>
        /// A two second clip (10 frames at 5 fps) of a bar moving across, as an uncompressed AVI.
        /// </summary>
        public static void WriteVideo(string path, int width, int height)
        {
            const int frames = 10;
            const int fps = 5;
            var stride = (width * 3 + 3) & ~3;
            var frameSize = stride * height;

            var movi = new MemoryStream();
            var index = new MemoryStream();
            var moviWriter = new BinaryWriter(movi);
            var indexWriter = new BinaryWriter(index);
            moviWriter.Write(Encoding.ASCII.GetBytes("movi"));
            for (var f = 0; f < frames; f++)
            {
                var frame = new byte[frameSize];
                for (var y = 0; y < height; y++)
                {
                    for (var x = 0; x < width; x++)
                    {
                        var lit = x * frames / width == f;
                        var i = y * stride + x * 3;
                        frame[i] = lit ? (byte)255 : (byte)40;
                        frame[i + 1] = (byte)(y * 255 / height);
                        frame[i + 2] = lit ? (byte)255 : (byte)(f * 25);
                    }
                }

                indexWriter.Write(Encoding.ASCII.GetBytes("00db"));
                indexWriter.Write(0x10);
                indexWriter.Write((int)movi.Length);
                indexWriter.Write(frameSize);
                moviWriter.Write(Encoding.ASCII.GetBytes("00db"));
                moviWriter.Write(frameSize);
                moviWriter.Write(frame);
            }

            var avih = Build(w =>
            {
                w.Write(1000000 / fps);
                w.Write(frameSize * fps);
                w.Write(0);
                w.Write(0x10);
                w.Write(frames);
                w.Write(0);
                w.Write(1);
                w.Write(frameSize);
                w.Write(width);
                w.Write(height);
                w.Write(new byte[16]);
            });
            var strh = Build(w =>
            {
                w.Write(Encoding.ASCII.GetBytes("vidsDIB "));
                w.Write(0);
                w.Write(0);
                w.Write(0);
                w.Write(1);
                w.Write(fps);
                w.Write(0);
                w.Write(frames);
                w.Write(frameSize);
                w.Write(-1);
                w.Write(0);
                w.Write((short)0);
                w.Write((short)0);
                w.Write((short)width);
                w.Write((short)height);
            });
            var strf = Build(w =>
            {
                w.Write(40);
                w.Write(width);
                w.Write(height);
                w.Write((short)1);
                w.Write((short)24);
                w.Write(0);
                w.Write(frameSize);
                w.Write(new byte[16]);
            });

            var strl = List("strl", Chunk("strh", strh), Chunk("strf", strf));
            var hdrl = List("hdrl", Chunk("avih", avih), strl);
            var body = Concat(Encoding.ASCII.GetBytes("AVI "), hdrl, Chunk("LIST", movi.ToArray()), Chunk("idx1", index.ToArray()));
            File.WriteAllBytes(path, Chunk("RIFF", body));
        }

        private static byte[] Build(Action<BinaryWriter> write)
        {
            var stream = new MemoryStream();
            write(new BinaryWriter(stream));
            return stream.ToArray();
        }

        private static byte[] List(string type, params byte[][] chunks)
        {
            return Chunk("LIST", Concat(Encoding.ASCII.GetBytes(type), Concat(chunks)));
        }

        private static byte[] Chunk(string fourCc, byte[] data)
        {
            return Build(w =>
            {
                w.Write(Encoding.ASCII.GetBytes(fourCc));
                w.Write(data.Length);
                w.Write(data);
                if (data.Length % 2 == 1)
                {
                    w.Write((byte)0);
                }
            });
        }

        private static byte[] Concat(params byte[][] parts)
        {
            return Build(w =>
            {
                foreach (var part in parts)
                {
                    w.Write(part);
                }
            });
        }

        private static void WritePngChunk(Stream stream, string type, byte[] data)
        {
            var typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
            Buffer.BlockCopy(data, 0, typeAndData, 4, data.Length);

            var buffer = new byte[4];
            WriteBigEndian(buffer, 0, (uint)data.Length);
            stream.Write(buffer, 0, 4);
            stream.Write(typeAndData, 0, typeAndData.Length);

            var crc = 0xFFFFFFFFu;
            foreach (var b in typeAndData)
            {
                crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }

            WriteBigEndian(buffer, 0, crc ^ 0xFFFFFFFFu);
            stream.Write(buffer, 0, 4);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint[] BuildCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                var c = n;
                for (var k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }

                table[n] = c;
            }

            return table;
        }
    }
}
