// Small replacement of the UnitySteer plug-in's follow behaviour, not UnitySteer itself: each step
// the vehicle moves toward its Target's position plus _distance.
using UnityEngine;

namespace UnitySteer.Behaviors
{
    public class SteerToFollow : MonoBehaviour
    {
        public Transform Target;
        public Vector3 _distance;
        public float speed = 5;

        void Update()
        {
            if (Target == null) return;
            transform.position = Vector3.MoveTowards(transform.position, Target.position + _distance, speed * Time.deltaTime);
        }
    }
}
