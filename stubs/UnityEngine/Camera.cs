// Stand-in for Unity's Camera (UnityEngine can't be had here): screen points are world points here.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled Camera on an active scene object, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Scene.s_Objects)
                {
                    Camera camera = go.m_Destroyed ? null : go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>A ray from (x, y, -1000) going +z.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, -1000f));
        }
    }
}
