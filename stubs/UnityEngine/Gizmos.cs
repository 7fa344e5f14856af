// Stands in for UnityEngine.Gizmos: editor drawing, nothing to do here.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
