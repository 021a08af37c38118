// Stand-in for Unity's Texture2D: LoadImage keeps the bytes; nothing is decoded.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        internal byte[] image;

        public bool LoadImage(byte[] data)
        {
            image = data;
            return data != null && data.Length > 0;
        }

        /// <summary>The stand-in's record of the bytes LoadImage took.</summary>
        public byte[] Bytes { get { return image; } }
    }
}
