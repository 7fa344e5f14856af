// Stands in for UnityEngine.ParticleSystem: keeps the module values the scripts set; emits nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] float m_StartSizeMultiplier = 1f;
        [SerializeField] float m_ShapeRadius = 1f;

        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float startSizeMultiplier { get => system.m_StartSizeMultiplier; set => system.m_StartSizeMultiplier = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }
            public float radius { get => system.m_ShapeRadius; set => system.m_ShapeRadius = value; }
        }
    }
}
