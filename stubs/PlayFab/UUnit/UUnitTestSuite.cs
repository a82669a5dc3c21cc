// Stand-in for PlayFab's UUnit test suite: finds the test case classes in the loaded assemblies and runs their tests one call at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PlayFab.UUnit
{
	public class UUnitTestSuite
	{
		readonly List<KeyValuePair<Type, MethodInfo>> tests = new List<KeyValuePair<Type, MethodInfo>>();
		readonly UUnitTestResult results = new UUnitTestResult();
		int next;

		// Every non-abstract subclass of testCaseType in every loaded assembly, in name order.
		public void FindAndAddAllTestCases(Type testCaseType)
		{
			var found = new List<Type>();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = assembly.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				found.AddRange(types.Where(t => t != null && t.IsClass && !t.IsAbstract && t.IsSubclassOf(testCaseType) && typeof(UUnitTestCase).IsAssignableFrom(t)));
			}
			foreach (Type type in found.OrderBy(t => t.FullName, StringComparer.Ordinal))
				foreach (MethodInfo test in UUnitTestCase.FindTests(type))
					tests.Add(new KeyValuePair<Type, MethodInfo>(type, test));
		}

		// Runs the next test, if any; true once every test has run.
		public bool RunOneTest()
		{
			if (next < tests.Count)
			{
				var test = tests[next++];
				string name = test.Key.Name + "." + test.Value.Name;
				try
				{
					var testCase = (UUnitTestCase)Activator.CreateInstance(test.Key);
					testCase.SetUp();
					try { test.Value.Invoke(testCase, null); }
					finally { testCase.TearDown(); }
					results.AddPass();
				}
				catch (Exception e)
				{
					if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
					results.AddFailure(name, e.Message);
				}
			}
			return next >= tests.Count;
		}

		public UUnitTestResult GetResults()
		{
			return results;
		}
	}
}
