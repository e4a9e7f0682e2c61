// Stand-in for the Unity engine: KeyCode (the keys the game names; the start presses them by name).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape,
		A, D, E, Q, S, W, X, Z,
		F5, F6, F9, F10, F12,
		JoystickButton1,
	}
}
