// Stand-in for NGUI: UIToggle. A click turns it over; before Start its value is startsActive. The active toggles of one
// group (not 0) are radio buttons: turning one on turns the others off, and a click on the one that is on keeps it on.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool startsActive = false;
	public int group = 0;

	static readonly List<UIToggle> list = new List<UIToggle>();

	bool mIsActive;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (mStarted) mIsActive = value; else startsActive = value;
			if (value && group != 0)
				foreach (UIToggle t in list.ToArray())
					if (t != this && t.group == group) t.value = false;
		}
	}

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	void Start()
	{
		if (mStarted) return;
		mIsActive = startsActive;
		mStarted = true;
	}

	void OnClick()
	{
		if (enabled && (group == 0 || !value)) value = !value;
	}
}
