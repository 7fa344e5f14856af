// Stands in for UnityEngine.Rigidbody2D: a body that Physics2D.Simulate moves by its velocity
// each fixed step. No forces or gravity.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        /// <summary>World units per second; not copied by Instantiate, as in Unity.</summary>
        public Vector2 velocity { get; set; }

        /// <summary>Degrees: the transform's z rotation.</summary>
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
        }

        internal bool registered;

        // Called by the engine's lifecycle when the object becomes active / inactive.
        void OnEnable() { Physics2D.Register(this); }
        void OnDisable() { Physics2D.Unregister(this); }
    }
}
