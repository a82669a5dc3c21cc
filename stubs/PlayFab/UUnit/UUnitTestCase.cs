// Stand-in for PlayFab's UUnit test case: a test case class derives from it; its tests are its public instance void methods without parameters whose names start with "Test", run in name order, each on a new instance between SetUp and TearDown.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PlayFab.UUnit
{
	public abstract class UUnitTestCase
	{
		public virtual void SetUp() { }
		public virtual void TearDown() { }

		internal static IEnumerable<MethodInfo> FindTests(Type type)
		{
			return type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.Where(m => m.ReturnType == typeof(void) && m.GetParameters().Length == 0 && !m.ContainsGenericParameters && m.Name.StartsWith("Test", StringComparison.Ordinal))
				.OrderBy(m => m.Name, StringComparer.Ordinal);
		}
	}
}
