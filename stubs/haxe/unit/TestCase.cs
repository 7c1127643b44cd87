// Replacement for the Haxe C# runtime: haxe.unit.TestCase and TestRunner (runs every test* method of each case, with setup/tearDown around it).
using System;
using System.Linq;
using System.Reflection;
using haxe.lang;

namespace haxe.unit
{
	public class TestCase : HxObject
	{
		public TestCase() { }

		public virtual void setup() { }
		public virtual void tearDown() { }

		public virtual void assertTrue(bool b, object c = null)
		{
			if (!b) throw new HaxeException("expected true but was false");
		}

		public virtual void assertFalse(bool b, object c = null)
		{
			if (b) throw new HaxeException("expected false but was true");
		}

		public virtual void assertEquals(object expected, object actual, object c = null)
		{
			if (!Equals(expected, actual) && !(IsNumber(expected) && IsNumber(actual) && Runtime.toDouble(expected) == Runtime.toDouble(actual)))
				throw new HaxeException("expected '" + Runtime.toString(expected) + "' but was '" + Runtime.toString(actual) + "'");
		}

		static bool IsNumber(object o) => o is int || o is double;
	}

	public class TestRunner
	{
		readonly System.Collections.Generic.List<TestCase> cases = new System.Collections.Generic.List<TestCase>();

		public TestRunner() { }

		public void add(TestCase c) { cases.Add(c); }

		public bool run()
		{
			int failures = 0, total = 0;
			foreach (var c in cases)
			{
				var tests = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
					.Where(m => m.Name.StartsWith("test", StringComparison.Ordinal) && m.GetParameters().Length == 0)
					.Select(m => m.Name).Distinct();
				foreach (string name in tests)
				{
					total++;
					try
					{
						c.setup();
						((Function) haxe.root.Reflect.field(c, name)).__hx_invokeDynamic(new haxe.root.Array());
						c.tearDown();
						Console.WriteLine(c.GetType().FullName + "::" + name + " OK");
					}
					catch (Exception e)
					{
						failures++;
						Console.WriteLine(c.GetType().FullName + "::" + name + " FAILED: " + (e.InnerException ?? e).Message);
					}
				}
			}
			Console.WriteLine((failures == 0 ? "OK " : "FAILED ") + total + " tests, " + failures + " failed, " + (total - failures) + " success");
			return failures == 0;
		}
	}
}
