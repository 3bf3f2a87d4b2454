// Stand-in for the Unity engine's player: one game object with a GUIText and the scripts named on the
// command line (Text when none), Awake then Start on each, then one frame a line of standard input.
using System;
using System.Reflection;
using UnityEngine;

public class Player
{
	public GameObject gameObject=new GameObject();
	private Component[] scripts;
	
	public Player(params string[] scriptNames)
	{
		gameObject.AddComponent(typeof(GUIText));
		scripts=new Component[scriptNames.Length];
		for (int i=0;i<scriptNames.Length;i++) {
			scripts[i]=gameObject.AddComponent(Type.GetType(scriptNames[i],true));
		}
		Call("Awake");
		Call("Start");
	}
	
	// Call the named method of each script, as the engine does
	void Call(string methodName)
	{
		foreach (Component script in scripts) {
			MethodInfo method=script.GetType().GetMethod(methodName,BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke(script,null);
			}
		}
	}
	
	// One frame: the keys named in the line go down, then Update is called; returns what the screen shows
	public string Frame(string keys)
	{
		Input.keysDown.Clear();
		foreach (string name in keys.Split(' ',StringSplitOptions.RemoveEmptyEntries)) {
			KeyCode key;
			if (Enum.TryParse(name,true,out key)) {
				Input.keysDown.Add(key);
			}
			else Debug.Log("Unknown key " + name);
		}
		Call("Update");
		return gameObject.GetComponent<GUIText>().text;
	}
	
	static void Main(string[] args)
	{
		Player player=new Player(args.Length>0 ? args : new string[] {"Text"});
		Console.WriteLine(player.gameObject.GetComponent<GUIText>().text);
		string line;
		while ((line=Console.ReadLine()) != null) {
			Console.WriteLine(player.Frame(line));
		}
	}
}
