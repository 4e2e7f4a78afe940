// Stands in for Unity's orthographic 2D camera, textures, sprites and UI Image. There is no renderer:
// Render fills the camera's target with its background colour.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor;
        public RenderTexture targetTexture;

        /// <summary>The active camera of the loaded scenes.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            var centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                centre.y + (position.y - Screen.height / 2f) * unitsPerPixel, centre.z + position.z);
        }

        public void Render() => targetTexture?.Fill(backgroundColor);
    }

    public enum TextureFormat { RGB24 }

    /// <summary>8-bit RGBA pixels, row by row from the bottom.</summary>
    public class Texture : Object
    {
        internal byte[] data;
        public int width { get; private set; }
        public int height { get; private set; }

        internal Texture(int width, int height) => Resize(width, height);

        internal void Resize(int w, int h)
        {
            width = w;
            height = h;
            data = new byte[w * h * 4];
        }

        internal void Fill(Color c)
        {
            for (int i = 0; i < width * height; i++) Set(i, c);
        }

        internal void Set(int i, Color c)
        {
            data[i * 4] = Byte(c.r);
            data[i * 4 + 1] = Byte(c.g);
            data[i * 4 + 2] = Byte(c.b);
            data[i * 4 + 3] = Byte(c.a);
        }

        static byte Byte(float v) => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) : base(width, height) { }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height) { }

        /// <summary>Copies the source rect of RenderTexture.active into this texture at (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                Array.Copy(from.data, (((int)source.y + y) * from.width + (int)source.x) * 4,
                    data, ((destY + y) * width + destX) * 4, (int)source.width * 4);
        }

        /// <summary>
        /// Coordinates outside the texture read the wrong pixel or throw here, whereas Unity clamps
        /// or repeats them according to the wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            int i = (y * width + x) * 4;
            return new Color(data[i] / 255f, data[i + 1] / 255f, data[i + 2] / 255f, data[i + 3] / 255f);
        }

        public void SetPixel(int x, int y, Color color) => Set(y * width + x, color);

        /// <summary>
        /// This is empty here because SetPixel already writes into data, whereas Unity needs Apply
        /// to upload the pixels.
        /// </summary>
        public void Apply() { }

        /// <summary>A plain stand-in format, not a PNG codec: width, height, then the pixels.</summary>
        public byte[] EncodeToPNG() => BitConverter.GetBytes(width).Concat(BitConverter.GetBytes(height)).Concat(data).ToArray();

        /// <summary>
        /// This reads only the width, height and pixels that EncodeToPNG writes here, whereas Unity
        /// decodes PNG or JPG data.
        /// </summary>
        public bool LoadImage(byte[] bytes)
        {
            Resize(BitConverter.ToInt32(bytes, 0), BitConverter.ToInt32(bytes, 4));
            Array.Copy(bytes, 8, data, 0, data.Length);
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }
}
