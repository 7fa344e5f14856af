// Stands in for UnityEngine.Texture2D: LoadImage reads a PNG or JPEG's size; no pixels are kept.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public bool LoadImage(byte[] data)
        {
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = BigEndian(data, 16, 4);
                height = BigEndian(data, 20, 4);
                return true;
            }
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) return false;
            for (int i = 2; i + 9 < data.Length;)
            {
                if (data[i] != 0xFF) return false;
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = BigEndian(data, i + 5, 2);
                    width = BigEndian(data, i + 7, 2);
                    return true;
                }
                i += 2 + BigEndian(data, i + 2, 2);
            }
            return false;
        }

        static int BigEndian(byte[] data, int at, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++) v = (v << 8) | data[at + i];
            return v;
        }
    }
}
