// Stands in for UnityEngine.Time, read from the engine's simulated clock.
namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)(Engine.inFixedUpdate ? Engine.fixedTime : Engine.time);
        public static float deltaTime => Engine.inFixedUpdate ? fixedDeltaTime : (float)Engine.FrameTime;
        public static float fixedDeltaTime => (float)Engine.FixedStep;
        public static float realtimeSinceStartup => (float)(Engine.time + Engine.awayTime);
        public static float timeSinceLevelLoad => (float)(Engine.time - Engine.levelLoadTime);
        public static int frameCount => Engine.frameCount;
    }
}
