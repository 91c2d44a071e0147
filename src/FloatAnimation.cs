/*
 * Eases one float from a start to an end value over a duration; the caller calls Update each frame
 * and reads Value.
 */
using UnityEngine;

internal class FloatAnimation 
{
	private AnimationCurve animationCurve;
	private float timer = 0;
	public float duration;
	
	public void InitialiseEased(float StartValue, float EndValue, float Duration)
	{
		animationCurve = AnimationCurve.EaseInOut(0,StartValue,Duration,EndValue);
		duration = Duration;
		timer = 0;
	}
	public float Value
	{
		get
		{
			// Needs InitialiseEased first, since the curve is null until then.
			return animationCurve.Evaluate(timer);
		}
	}
	
	public void Update()
	{
		if(timer<duration)
		{
			 timer+=Time.deltaTime;
		}
	}
	
	public bool Active
	{
		get
		{
			if(timer<duration)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
