// Stand-in for UnityEngine.NavMeshAgent and NavMeshObstacle: the agent walks straight (level, at its height) toward its destination at its speed, facing it.
using System;

namespace UnityEngine
{
	public sealed class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		[NonSerialized] Vector3 m_destination;
		[NonSerialized] bool m_hasPath;

		/// The level distance left to the destination; 0 without a path.
		public float remainingDistance { get { return m_hasPath ? Flat(m_destination - transform.position).magnitude : 0f; } }

		public bool SetDestination(Vector3 target)
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
				return false;
			}
			m_destination = target;
			m_hasPath = true;
			return true;
		}

		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

		void OnDisable() { m_hasPath = false; }

		void Update()
		{
			if (!m_hasPath) return;
			Vector3 to = Flat(m_destination - transform.position);
			float distance = to.magnitude;
			if (distance < 1e-4f) return;
			transform.position += to * (Mathf.Min(speed * Time.deltaTime, distance) / distance);
			transform.rotation = Quaternion.LookRotation(to);
		}
	}

	/// State only: there is no mesh to carve.
	public sealed class NavMeshObstacle : Behaviour { }
}
