// Stand-in for Unity Standard Assets' SmoothFollow (no engine here): each LateUpdate puts the camera distance behind and height above its target, looking at it; no damping.
namespace UnityStandardAssets.Utility
{
    using UnityEngine;

    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
        public float distance = 10f;
        public float height = 5f;

        private void LateUpdate()
        {
            if (target == null)
            {
                return;
            }
            double yaw = target.eulerAngles.y * System.Math.PI / 180.0;
            Vector3 back = new Vector3((float)-System.Math.Sin(yaw), 0f, (float)-System.Math.Cos(yaw));
            Vector3 at = target.position;
            transform.position = new Vector3(at.x + back.x * distance, at.y + height, at.z + back.z * distance);
            transform.LookAt(target);
        }
    }
}
