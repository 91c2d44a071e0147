/*
 * Eases a named float property on any object through reflection: Start hooks Update into
 * GameManager.OnUpdateAction, and each call writes the curve's value. Once time passes the end,
 * the completion event fires and the hook is removed.
 */
using UnityEngine;

public class FloatEaseInOutAnimation 
{	
	private float timer = 0;
	private float duration = 0;
	private AnimationCurve curve;
	private string propertyName;
	private System.Object target;
	
	public FloatEaseInOutAnimation(float startTime, float endTime, float startValue, float endValue, string property, System.Object parent)
	{
		timer = 0;
		curve = AnimationCurve.EaseInOut(startTime,startValue,endTime,endValue);
		duration = endTime;
		
		target = parent;
		propertyName = property;
	}
	
	public delegate void AnimationCompletedDelgae();
	public event AnimationCompletedDelgae OnAnimationCompleted;
	
	public void Start()
	{
		timer = 0;
		GameManager.OnUpdateAction+=Update;
	}
	
	void Update()
	{
		timer+=Time.deltaTime;
		float currentValue = curve.Evaluate(timer);
		
		// The property must exist on the target's runtime type and accept a float, or GetProperty
		// returns null and this line throws.
		target.GetType().GetProperty(propertyName).SetValue(target,currentValue,null);	
		
		if(timer>duration)
		{
			if(OnAnimationCompleted!=null)
			{
				OnAnimationCompleted();
			}
			
			GameManager.OnUpdateAction-=Update;
		}
		
	}
}
