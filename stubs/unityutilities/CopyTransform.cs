// Small working replacement for unityutilities' CopyTransform, written from its use in Hand.cs: its
// object follows target, keeping offsets held in the target's space (Space.Self), by setting its
// Rigidbody's velocity toward that pose each Update, and takes the pose outright when it lags too far.
using UnityEngine;

namespace unityutilities
{
    public class CopyTransform : MonoBehaviour
    {
        public enum FollowType { Velocity }

        public Transform target;
        public bool followPosition, followRotation, useFixedUpdatePos, useFixedUpdateRot;
        public Space positionOffsetCoordinateSystem, rotationOffsetCoordinateSystem;
        public Vector3 positionOffset;
        public Quaternion rotationOffset = Quaternion.identity;
        public FollowType positionFollowType, rotationFollowType;
        public float snapIfDistanceGreaterThan, snapIfAngleGreaterThan;

        void Update()
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            if (followPosition)
            {
                Vector3 goal = target.TransformPoint(positionOffset);
                if (Vector3.Distance(goal, transform.position) > snapIfDistanceGreaterThan)
                {
                    transform.position = goal;
                    rb.velocity = Vector3.zero;
                }
                else rb.velocity = (goal - transform.position) / Time.deltaTime;
            }
            if (followRotation)
            {
                Quaternion goal = target.rotation * Quaternion.Inverse(rotationOffset);
                if (Quaternion.Angle(goal, transform.rotation) > snapIfAngleGreaterThan)
                {
                    transform.rotation = goal;
                    rb.angularVelocity = Vector3.zero;
                }
                else
                {
                    (goal * Quaternion.Inverse(transform.rotation)).ToAngleAxis(out float angle, out Vector3 axis);
                    rb.angularVelocity = axis * angle * Mathf.Deg2Rad / Time.deltaTime;
                }
            }
        }
    }
}
