// Stand-in for the Unity engine's NavMeshAgent (old UnityEngine namespace; plain, in-process): walks straight to its destination at its speed, turning to face the way it goes.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public Vector3 destination;
        Vector3 v;
        public Vector3 velocity => isActiveAndEnabled ? v : Vector3.zero;
        bool moving;
        int last;

        public NavMeshAgent() { Physics.Hook(); }
        public bool SetDestination(Vector3 target) { if (!isActiveAndEnabled || float.IsNaN(target.x + target.y + target.z)) return false; destination = target; moving = true; last = Engine.frame; return true; }

        internal void Step(float dt)
        {
            if (last < Engine.frame - 1) { moving = false; destination = transform.position; }  // was off: the path is gone
            last = Engine.frame;
            v = Vector3.zero;
            if (!moving) return;
            var d = destination - transform.position; d.y = 0;
            float dist = d.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 1e-4f)) { moving = false; return; }
            float step = Mathf.Min(speed * dt, dist - stoppingDistance);
            v = d / dist * speed;
            transform.position += d / dist * step;
            transform.rotation = Quaternion.LookRotation(d);
        }
    }
}
