// Stand-in for NGUI: UIProgressBar, UISlider and UIScrollBar. Nothing is drawn; the bar keeps its value (0 to 1).
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	// More than 1: the value snaps to that many evenly spaced steps.
	public int numberOfSteps = 0;

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}
