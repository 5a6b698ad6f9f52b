using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprite helpers for Init. A sprite is a GameObject with a SpriteRenderer made from PNG bytes in
/// Res, and a BoxCollider where it takes clicks. A report is made on its first ON call, in front of
/// the board, and shown again or hidden later.
/// </summary>
public static class GO
{
  public static Color Color_bg = new Color(0.9f, 0.9f, 0.85f, 1f);
  private static Dictionary<string, GameObject> reports = new Dictionary<string, GameObject>();

  public static GameObject CreateSprite(string name, byte[] png, Vector3 position, Vector3 scale, bool collider = true)
  {
    GameObject go = new GameObject(name);
    go.transform.position = position;
    go.transform.localScale = scale;
    go.AddComponent<SpriteRenderer>();
    SetSprite(png, go);
    // The collider takes the sprite's size, so it is added after the sprite.
    if(collider){ go.AddComponent<BoxCollider>(); }
    return go;
  }

  public static void SetSprite(byte[] png, GameObject go)
  {
    Texture2D texture = new Texture2D(2, 2);
    texture.LoadImage(png);
    go.GetComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
  }

  /// <summary>
  /// The ball images in Res are named by the colours that Init.GetRandomColor returns.
  /// </summary>
  public static GameObject CreateBall(string name, string color, Vector3 position)
  {
    return CreateSprite(name, (byte[])typeof(Res).GetField(color).GetValue(null), position, new Vector3(1f, 1f, 1f));
  }

  public static void ONrepStart(){ ON("repStart", Res.repStart); }
  public static void ONrepUpdate(){ ON("repUpdate", Res.repUpdate); }
  public static void ONrepStop(){ ON("repStop", Res.repStop); }
  public static void ONwin(){ ON("win", Res.win); }
  public static void OFFrepStart(){ OFF("repStart"); }
  public static void OFFrepUpdate(){ OFF("repUpdate"); }
  public static void OFFrepStop(){ OFF("repStop"); }
  public static void OFFwin(){ OFF("win"); }

  private static void ON(string name, byte[] png)
  {
    if(!reports.ContainsKey(name))
    {
      reports[name] = CreateSprite(name, png, new Vector3(0f, -1f, -3f), new Vector3(1f, 1f, 1f), false);
    }
    reports[name].SetActive(true);
  }

  private static void OFF(string name)
  {
    if(reports.ContainsKey(name)){ reports[name].SetActive(false); }
  }
}
