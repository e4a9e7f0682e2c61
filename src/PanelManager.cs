using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one panel at a time. Each panel is the prefab Prefabs/Panel/<ClassName>, instantiated under the UI root
/// and kept for reuse; it is loaded again once its scene has destroyed it.
/// </summary>
public class PanelManager
{
	public const string PREFAB_PATH = "Prefabs/Panel/";

	static Transform mRoot;
	static Dictionary<Type, PanelBase> mPanels = new Dictionary<Type, PanelBase>();

	public static PanelBase _ActivePanel { get; private set; }

	/// <summary>
	/// The object that panels and popups are put under, made when the scene has none.
	/// </summary>
	internal static Transform uiRoot
	{
		get
		{
			if (mRoot == null)
				mRoot = new GameObject("UI Root").transform;
			return mRoot;
		}
	}

	public static T ActivePanel<T>(PanelParam param = null) where T : PanelBase
	{
		PanelBase panel;
		if (mPanels.TryGetValue(typeof(T), out panel) == false || panel == null)
		{
			GameObject go = UnityEngine.Object.Instantiate(Resources.Load(PREFAB_PATH + typeof(T).Name)) as GameObject;
			go.transform.parent = uiRoot;
			panel = go.GetComponent<T>();
			mPanels[typeof(T)] = panel;
		}

		if (_ActivePanel != null && _ActivePanel != panel)
			_ActivePanel.Close();

		_ActivePanel = panel;
		panel.Open(param);
		return (T)panel;
	}
}
