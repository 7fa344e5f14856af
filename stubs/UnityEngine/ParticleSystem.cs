// Stands in for UnityEngine.ParticleSystem: keeps the module values the scripts set; emits nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] float startSize = 1f;
        [SerializeField] float shapeRadius = 1f;

        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float startSizeMultiplier { get => system.startSize; set => system.startSize = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }
            public float radius { get => system.shapeRadius; set => system.shapeRadius = value; }
        }
    }
}
