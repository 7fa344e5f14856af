// Stands in for UnityEngine.Camera: only Camera.main is looked up; nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var go in Engine.ActiveObjects())
                {
                    var cam = go.GetComponent<Camera>();
                    if (cam == null || !cam.enabled) continue;
                    if (go.tag == "MainCamera") return cam;
                    first ??= cam;
                }
                return first;
            }
        }
    }
}
