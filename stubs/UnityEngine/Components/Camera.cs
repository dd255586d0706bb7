// Stand-in for Unity's UnityEngine.Camera (engine stand-in, see README): projection between screen and world; nothing is rendered.
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        [SerializeField] bool m_Orthographic;
        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        [SerializeField] float m_OrthographicSize = 5f;
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        [SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        public CameraClearFlags clearFlags { get => m_ClearFlags; set => m_ClearFlags = value; }
        [SerializeField] float m_FarClipPlane = 1000f;
        public float farClipPlane { get => m_FarClipPlane; set => m_FarClipPlane = value; }
        [SerializeField] bool m_AllowHDR = true;
        public bool allowHDR { get => m_AllowHDR; set => m_AllowHDR = value; }
        const float FieldOfView = 60f;

        // The first enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera[] all = FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled).ToArray();
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        // World units per screen pixel at distance z in front of the camera (the camera looks along +z, unrotated).
        float UnitsPerPixel(float z)
        {
            float halfHeight = orthographic ? orthographicSize : z * Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
            return halfHeight / (Screen.height * 0.5f);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float k = UnitsPerPixel(position.z);
            return new Vector3(cam.x + (position.x - Screen.width * 0.5f) * k, cam.y + (position.y - Screen.height * 0.5f) * k, cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float z = position.z - cam.z;
            float k = UnitsPerPixel(z);
            return new Vector3((position.x - cam.x) / k + Screen.width * 0.5f, (position.y - cam.y) / k + Screen.height * 0.5f, z);
        }
    }
}
