// A plain stand-in of the Unity engine (not Unity's code): objects, components, the scene and the
// frame loop that Unity itself runs.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
  public class Transform
  {
    public Vector3 position;
    public Vector3 localScale = new Vector3(1f, 1f, 1f);
  }

  public class Component
  {
    public GameObject gameObject;

    public Transform transform
    {
      get { return gameObject.transform; }
    }
  }

  public class MonoBehaviour : Component
  {
    internal bool started = false;
  }

  public class GameObject
  {
    public string name;
    public Transform transform = new Transform();
    public bool isStatic = false;
    public bool activeSelf = true;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
      this.name = name;
      Engine.Scene.Add(this);
    }

    public void SetActive(bool value)
    {
      activeSelf = value;
    }

    public T AddComponent<T>() where T : Component, new()
    {
      T component = new T();
      component.gameObject = this;
      components.Add(component);
      Engine.Call(component, "Awake");
      return component;
    }

    public T GetComponent<T>() where T : Component
    {
      foreach(Component component in components)
      {
        if(component is T found){ return found; }
      }
      return null;
    }

    public static GameObject Find(string name)
    {
      foreach(GameObject go in Engine.Scene)
      {
        if(go.activeSelf && (go.name == name)){ return go; }
      }
      return null;
    }
  }

  /// <summary>
  /// The engine's own part: the one scene list, and one frame at a time for the host to run.
  /// </summary>
  public static class Engine
  {
    public static readonly List<GameObject> Scene = new List<GameObject>();
    public static bool Quitting = false;

    /// <summary>
    /// Start once on each active MonoBehaviour not yet started, then Update on each, then the
    /// one-frame presses are cleared.
    /// </summary>
    public static void Frame(float deltaTime)
    {
      Time.deltaTime = deltaTime;
      List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
      foreach(GameObject go in Scene.ToArray())
      {
        foreach(Component component in go.components)
        {
          if(go.activeSelf && (component is MonoBehaviour behaviour)){ behaviours.Add(behaviour); }
        }
      }
      foreach(MonoBehaviour behaviour in behaviours)
      {
        if(!behaviour.started)
        {
          behaviour.started = true;
          Call(behaviour, "Start");
        }
      }
      foreach(MonoBehaviour behaviour in behaviours)
      {
        Call(behaviour, "Update");
      }
      Input.Clear();
    }

    /// <summary>
    /// Calls a message method by name, private or public, as Unity does.
    /// </summary>
    internal static void Call(Component component, string name)
    {
      MethodInfo method = component.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      if(method != null){ method.Invoke(component, null); }
    }
  }
}
