using UnityEngine;

public class Scr_Text2 : MonoBehaviour
{
	public Text mainGui;
	
	// Use this for initialization
	void Awake ()
	{
		mainGui=GetComponent<Text>();
	}
	
	void Start ()
	{ 	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Space) ) {
			guiText.text=mainGui.grammar.PerformRule("Forest");
		}
	}    
}
