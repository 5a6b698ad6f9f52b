// A plain stand-in of the Unity engine (not Unity's code): textures and sprites. Nothing is drawn;
// a texture knows the size that its PNG's header gives.
namespace UnityEngine
{
  public class Texture2D
  {
    public int width;
    public int height;
    internal byte[] png;

    public Texture2D(int width, int height)
    {
      this.width = width;
      this.height = height;
    }
  }

  public static class ImageConversion
  {
    /// <summary>
    /// Width and height come from the IHDR chunk, big-endian at bytes 16 and 20.
    /// </summary>
    public static bool LoadImage(this Texture2D texture, byte[] data)
    {
      texture.width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
      texture.height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
      texture.png = data;
      return true;
    }

    /// <summary>
    /// The image that the texture holds, as PNG bytes.
    /// </summary>
    public static byte[] EncodeToPNG(this Texture2D texture)
    {
      return texture.png;
    }
  }

  public class Sprite
  {
    public Texture2D texture;
    public Rect rect;
    public float pixelsPerUnit = 100f;

    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
    {
      return new Sprite { texture = texture, rect = rect };
    }
  }

  public class SpriteRenderer : Component
  {
    public Sprite sprite;
  }
}
