/*
 * Reveals TextToDisplay one character at a time at a fixed rate. Setting the text restarts typing,
 * Update advances the count each frame, and Display returns the revealed prefix.
 */
using UnityEngine;

public class Typewriter : MonoBehaviour 
{
	private string textToDisplay = "";
	public string TextToDisplay
	{
		get
		{
			return textToDisplay;
		}
		
		set	
		{
			textToDisplay = value;
			timer = 0;
			typing = true;
			charictorCount = 0;
			precisionCharCount = 0; 
		}
	}
	
	private bool typing = false;
	
	private float charictorsPerSecond = 90;
	private float timer = 0;
	private int charictorCount;
	private float precisionCharCount = 0;

	public string Display
	{
		get
		{
			return TextToDisplay.Substring(0,charictorCount);
		}
	}

	public bool Complete
	{
		get
		{
			if(typing == false)return true; else return false;
		}
	}

	void Start () 
	{
		
	}
	
	void Update () 
	{
		if(typing == true)
		{
			// The float accumulator keeps fractions: at 90 per second and 60 frames per second
			// each frame adds 1.5, so frames reveal 1 and 2 characters in turn.
			precisionCharCount += charictorsPerSecond*Time.deltaTime;
			charictorCount = (int)precisionCharCount;
			
			if(charictorCount>textToDisplay.Length)
			{
				charictorCount = textToDisplay.Length;
				typing = false;
			}
		}
	}
}
