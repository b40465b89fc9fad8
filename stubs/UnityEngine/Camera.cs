// Stand-in for UnityEngine's Camera and RectTransformUtility (no engine here): a plain perspective projection, nothing drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        // Pixels from the bottom left; z is the depth along the view direction in world units.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = (float)System.Math.Tan(fieldOfView * 0.5 * System.Math.PI / 180.0);
            float aspect = (float)pixelWidth / pixelHeight;
            float depth = p.z == 0f ? 1e-6f : p.z;
            float nx = p.x / (depth * tan * aspect);
            float ny = p.y / (depth * tan);
            return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, p.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam.WorldToScreenPoint(worldPoint);
        }

        // The canvas is taken as laid out in screen pixels: the point lands in the rectangle's plane at its z.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}
