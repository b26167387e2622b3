// Stand-in for the Unity engine: ScreenCapture, a PNG of the last GUI frame with each element's rect outlined.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        private static uint[] itsCrcTable;

        // Black, with every GUI element of the last frame outlined in white; text is left out.
        public static void CaptureScreenshot(string filename)
        {
            // Unity takes the screenshot at the end of the frame from the rendered image; this
            // stub writes the file at once, inside this call.
            int width = Math.Max(1, Screen.width), height = Math.Max(1, Screen.height), stride = 1 + width * 3;
            byte[] rows = new byte[stride * height];
            foreach (GuiElement e in GUI.itsLastFrame)
            {
                Rect r = e.ScreenRect;
                int x0 = (int)Math.Floor(r.x), y0 = (int)Math.Floor(r.y);
                int x1 = (int)Math.Ceiling(r.xMax) - 1, y1 = (int)Math.Ceiling(r.yMax) - 1;
                for (int x = x0; x <= x1; x++)
                {
                    Plot(rows, width, height, x, y0);
                    Plot(rows, width, height, x, y1);
                }
                for (int y = y0; y <= y1; y++)
                {
                    Plot(rows, width, height, x0, y);
                    Plot(rows, width, height, x1, y);
                }
            }
            string path = Path.GetFullPath(filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream file = File.Create(path))
            {
                file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                byte[] header = new byte[13];
                BigEndian(header, 0, (uint)width);
                BigEndian(header, 4, (uint)height);
                header[8] = 8;
                header[9] = 2;
                Chunk(file, "IHDR", header);
                MemoryStream packed = new MemoryStream();
                using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
                    z.Write(rows);
                Chunk(file, "IDAT", packed.ToArray());
                Chunk(file, "IEND", new byte[0]);
            }
        }

        private static void Plot(byte[] rows, int width, int height, int x, int y)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
                return;
            int at = y * (1 + width * 3) + 1 + x * 3;
            rows[at] = rows[at + 1] = rows[at + 2] = 255;
        }

        private static void BigEndian(byte[] to, int at, uint value)
        {
            to[at] = (byte)(value >> 24);
            to[at + 1] = (byte)(value >> 16);
            to[at + 2] = (byte)(value >> 8);
            to[at + 3] = (byte)value;
        }

        private static void Chunk(Stream to, string type, byte[] data)
        {
            byte[] head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            uint crc = Crc(Crc(0xFFFFFFFF, head, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFF;
            byte[] tail = new byte[4];
            BigEndian(tail, 0, crc);
            to.Write(head);
            to.Write(data);
            to.Write(tail);
        }

        private static uint Crc(uint crc, byte[] data, int start, int count)
        {
            if (itsCrcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                itsCrcTable = table;
            }
            for (int n = start; n < start + count; n++)
                crc = itsCrcTable[(crc ^ data[n]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }
}
