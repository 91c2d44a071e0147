/*
 * Draws a percentage bar with immediate-mode GUI: the back texture in full, then the front texture
 * clipped by a scroll view to the filled width, then the whole-number percent as a label on top.
 */
using UnityEngine;

public class ProgressBar  
{
	Texture2D back;
	Texture2D front;
	GUISkin scrollBarSkin;
	
	int positionX;
	int positionY;
	float percentage;
	
	public ProgressBar(Texture2D front, Texture2D back)
	{
		this.back = back;
		this.front = front;
	}
	
	public int PositionX
	{
		get {return positionX;}
		set {positionX = value;}
	}
	
	public int PositionY
	{
		get {return positionY;}
		set {positionY = value;}
	}
	
	public GUISkin Skin
	{
		get {return scrollBarSkin;}
		set {scrollBarSkin = value;}
	}
	
	public float Percentage
	{
		get {return percentage;}
		set {percentage = value;}
	}
	
	public void CalculatePercentage(float maxValue, float currentValue)
	{
		// Scales to 0–100: max 200 and current 50 give 25, and a max of zero gives infinity or
		// NaN.
		Percentage = 100f/maxValue*currentValue;
	}
	
	public void Update()
	{
		// Update must run inside OnGUI; the caller's skin is swapped out here and restored at the
		// end.
		GUISkin originalSkin = GUI.skin;
		GUI.skin = scrollBarSkin;
		
		// Fill width in pixels: 25 percent of a 300-pixel front is 75. Values over 100 aren't
		// clamped.
		float percentageSize = front.width/100f * percentage;
		
		Rect backRect = new Rect(positionX, positionY, back.width, back.height);
		GUI.DrawTexture(backRect, back);
		
		Rect scrollPosition = new Rect(positionX, positionY, percentageSize, front.height+30);
		
		GUI.BeginScrollView(scrollPosition,new Vector2(0,0),new Rect(0,0,front.width,front.height));
		
		Rect frontRect = new Rect(0, 0, front.width, front.height);
		GUI.DrawTexture(frontRect, front);
		
		GUI.EndScrollView();
		
		Rect backPosition = new Rect(positionX, positionY, back.width, back.height);
		GUI.Label(backPosition, string.Format("{0}%",(int)percentage));

		GUI.skin = originalSkin;
	}
}
