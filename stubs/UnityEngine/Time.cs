// Stand-in for the Unity engine (UnityEngine): Time, advanced by the host's frame steps.
namespace UnityEngine
{
	public static class Time
	{
		static float frameDelta, scaled;
		static bool inFixed;
		public static float time { get { return inFixed ? fixedTime : scaled; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; }
		public static float fixedTime { get; private set; }
		public static float timeScale { get; set; }
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			frameDelta = scaled = 0f; inFixed = false;
			fixedDeltaTime = 0.02f; fixedTime = 0f; timeScale = 1f; frameCount = 0; unscaledDeltaTime = 0f;
		}
		static Time() { Reset(); }
		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			// The step is not capped here, unlike Unity, which limits deltaTime to
			// Time.maximumDeltaTime.
			frameDelta = dt * timeScale;
			scaled += frameDelta;
		}
		internal static void BeginFixed() { fixedTime += fixedDeltaTime; inFixed = true; }
		internal static void EndFixed() { inFixed = false; }
	}
}
