/*
 * Runs a two-case UUnit class through the incremental runner component. It checks from the log
 * that one failure and its message are reported, and that the runner's object is destroyed once
 * all cases have run.
 */
using System.Linq;
using PlayFab.UUnit;
using UnityEngine;
using Xunit;

public class TwoTestsCase : UUnitTestCase
{
	public void TestPasses() { }
	public void TestFails() { throw new System.Exception("expected 1 but was 2"); }
}

public class UUnitRunnerTests
{
	[Fact]
	public void RunnerRunsOneTestPerFrameThenLogsTheSummaryAndGoes()
	{
		World.Start("Empty");
		GameObject go = new GameObject("TestRunner");
		go.AddComponent<UnityIncrementalTestRunner>();
		Engine.Step();
		Assert.True(go != null);
		Assert.True(World.RunUntil(() => go == null, 1f));
		string summary = World.Log.Last(l => l.Contains("TestFails"));
		Assert.Contains("1 failed", summary);
		Assert.Contains("expected 1 but was 2", summary);
	}
}
