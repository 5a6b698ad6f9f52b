using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: does Unity's part. It builds the scene (an object "Main Camera" with a Camera and an
/// object with Init), runs frames of 0.02 s through the stand-in engine, and hands Init the clicks,
/// taps and keys read from standard input, one command a line.
/// </summary>
public class Program
{
  private const float frame = 0.02f;

  public static void Main(string[] args)
  {
    if(args.Length == 2)
    {
      Screen.width = int.Parse(args[0]);
      Screen.height = int.Parse(args[1]);
    }
    new GameObject("Main Camera").AddComponent<Camera>();
    new GameObject("Init").AddComponent<Init>();
    Run(0.5f);
    string line;
    while(!Engine.Quitting && ((line = Console.ReadLine()) != null))
    {
      string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
      float x = 0f;
      float y = 0f;
      KeyCode key;
      bool point = (word.Length == 3) && Number(word[1], out x) && Number(word[2], out y);
      if(point && (word[0] == "click")){ Input.Click(new Vector3(x, y, 0f)); Run(0.5f); }
      else if(point && (word[0] == "tap")){ Input.Tap(new Vector2(x, y)); Run(0.5f); }
      else if((word.Length == 2) && (word[0] == "key") && Enum.TryParse(word[1], out key)){ Input.Press(key); Run(0.5f); }
      else if((word.Length == 2) && (word[0] == "wait") && Number(word[1], out x)){ Run(x); }
      else if((word.Length == 1) && (word[0] == "scene")){ Scene(); }
      else
      {
        Console.WriteLine("commands: click X Y | tap X Y | key NAME (Escape, Q, Backspace, Question) | wait S | scene");
      }
    }
  }

  private static bool Number(string text, out float value)
  {
    return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
  }

  private static void Run(float seconds)
  {
    for(int i = 0; i < Math.Round(seconds / frame); i++)
    {
      Engine.Frame(frame);
    }
  }

  private static void Scene()
  {
    foreach(GameObject go in Engine.Scene)
    {
      if(!go.activeSelf){ continue; }
      Vector3 p = go.transform.position;
      Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1:0.###} {2:0.###} {3:0.###}", go.name, p.x, p.y, p.z));
    }
  }
}
