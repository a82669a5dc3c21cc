// Stand-in for UnityEngine.NavMesh and NavMeshHit: no baked mesh; every point counts as on the mesh, areas come from Unity's default table.
namespace UnityEngine
{
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}

	public static class NavMesh
	{
		static readonly string[] s_areas = { "Walkable", "Not Walkable", "Jump" };

		/// Answers with the point it is given.
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}

		/// The area's index, or -1 for a name not in the table.
		public static int GetAreaFromName(string areaName) { return System.Array.IndexOf(s_areas, areaName); }
	}
}
