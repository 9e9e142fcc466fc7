// Stand-in for the Unity engine (no part of the game): the navigation agent walks straight to
// its destination; there is no navigation mesh.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        [NonSerialized] bool hasPath;
        [NonSerialized] Vector3 target;

        public Vector3 destination { get { return target; } set { SetDestination(value); } }
        public bool isStopped { get; set; }

        public bool SetDestination(Vector3 point)
        {
            target = point;
            hasPath = true;
            isStopped = false;
            return true;
        }

        public void Stop() { isStopped = true; }

        internal void Step(float dt)
        {
            if (!hasPath || isStopped) return;
            Vector3 pos = transform.position, to = target - pos;
            if (to.magnitude <= stoppingDistance) return;
            Vector3 flat = new Vector3(to.x, 0, to.z);
            if (flat != Vector3.zero) transform.rotation = Quaternion.LookRotation(flat);
            transform.position = Vector3.MoveTowards(pos, target, speed * dt);
        }
    }
}
