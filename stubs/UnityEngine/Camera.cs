// A plain stand-in of the Unity engine (not Unity's code): the orthographic camera, rays and box
// colliders, so that a click at a screen pixel reaches the object drawn there.
using System;

namespace UnityEngine
{
  public enum CameraClearFlags
  {
    SolidColor
  }

  public class Camera : Component
  {
    public bool orthographic = false;
    public float orthographicSize = 5f;
    public CameraClearFlags clearFlags;
    public Color backgroundColor;

    /// <summary>
    /// The Camera on the active object named "Main Camera", else null.
    /// </summary>
    public static Camera main
    {
      get
      {
        GameObject go = GameObject.Find("Main Camera");
        if(go == null){ return null; }
        return go.GetComponent<Camera>();
      }
    }

    /// <summary>
    /// Screen pixels from the bottom left, looking along +z.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
      Vector3 c = transform.position;
      float aspect = (float)Screen.width / Screen.height;
      return new Vector3(c.x + (2f * p.x / Screen.width - 1f) * orthographicSize * aspect, c.y + (2f * p.y / Screen.height - 1f) * orthographicSize, c.z + p.z);
    }

    public Ray ScreenPointToRay(Vector3 p)
    {
      Vector3 point = ScreenToWorldPoint(p);
      return new Ray(new Vector3(point.x, point.y, transform.position.z), new Vector3(0f, 0f, 1f));
    }
  }

  public struct Ray
  {
    public Vector3 origin;
    public Vector3 direction;

    public Ray(Vector3 origin, Vector3 direction)
    {
      this.origin = origin;
      this.direction = direction;
    }

    public Vector3 GetPoint(float distance)
    {
      return new Vector3(origin.x + direction.x * distance, origin.y + direction.y * distance, origin.z + direction.z * distance);
    }
  }

  public class BoxCollider : Component
  {
    public Vector3 size;

    /// <summary>
    /// Takes the size of the object's sprite, as Unity does when the collider is added.
    /// </summary>
    private void Awake()
    {
      Sprite sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
      size = new Vector3(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit, 0f);
    }
  }

  public struct RaycastHit
  {
    public BoxCollider collider;
  }

  public static class Physics
  {
    /// <summary>
    /// The nearest active collider whose box holds the ray's x and y and lies ahead of its start.
    /// The stand-in's rays run along +z, as ScreenPointToRay makes them.
    /// </summary>
    public static bool Raycast(Ray ray, out RaycastHit hit)
    {
      hit = new RaycastHit();
      foreach(GameObject go in Engine.Scene)
      {
        BoxCollider box = go.GetComponent<BoxCollider>();
        if(!go.activeSelf || (box == null)){ continue; }
        Vector3 p = go.transform.position;
        Vector3 s = go.transform.localScale;
        if((Math.Abs(ray.origin.x - p.x) <= box.size.x * s.x / 2f) && (Math.Abs(ray.origin.y - p.y) <= box.size.y * s.y / 2f) && (p.z >= ray.origin.z))
        {
          if((hit.collider == null) || (p.z < hit.collider.transform.position.z)){ hit.collider = box; }
        }
      }
      return hit.collider != null;
    }
  }
}
