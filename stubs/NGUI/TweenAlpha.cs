// Stand-in for NGUI: TweenAlpha, which fades the widget or panel on its object (or else the first one below it).
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// The value when there is no widget or panel to fade.
	float mAlpha = 1f;

	UIRect target
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			return rect != null ? rect : GetComponentInChildren<UIRect>();
		}
	}

	public float value
	{
		get { UIRect rect = target; return rect != null ? rect.alpha : mAlpha; }
		set
		{
			UIRect rect = target;
			if (rect != null) rect.alpha = value;
			else mAlpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.EndIfInstant();
		return comp;
	}
}
