// Stand-in for Unity's UnityEngine.Camera and UnityEngine.Screen: main is the first active camera;
// the host sets the screen size.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }
}
