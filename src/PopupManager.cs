using System.Collections.Generic;

/// <summary>
/// Shows popups by class. Each popup is the prefab Prefabs/Popup/<ClassName>, instantiated under the UI root
/// and kept for reuse. Shown popups stack, the last shown on top.
/// </summary>
public class PopupManager
{
	const string PREFAB_PATH = "Prefabs/Popup/";

	static List<PopupBase> mStack = new List<PopupBase>();
	static List<PopupBase> mInstances = new List<PopupBase>();

	/// <summary>
	/// Shows a popup of class T on top: a hidden instance is reused, a shown one too unless the popup IsMultiply.
	/// </summary>
	public static T ActivePopup<T>(PopupBase.IParam param = null) where T : PopupBase
	{
		Purge();

		T popup = null;
		foreach (PopupBase p in mInstances)
		{
			if (p is T && mStack.Contains(p) == false)
			{
				popup = (T)p;
				break;
			}
		}
		if (popup == null)
		{
			T shown = GetInstance<T>();
			if (shown != null && shown.IsMultiply == false)
				popup = shown;
		}
		if (popup == null)
		{
			popup = PanelManager.Create<T>(PREFAB_PATH);
			mInstances.Add(popup);
		}

		mStack.Remove(popup);
		mStack.Add(popup);
		popup.Open(param);
		return popup;
	}

	public static bool IsActive<T>() where T : PopupBase
	{
		return GetInstance<T>() != null;
	}

	/// <summary>
	/// The topmost shown popup of class T, or null.
	/// </summary>
	public static T GetInstance<T>() where T : PopupBase
	{
		Purge();
		for (int i = mStack.Count - 1; i >= 0; --i)
		{
			T popup = mStack[i] as T;
			if (popup != null)
				return popup;
		}
		return null;
	}

	public static void ClosePopup<T>() where T : PopupBase
	{
		Purge();
		foreach (PopupBase p in mStack.ToArray())
		{
			if (p is T)
				p.Hide();
		}
	}

	/// <summary>
	/// Closes the topmost popup (with byKey, the topmost one that IsKeyClose allows); answers whether one was closed.
	/// </summary>
	public static bool CloseLast(bool byKey)
	{
		Purge();
		for (int i = mStack.Count - 1; i >= 0; --i)
		{
			PopupBase p = mStack[i];
			if (byKey && p.IsKeyClose == false)
				continue;

			p.Hide();
			return true;
		}
		return false;
	}

	internal static bool Remove(PopupBase popup)
	{
		return mStack.Remove(popup);
	}

	// Popups destroyed with their scene leave the stack and the kept instances.
	static void Purge()
	{
		mStack.RemoveAll(p => p == null);
		mInstances.RemoveAll(p => p == null);
	}
}
