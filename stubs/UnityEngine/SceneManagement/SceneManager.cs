// Stand-in for UnityEngine.SceneManagement: scene loads whose objects the example's builders make on sceneLoaded.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0 }

	public struct Scene
	{
		internal string m_name;
		internal int m_handle;
		public string name { get { return m_name; } }
		public int buildIndex { get { return SceneManager.BuildIndexOf(m_name); } }
	}

	public static class SceneManager
	{
		static Scene s_active;
		static int s_handles;
		/// stand-in only: the scene names in build order (buildIndex is the index here, -1 when absent).
		public static readonly List<string> buildScenes = new List<string>();
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;

		internal static int BuildIndexOf(string name) { return buildScenes.IndexOf(name); }
		public static Scene GetActiveScene() { return s_active; }
		/// <summary>
		/// Any index gives the active scene here, whereas Unity gives the loaded scene at that
		/// index and throws for an index out of range.
		/// </summary>
		public static Scene GetSceneAt(int index) { return s_active; }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestSceneLoad(sceneName, null); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestSceneLoad(sceneName, op);
			return op;
		}

		internal static Scene Activate(string name)
		{
			if (s_active.m_handle != 0) sceneUnloaded?.Invoke(s_active);
			s_active = new Scene { m_name = name, m_handle = ++s_handles };
			return s_active;
		}
		internal static void RaiseLoaded(Scene s) { sceneLoaded?.Invoke(s, LoadSceneMode.Single); }
		internal static void ResetStandIn() { s_active = default(Scene); sceneLoaded = null; sceneUnloaded = null; }
	}
}
