using UnityEngine;

/// <summary>
/// Base of every panel. PanelManager shows one panel at a time: it activates the panel and calls OnShow,
/// and deactivates the one shown before and calls its OnHide.
/// </summary>
public class PanelBase : MonoBehaviour
{
	protected virtual void OnShow(PanelParam param)
	{
	}

	protected virtual void OnHide()
	{
	}

	public virtual void Update()
	{
	}

	internal void Open(PanelParam param)
	{
		gameObject.SetActive(true);
		OnShow(param);
	}

	internal void Close()
	{
		gameObject.SetActive(false);
		OnHide();
	}
}
