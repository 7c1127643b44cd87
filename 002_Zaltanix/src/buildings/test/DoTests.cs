/*
 * Entry point that creates a test runner, registers one UnitTests instance and runs it; the
 * constructors do no setup of their own.
 */
using haxe.lang;

namespace zaltanix.buildings.test
{
	public class DoTests : HxObject {
		public DoTests(EmptyObject empty) {}
		public DoTests() => __hx_ctor_zaltanix_buildings_test_DoTests(this);

		public static void __hx_ctor_zaltanix_buildings_test_DoTests(zaltanix.buildings.test.DoTests __hx_this) {}

		public static void main() {
			var runner = new global::haxe.unit.TestRunner();
			runner.@add(new zaltanix.buildings.test.UnitTests());
			runner.run();
		}
	}
}
