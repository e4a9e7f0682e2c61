using UnityEngine;

/// <summary>
/// Helpers that the game calls on NGUI widgets and other components.
/// </summary>
public static class NGUIExtensions
{
	/// <summary>
	/// The tap handler of the component's object (NGUI sends OnClick to UIEventListener).
	/// </summary>
	public static void SetEventOnClick(this Component c, UIEventListener.VoidDelegate onClick)
	{
		UIEventListener.Get(c.gameObject).onClick = onClick;
	}

	public static void SetActive(this Component c, bool active)
	{
		c.gameObject.SetActive(active);
	}

	/// <summary>
	/// Shows the texture at a Resources path.
	/// </summary>
	public static void SetTextureByPath(this UITexture tex, string path)
	{
		tex.mainTexture = Resources.Load(path) as Texture;
	}
}
