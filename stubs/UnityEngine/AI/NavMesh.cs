// Stand-in for UnityEngine.NavMesh and NavMeshHit: no baked mesh; every point counts as on the mesh, areas come from Unity's default table.
namespace UnityEngine
{
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;
		static readonly string[] s_areas = { "Walkable", "Not Walkable", "Jump" };

		/// Answers with the point it is given.
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = areaMask, hit = true };
			return true;
		}

		/// The area's index, or -1 for a name not in the table.
		public static int GetAreaFromName(string areaName) { return System.Array.IndexOf(s_areas, areaName); }
	}
}
