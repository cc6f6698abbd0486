// Stand-in for UnityEngine.AI: an agent walks a straight line to its destination at its speed,
// facing where it goes; an obstacle is only a marker.
namespace UnityEngine.AI
{
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        private Vector3 destination;
        private bool hasDestination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        private void Update()
        {
            if (!hasDestination || Vector3.Distance(destination, transform.position) < 1e-3f)
            {
                return;
            }
            transform.LookAt(destination);
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
    }
}
