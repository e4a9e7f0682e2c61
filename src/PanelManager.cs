using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one panel at a time. Each panel is the prefab Prefabs/Panel/<ClassName>, instantiated under the UI root
/// and kept for reuse; it is loaded again once its scene has destroyed it.
/// </summary>
public class PanelManager
{
	const string PREFAB_PATH = "Prefabs/Panel/";

	static Transform mRoot;
	static Dictionary<Type, PanelBase> mPanels = new Dictionary<Type, PanelBase>();

	public static PanelBase _ActivePanel { get; private set; }

	/// <summary>
	/// A clone of the prefab folder + ClassName, put under the object that panels and popups share (made when the
	/// scene has none).
	/// </summary>
	internal static T Create<T>(string folder) where T : Component
	{
		if (mRoot == null)
			mRoot = new GameObject("UI Root").transform;
		GameObject go = UnityEngine.Object.Instantiate(Resources.Load(folder + typeof(T).Name)) as GameObject;
		go.transform.parent = mRoot;
		return go.GetComponent<T>();
	}

	public static T ActivePanel<T>(PanelParam param = null) where T : PanelBase
	{
		PanelBase panel;
		if (mPanels.TryGetValue(typeof(T), out panel) == false || panel == null)
		{
			panel = Create<T>(PREFAB_PATH);
			mPanels[typeof(T)] = panel;
		}

		if (_ActivePanel != null && _ActivePanel != panel)
			_ActivePanel.Close();

		_ActivePanel = panel;
		panel.Open(param);
		return (T)panel;
	}
}
