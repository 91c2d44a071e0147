using UnityEngine;

/// <summary>
/// Fades the whole screen to black, calls back once while it is black (for example to load a
/// level), then fades back.
/// </summary>
public class FadeController : MonoBehaviour
{
	public delegate void FadeComplete(object arg);

	public float fadeTime = 0.5f;

	private static FadeController instance;

	private float alpha = 0;
	private bool fadingToBlack;
	private bool fadingBack;
	private FadeComplete callBack;
	private object callBackArg;

	public static FadeController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(FadeController)) as FadeController;
				if (instance == null)
				{
					DebugHelper.Log("Cannot find FadeController item. There should be one in the scene");
				}
			}
			return instance;
		}
	}

	public void FadeIn(FadeComplete callBack, object arg)
	{
		this.callBack = callBack;
		callBackArg = arg;
		fadingToBlack = true;
		fadingBack = false;
	}

	void Update()
	{
		if (fadingToBlack)
		{
			alpha = Mathf.Min(1, alpha + Time.deltaTime / fadeTime);
			if (alpha >= 1)
			{
				fadingToBlack = false;
				fadingBack = true;
				callBack(callBackArg);
			}
		}
		else if (fadingBack)
		{
			alpha = Mathf.Max(0, alpha - Time.deltaTime / fadeTime);
			if (alpha <= 0)
			{
				fadingBack = false;
			}
		}
	}

	void OnGUI()
	{
		if (alpha > 0)
		{
			// Drawn above the other GUI.
			GUI.depth = -10;
			Color color = GUI.color;
			GUI.color = new Color(0, 0, 0, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), GameObjects.Instance.WhiteBack);
			GUI.color = color;
		}
	}
}
