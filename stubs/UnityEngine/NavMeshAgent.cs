// Stand-in for the Unity engine: NavMeshAgent (in namespace UnityEngine, as Unity 5.4 had it). It moves its transform
// straight toward the destination at its speed each frame while not stopped; there are no obstacles.
namespace UnityEngine
{
	public sealed class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float acceleration = 8f;
		public float angularSpeed = 120f;
		public float radius = 0.5f;
		Vector3 destination_;
		bool hasPath_;
		bool stopped;

		public bool isOnNavMesh { get { return true; } }
		// The game only clears it; this agent keeps no momentum.
		public Vector3 velocity { get; set; }

		public bool SetDestination(Vector3 target)
		{
			destination_ = target;
			hasPath_ = true;
			return true;
		}

		public void Stop() { stopped = true; }

		public void Resume() { stopped = false; }

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			hasPath_ = false;
			return true;
		}

		internal override void EngineTick()
		{
			if (!enabled || stopped || !hasPath_) return;
			Transform t = transform;
			Vector3 to = destination_ - t.position;
			float step = speed * Time.deltaTime;
			float dist = to.magnitude;
			if (dist <= 1E-04f)
			{
				hasPath_ = false;
				return;
			}
			Vector3 flat = new Vector3(to.x, 0f, to.z);
			if (flat != Vector3.zero)
				t.rotation = Quaternion.RotateTowards(t.rotation, Quaternion.LookRotation(flat), angularSpeed * Time.deltaTime);
			t.position = dist <= step ? destination_ : t.position + to / dist * step;
		}
	}
}
