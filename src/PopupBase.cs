using UnityEngine;

/// <summary>
/// Base of every popup. PopupManager loads it from Prefabs/Popup/<ClassName>, activates it and calls OnShow;
/// Hide() takes it off the stack, deactivates it and calls OnHide.
/// </summary>
public class PopupBase : MonoBehaviour
{
	/// <summary>
	/// What a popup is shown with; each popup declares its own Params.
	/// </summary>
	public interface IParam
	{
	}

	class EmptyParam : IParam
	{
	}

	public static IParam EMPTY = new EmptyParam();

	/// <summary>
	/// May stand more than once on the stack (message boxes).
	/// </summary>
	public virtual bool IsMultiply { get { return false; } }

	/// <summary>
	/// May be closed by the back key.
	/// </summary>
	public virtual bool IsKeyClose { get { return true; } }

	protected virtual void OnShow(IParam param)
	{
	}

	protected virtual void OnHide()
	{
	}

	protected T CAST_PARAM<T>(IParam param) where T : class
	{
		return param as T;
	}

	public virtual void Hide()
	{
		if (PopupManager.Remove(this) == false)
			return;

		gameObject.SetActive(false);
		OnHide();
	}

	public void Hide(GameObject go)
	{
		Hide();
	}

	internal void Open(IParam param)
	{
		gameObject.SetActive(true);
		OnShow(param);
	}
}
