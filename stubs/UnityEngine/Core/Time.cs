// Stand-in for UnityEngine.Time: the clock the engine stand-in advances by one 1/60 s frame per step.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_time, s_unscaledTime, s_deltaTime, s_unscaledDeltaTime, s_fixedTime;
		internal static bool s_inFixedStep;
		public static float time { get { return s_inFixedStep ? s_fixedTime : s_time; } }
		public static float deltaTime { get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return s_unscaledTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }

		internal static void ResetStandIn()
		{
			s_time = s_unscaledTime = s_deltaTime = s_unscaledDeltaTime = s_fixedTime = 0f;
			s_inFixedStep = false;
			fixedDeltaTime = 0.02f; timeScale = 1f; frameCount = 0;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : System.Collections.IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal System.Collections.IEnumerator m_root;
		internal string m_methodName;
		internal readonly System.Collections.Generic.Stack<System.Collections.IEnumerator> m_stack = new System.Collections.Generic.Stack<System.Collections.IEnumerator>();
		internal object m_wait;
		internal float m_waitUntil;
		internal bool m_done;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal float m_progress;
		internal bool m_isDone;
		public bool allowSceneActivation { get; set; } = true;
		public float progress { get { return m_progress; } }
		public bool isDone { get { return m_isDone; } }
		public event System.Action<AsyncOperation> completed;
		internal void Complete() { m_progress = 1f; m_isDone = true; completed?.Invoke(this); }
	}
}
