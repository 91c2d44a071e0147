using UnityEngine;

/// <summary>
/// Fades an alpha value between 0 and 1 over fadeTime seconds; FadeColor is white with that
/// alpha, for use as GUI.color.
/// </summary>
public class FadeHelper : MonoBehaviour
{
	public float fadeTime = 0.5f;

	private float alpha = 0;
	private bool fadingIn;
	private bool fadingOut;

	public void FadeIn()
	{
		fadingIn = true;
		fadingOut = false;
	}

	public void FadeOut()
	{
		fadingOut = true;
		fadingIn = false;
	}

	/// <summary>
	/// True from the FadeIn call until a fade out has reached zero.
	/// </summary>
	public bool Visible
	{
		get { return fadingIn || alpha > 0; }
	}

	public bool FullyVisible
	{
		get { return alpha >= 1; }
	}

	public bool IsFadingOut
	{
		get { return fadingOut; }
	}

	public Color FadeColor
	{
		get { return new Color(1, 1, 1, alpha); }
	}

	void Update()
	{
		if (fadingIn)
		{
			alpha = Mathf.Min(1, alpha + Time.deltaTime / fadeTime);
			if (alpha >= 1)
			{
				fadingIn = false;
			}
		}
		else if (fadingOut)
		{
			alpha = Mathf.Max(0, alpha - Time.deltaTime / fadeTime);
			if (alpha <= 0)
			{
				fadingOut = false;
			}
		}
	}
}
