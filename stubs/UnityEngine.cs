// Stand-in for the Unity engine's UnityEngine namespace: only the members that the scripts and the player use.
using System;
using System.IO;
using System.Collections.Generic;

namespace UnityEngine
{
	// The keys that the scripts read
	public enum KeyCode
	{
		Space, S, DownArrow, UpArrow, RightArrow, LeftArrow, Return, T, C, V, R, P, O
	}
	
	public static class Input
	{
		public static HashSet<KeyCode> keysDown=new HashSet<KeyCode>();	// the keys that went down in this frame, set by the player
		
		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}
	}
	
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}
	
	public static class Application
	{
		// The game's data folder: by default the folder the program runs from
		public static string dataPath=Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);
	}
	
	public class GameObject
	{
		private List<Component> components=new List<Component>();
		
		public Component AddComponent(Type type)
		{
			Component component=(Component)Activator.CreateInstance(type);
			component.gameObject=this;
			components.Add(component);
			return component;
		}
		
		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components) {
				if (component is T) {
					return (T)component;
				}
			}
			return null;
		}
	}
	
	public class Component
	{
		public GameObject gameObject;
		
		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
		
		public GUIText guiText
		{
			get {return GetComponent<GUIText>();}
		}
	}
	
	public class MonoBehaviour : Component
	{
	}
	
	// What the screen shows
	public class GUIText : Component
	{
		public string text=string.Empty;
	}
}
