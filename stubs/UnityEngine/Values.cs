// A plain stand-in of the Unity engine (not Unity's code): the value types that the project uses.
namespace UnityEngine
{
  public struct Vector3
  {
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }
  }

  public struct Vector2
  {
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
      this.x = x;
      this.y = y;
    }

    public static implicit operator Vector3(Vector2 v)
    {
      return new Vector3(v.x, v.y, 0f);
    }
  }

  public struct Color
  {
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a)
    {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }
  }

  public struct Rect
  {
    public float x;
    public float y;
    public float width;
    public float height;

    public Rect(float x, float y, float width, float height)
    {
      this.x = x;
      this.y = y;
      this.width = width;
      this.height = height;
    }
  }
}

// Init.cs imports these namespaces; the stand-in has nothing in them.
namespace UnityEngine.SceneManagement
{
}

namespace UnityEngine.Events
{
}
