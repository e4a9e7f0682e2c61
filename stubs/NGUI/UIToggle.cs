// Stand-in for NGUI: UIToggle. A click turns it over; before Start its value is startsActive.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool startsActive = false;

	bool mIsActive;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { if (mStarted) mIsActive = value; else startsActive = value; }
	}

	void Start()
	{
		if (mStarted) return;
		mIsActive = startsActive;
		mStarted = true;
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}
