// Plain stand-in for Unity's NavMeshAgent, written for this project.
// There is no navigation mesh: an agent walks straight toward its destination.

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		bool pathSet;
		Vector3 target;

		public float speed { get; set; } = 3.5f;

		public bool SetDestination(Vector3 target)
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
				return false;
			}
			this.target = target;
			pathSet = true;
			return true;
		}

		public void ResetPath() => pathSet = false;

		// Each frame, while enabled and with a path: straight toward the destination (x, y only).
		void Update()
		{
			if (!pathSet)
				return;
			Vector3 p = transform.position;
			Vector2 next = Vector2.MoveTowards(p, target, speed * Time.deltaTime);
			transform.position = new Vector3(next.x, next.y, p.z);
			if (Vector2.Distance(next, target) <= 1e-4f)
				pathSet = false;
		}
	}
}
