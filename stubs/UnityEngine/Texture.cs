// Engine stand-in: UnityEngine.Texture and Texture2D (keep their size and pixels; nothing is drawn).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels_;

        internal Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels_ = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels_[y * width + x] = color;
        }

        /// <summary>
        /// Apply does nothing here, while in Unity it uploads the set pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }
}
