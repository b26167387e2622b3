// Stand-in for the Unity engine: the engine's own work each frame, beside the scripts.
namespace UnityEngine
{
    internal static class Simulation
    {
        // After the scripts' FixedUpdate.
        internal static void FixedStep()
        {
            Physics.FixedStep();
        }

        // After LateUpdate, before OnGUI.
        internal static void FrameStep()
        {
            AudioSource.FrameStep();
            ParticleEmitter.FrameStep();
            ParticleAnimator.FrameStep();
        }

        // When a scene goes.
        internal static void Clear()
        {
            Physics.Clear();
            ParticleEmitter.Clear();
        }
    }
}
