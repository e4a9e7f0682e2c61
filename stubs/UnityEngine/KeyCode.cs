// Stand-in for the Unity engine: KeyCode (Unity's values for the keys the game names).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		A = 97, D = 100, E = 101, Q = 113, S = 115, W = 119, X = 120, Z = 122,
		F5 = 286, F6 = 287, F9 = 290, F10 = 291, F12 = 293,
		JoystickButton1 = 331,
	}
}
