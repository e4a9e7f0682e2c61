// Stand-in for NGUI: UIRect, the base of widgets and panels (only what the game calls).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	protected virtual void Awake() { }

	protected void OnEnable() { OnInit(); }

	public void Update() { OnUpdate(); }

	protected virtual void OnInit() { }

	protected virtual void OnUpdate() { }
}
