// Stand-in for the Unity engine: Time. Each frame advances EngineLoop.FrameTime of unscaled time;
// deltaTime is that times timeScale as it was when the frame began.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static double scaledTime;
		internal static double unscaledTime_;
		internal static float timeScale_ = 1f;
		internal static int frameCount_;
		internal static float deltaTime_ = EngineLoop.FrameTime;

		public static float timeScale { get { return timeScale_; } set { timeScale_ = value < 0f ? 0f : value; } }
		public static float deltaTime { get { return deltaTime_; } }
		public static float unscaledDeltaTime { get { return EngineLoop.FrameTime; } }
		public static float unscaledTime { get { return (float)unscaledTime_; } }
		public static float realtimeSinceStartup { get { return (float)unscaledTime_; } }

		internal static void Reset()
		{
			scaledTime = 0;
			unscaledTime_ = 0;
			timeScale_ = 1f;
			frameCount_ = 0;
			deltaTime_ = EngineLoop.FrameTime;
		}
	}
}
