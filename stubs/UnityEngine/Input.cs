// A plain stand-in of the Unity engine (not Unity's code): input, time, screen, application and
// random numbers. The host sets the input for the next frame; Engine.Frame clears it after.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  public enum TouchPhase
  {
    Began
  }

  public struct Touch
  {
    public TouchPhase phase;
    public Vector2 position;
  }

  public enum KeyCode
  {
    Backspace,
    Escape,
    Q,
    Question
  }

  public static class Input
  {
    public static Vector3 mousePosition;
    private static bool mouseDown = false;
    private static List<Touch> touches = new List<Touch>();
    private static List<KeyCode> keys = new List<KeyCode>();

    public static int touchCount
    {
      get { return touches.Count; }
    }

    public static Touch GetTouch(int index)
    {
      return touches[index];
    }

    public static bool GetMouseButtonDown(int button)
    {
      return (button == 0) && mouseDown;
    }

    public static bool GetKeyDown(KeyCode key)
    {
      return keys.Contains(key);
    }

    /// <summary>
    /// The host: the left mouse button goes down at a screen pixel.
    /// </summary>
    public static void Click(Vector3 position)
    {
      mousePosition = position;
      mouseDown = true;
    }

    /// <summary>
    /// The host: a touch begins at a screen pixel. The mouse position follows it, as Unity's mouse
    /// simulation with touches does.
    /// </summary>
    public static void Tap(Vector2 position)
    {
      touches.Add(new Touch { phase = TouchPhase.Began, position = position });
      mousePosition = position;
    }

    /// <summary>
    /// The host: a key is pressed.
    /// </summary>
    public static void Press(KeyCode key)
    {
      keys.Add(key);
    }

    internal static void Clear()
    {
      mouseDown = false;
      touches.Clear();
      keys.Clear();
    }
  }

  public static class Time
  {
    public static float deltaTime = 0f;
  }

  public static class Screen
  {
    public static int width = 600;
    public static int height = 960;
  }

  public static class Application
  {
    public static void OpenURL(string url)
    {
      Console.WriteLine("OpenURL " + url);
    }

    public static void Quit()
    {
      Console.WriteLine("Quit");
      Engine.Quitting = true;
    }
  }

  public static class Random
  {
    private static System.Random random = new System.Random();

    /// <summary>
    /// min included, max excluded.
    /// </summary>
    public static int Range(int min, int max)
    {
      return random.Next(min, max);
    }

    public static void InitState(int seed)
    {
      random = new System.Random(seed);
    }
  }
}
