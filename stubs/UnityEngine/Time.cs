// Stand-in for the Unity engine (UnityEngine): Time, advanced by the host's frame steps.
namespace UnityEngine
{
	public static class Time
	{
		static float frameDelta, scaled, unscaled;
		static bool inFixed;
		public static float time { get { return inFixed ? fixedTime : scaled; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get { return unscaled; } }
		public static float smoothDeltaTime { get { return frameDelta; } }
		public static float fixedDeltaTime { get; set; }
		public static float fixedTime { get; private set; }
		public static float timeScale { get; set; }
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return unscaled; } }
		public static float timeSinceLevelLoad { get { return scaled - levelLoadTime; } }
		internal static float levelLoadTime;

		internal static void Reset()
		{
			frameDelta = scaled = unscaled = levelLoadTime = 0f; inFixed = false;
			fixedDeltaTime = 0.02f; fixedTime = 0f; timeScale = 1f; frameCount = 0; unscaledDeltaTime = 0f;
		}
		static Time() { Reset(); }
		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaled += dt;
			frameDelta = dt * timeScale;
			scaled += frameDelta;
		}
		internal static void BeginFixed() { fixedTime += fixedDeltaTime; inFixed = true; }
		internal static void EndFixed() { inFixed = false; }
	}
}
