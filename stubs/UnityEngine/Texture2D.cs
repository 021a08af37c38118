// Stand-in for Unity's Texture2D: LoadImage keeps the bytes; nothing is decoded.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        /// <summary>The size is taken from the image in Unity; nothing is decoded here.</summary>
        public Texture2D(int width, int height)
        {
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
