/*
 * Gives the haxe runtime name-based access to the UnitTests test case: it reads a member by a
 * numeric key, invokes a method by that key, and lists the instance fields. __hx_getField turns
 * each test method and setup into a Closure bound to this instance, and returns the resources and
 * controller values directly. __hx_invokeField runs a matching test directly and returns null,
 * sends setup through Runtime.slowCallField with the dynamic arguments, and passes anything else
 * to the TestCase base. __hx_getFields adds resources and controller before the base class's
 * names. The numeric keys must agree across both switches and the Closure arguments, or lookups
 * fall through to the base class.
 */
using System;
using haxe.unit;

namespace zaltanix.buildings.test
{
    public partial class UnitTests : haxe.unit.TestCase
    {
        /// <summary>
        /// Looks a member up by its numeric key, not by comparing strings; field is used only when
        /// the key misses and the call goes to the base class. For a method, the result is a
        /// Closure that holds this instance, the name and the same key, so a caller can use it
        /// later. For example, key 291352539 yields a Closure for testClear. throwErrors, isCheck
        /// and handleProperties are only passed on in the default branch.
        /// </summary>
        public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            // Case order has no effect. Each label must be unique and must equal the key that
            // callers pass for the name in its branch; otherwise that name falls through to the
            // base lookup.
            switch (hash)
            {
                    // The number in each Closure repeats its case label. Keeping the two equal
                    // lets a later call through the Closure reach the matching case in
                    // __hx_invokeField, which lists this test under the same number.
                    case 2081414863:
                    {
                        return new haxe.lang.Closure(this, "testRemoveResources", 2081414863);
                    }
                    
                    
                    case 291352539:
                    {
                        return new haxe.lang.Closure(this, "testClear", 291352539);
                    }
                    
                    
                    case 1164643555:
                    {
                        return new haxe.lang.Closure(this, "testMaxUpgradeWithFinish", 1164643555);
                    }
                    
                    
                    case 1368772766:
                    {
                        return new haxe.lang.Closure(this, "testMaxUpgradeWithBuild", 1368772766);
                    }
                    
                    
                    case 918693804:
                    {
                        // Closures are built fresh on every lookup, so two reads of the same name
                        // give two distinct Closure objects bound to the same instance.
                        return new haxe.lang.Closure(this, "testCapacity", 918693804);
                    }
                    
                    
                    case 1223201839:
                    {
                        return new haxe.lang.Closure(this, "testProductionWithCorruptedBuilding", 1223201839);
                    }
                    
                    
                    case 1220318780:
                    {
                        return new haxe.lang.Closure(this, "testProduceWhileCreating", 1220318780);
                    }
                    
                    
                    case 693223018:
                    {
                        return new haxe.lang.Closure(this, "testSimpleBuild", 693223018);
                    }
                    
                    
                    case 1213467814:
                    {
                        return new haxe.lang.Closure(this, "testBuildWithMixedTime", 1213467814);
                    }
                    
                    
                    // No branch here runs a test. It only packages the method, and a test is
                    // executed only when __hx_invokeField reaches its case.
                    case 829394992:
                    {
                        return new haxe.lang.Closure(this, "testBuildWithNoTime", 829394992);
                    }
                    
                    
                    case 845951365:
                    {
                        return new haxe.lang.Closure(this, "testCreationWithNoTime", 845951365);
                    }
                    
                    
                    case 118088797:
                    {
                        return new haxe.lang.Closure(this, "testFreeFinishInstantly", 118088797);
                    }
                    
                    
                    case 1863414099:
                    {
                        return new haxe.lang.Closure(this, "testBuildInstantlyWhileBuilding", 1863414099);
                    }
                    
                    
                    case 414928650:
                    {
                        return new haxe.lang.Closure(this, "testCreateInstantlyWhileCreating", 414928650);
                    }
                    
                    
                    // Nothing in these branches looks at instance state, so a lookup succeeds
                    // whether or not setup has run.
                    case 2071760222:
                    {
                        return new haxe.lang.Closure(this, "testFreeBuildInstantly", 2071760222);
                    }
                    
                    
                    case 1341963312:
                    {
                        return new haxe.lang.Closure(this, "testFreeBuild", 1341963312);
                    }
                    
                    
                    case 1584275604:
                    {
                        return new haxe.lang.Closure(this, "testFreeCreateInstantly", 1584275604);
                    }
                    
                    
                    case 1453483962:
                    {
                        return new haxe.lang.Closure(this, "testFreeCreate", 1453483962);
                    }
                    
                    
                    // Renaming a test means changing the name string here, the number, and the
                    // matching invoke case together. A wrong string would still be returned
                    // without error, since the switch never compares it.
                    case 1974891540:
                    {
                        return new haxe.lang.Closure(this, "testWorkerRequiredForFinishInstant", 1974891540);
                    }
                    
                    
                    case 788470477:
                    {
                        return new haxe.lang.Closure(this, "testWorkerRequiredForBuildInstant", 788470477);
                    }
                    
                    
                    case 1691867764:
                    {
                        return new haxe.lang.Closure(this, "testWorkerRequiredForBuild", 1691867764);
                    }
                    
                    
                    case 59248542:
                    {
                        return new haxe.lang.Closure(this, "testWorkerNotRequiredForCreateInstant", 59248542);
                    }
                    
                    
                    case 291792011:
                    {
                        return new haxe.lang.Closure(this, "testWorkerRequiredForCreateInstant", 291792011);
                    }
                    
                    
                    case 852844020:
                    {
                        return new haxe.lang.Closure(this, "testWorkerRequiredForCreateFail", 852844020);
                    }
                    
                    
                    case 25281782:
                    {
                        return new haxe.lang.Closure(this, "testWorkerRequiredForCreate", 25281782);
                    }
                    
                    
                    case 868165881:
                    {
                        return new haxe.lang.Closure(this, "testXpReward", 868165881);
                    }
                    
                    
                    case 39792272:
                    {
                        return new haxe.lang.Closure(this, "testCancelUpgrade", 39792272);
                    }
                    
                    
                    case 1991088107:
                    {
                        return new haxe.lang.Closure(this, "testMixedUpgradeWithNoResources", 1991088107);
                    }
                    
                    
                    case 1841519582:
                    {
                        return new haxe.lang.Closure(this, "testInstantlyUpgradeWithNoResources", 1841519582);
                    }
                    
                    
                    case 2094148399:
                    {
                        return new haxe.lang.Closure(this, "testInstantlyUpgradeWithRegularResources", 2094148399);
                    }
                    
                    
                    // A lookup that returns a Closure never raises an error, so throwErrors
                    // matters only for keys the base class must resolve.
                    case 1555889861:
                    {
                        return new haxe.lang.Closure(this, "testInstantlyUpgradeWithOnlyPremium", 1555889861);
                    }
                    
                    
                    case 867160067:
                    {
                        return new haxe.lang.Closure(this, "testInstantlyCreationWithNoResources", 867160067);
                    }
                    
                    
                    case 1886753002:
                    {
                        return new haxe.lang.Closure(this, "testInstantlyCreationWithRegularResources", 1886753002);
                    }
                    
                    
                    case 600889552:
                    {
                        return new haxe.lang.Closure(this, "testInstantlyCreationOnlyPremium", 600889552);
                    }
                    
                    
                    case 2087001600:
                    {
                        return new haxe.lang.Closure(this, "testCancelBuilding", 2087001600);
                    }
                    
                    
                    case 440937027:
                    {
                        return new haxe.lang.Closure(this, "testInstantBuilding", 440937027);
                    }
                    
                    
                    // Only the key selects the branch. The right name with a wrong key misses here
                    // and is resolved by the base class instead.
                    case 812487379:
                    {
                        return new haxe.lang.Closure(this, "testProductionPrecision", 812487379);
                    }
                    
                    
                    case 208829913:
                    {
                        return new haxe.lang.Closure(this, "testCombinedProductionWhenFull", 208829913);
                    }
                    
                    
                    case 1780260430:
                    {
                        return new haxe.lang.Closure(this, "testCombinedProductionFail", 1780260430);
                    }
                    
                    
                    case 93802576:
                    {
                        return new haxe.lang.Closure(this, "testCombinedProduction", 93802576);
                    }
                    
                    
                    case 1353952491:
                    {
                        return new haxe.lang.Closure(this, "testProduction", 1353952491);
                    }
                    
                    
                    case 1987323563:
                    {
                        return new haxe.lang.Closure(this, "testTotalProduction", 1987323563);
                    }
                    
                    
                    case 1431331523:
                    {
                        return new haxe.lang.Closure(this, "testRegularProduction", 1431331523);
                    }
                    
                    
                    case 961477161:
                    {
                        return new haxe.lang.Closure(this, "testBoostedProduction", 961477161);
                    }
                    
                    
                    case 536519274:
                    {
                        // Names that share a prefix, such as testUpgrade and testUpgradeBuilding,
                        // are matched by exact key, so the shared prefix has no effect on which
                        // branch runs.
                        return new haxe.lang.Closure(this, "testUpgrade", 536519274);
                    }
                    
                    
                    case 359419265:
                    {
                        return new haxe.lang.Closure(this, "testCheckUnfinished", 359419265);
                    }
                    
                    
                    case 1432825000:
                    {
                        return new haxe.lang.Closure(this, "testCheckFinished", 1432825000);
                    }
                    
                    
                    // C# rejects duplicate case labels at compile time, so two names that share a
                    // key cannot both be listed here.
                    case 520007313:
                    {
                        return new haxe.lang.Closure(this, "testCreation", 520007313);
                    }
                    
                    
                    case 602772958:
                    {
                        return new haxe.lang.Closure(this, "testUpgradeBuildingStillBuilding", 602772958);
                    }
                    
                    
                    case 1943780094:
                    {
                        return new haxe.lang.Closure(this, "testUpgradeBuilding", 1943780094);
                    }
                    
                    
                    case 489552605:
                    {
                        return new haxe.lang.Closure(this, "testCreateVarious", 489552605);
                    }
                    
                    
                    case 1167896910:
                    {
                        return new haxe.lang.Closure(this, "testBuildingUpgradeLevel", 1167896910);
                    }
                    
                    
                    case 1425793237:
                    {
                        return new haxe.lang.Closure(this, "testCreateBuildingWithTime", 1425793237);
                    }
                    
                    
                    case 1914037174:
                    {
                        return new haxe.lang.Closure(this, "testCreateBuildingWithNoTime", 1914037174);
                    }
                    
                    
                    case 334300826:
                    {
                        return new haxe.lang.Closure(this, "testCreateBuildingUsedId", 334300826);
                    }
                    
                    
                    case 1953742032:
                    {
                        return new haxe.lang.Closure(this, "testCreateBuildingInvalidId", 1953742032);
                    }
                    
                    
                    // setup is exposed like the tests, as a Closure, although __hx_invokeField
                    // handles it differently by forwarding arguments.
                    case 2049945213:
                    {
                        return new haxe.lang.Closure(this, "setup", 2049945213);
                    }
                    
                    
                    // resources and controller are the only data members answered here. Their
                    // current values are returned, not a Closure, so a read sees whatever the
                    // instance holds at that moment, null included.
                    case 967890917:
                    {
                        return this.resources;
                    }
                    
                    
                    // Returned as a value for the same reason as resources. Invoking this key is
                    // not handled in __hx_invokeField.
                    case 79599772:
                    {
                        return this.controller;
                    }
                    
                    
                    // Any other key, including names the base TestCase defines, is resolved by the
                    // base class with the original arguments.
                    default:
                    {
                        return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
                    }
                    
            }
        }
        
        
        /// <summary>
        /// Calls a method by numeric key, with the arguments packed in dynargs. Test cases ignore
        /// dynargs, call the method directly and break to the shared return null, so a test invoked
        /// this way always reports null. Example: key 291352539 runs testClear and returns null;
        /// key 2049945213 reaches the setup branch and returns what slowCallField yields; key
        /// 967890917, the resources field, is not listed and goes to the base class.
        /// </summary>
        public override object __hx_invokeField(string @field, int hash, global::haxe.root.Array dynargs)
        {
            switch (hash)
            {
                    // setup is not called directly but through Runtime.slowCallField with this,
                    // its name and dynargs, so any supplied arguments reach it. Its result is
                    // returned instead of breaking to null.
                    case 2049945213:
                    {
                        return haxe.lang.Runtime.slowCallField(this, field, dynargs);
                    }
                    
                    
                    
                    // Each test case uses the same number as its Closure in __hx_getField. The
                    // method runs synchronously here, and any exception it raises propagates out
                    // of this call.
                    case 2081414863:
                    {
                        this.testRemoveResources();
                        break;
                    }
                    
                    
                    // A test invoked by key does not run setup first; any preparation and the
                    // running order are up to the caller.
                    case 291352539:
                    {
                        this.testClear();
                        break;
                    }
                    
                    
                    case 1164643555:
                    {
                        this.testMaxUpgradeWithFinish();
                        break;
                    }
                    
                    
                    case 1368772766:
                    {
                        this.testMaxUpgradeWithBuild();
                        break;
                    }
                    
                    
                    case 918693804:
                    {
                        this.testCapacity();
                        break;
                    }
                    
                    
                    case 1223201839:
                    {
                        this.testProductionWithCorruptedBuilding();
                        break;
                    }
                    
                    
                    case 1220318780:
                    {
                        this.testProduceWhileCreating();
                        break;
                    }
                    
                    
                    case 693223018:
                    {
                        this.testSimpleBuild();
                        break;
                    }
                    
                    
                    case 1213467814:
                    {
                        this.testBuildWithMixedTime();
                        break;
                    }
                    
                    
                    case 829394992:
                    {
                        this.testBuildWithNoTime();
                        break;
                    }
                    
                    
                    case 845951365:
                    {
                        this.testCreationWithNoTime();
                        break;
                    }
                    
                    
                    case 118088797:
                    {
                        this.testFreeFinishInstantly();
                        break;
                    }
                    
                    
                    case 1863414099:
                    {
                        this.testBuildInstantlyWhileBuilding();
                        break;
                    }
                    
                    
                    case 414928650:
                    {
                        this.testCreateInstantlyWhileCreating();
                        break;
                    }
                    
                    
                    case 2071760222:
                    {
                        this.testFreeBuildInstantly();
                        break;
                    }
                    
                    
                    case 1341963312:
                    {
                        this.testFreeBuild();
                        break;
                    }
                    
                    
                    case 1584275604:
                    {
                        this.testFreeCreateInstantly();
                        break;
                    }
                    
                    
                    case 1453483962:
                    {
                        this.testFreeCreate();
                        break;
                    }
                    
                    
                    // Adding a test needs a case here as well. Without it, the key reaches the
                    // base class's __hx_invokeField instead of the new method.
                    case 1974891540:
                    {
                        this.testWorkerRequiredForFinishInstant();
                        break;
                    }
                    
                    
                    case 788470477:
                    {
                        this.testWorkerRequiredForBuildInstant();
                        break;
                    }
                    
                    
                    case 1691867764:
                    {
                        this.testWorkerRequiredForBuild();
                        break;
                    }
                    
                    
                    case 59248542:
                    {
                        this.testWorkerNotRequiredForCreateInstant();
                        break;
                    }
                    
                    
                    case 291792011:
                    {
                        this.testWorkerRequiredForCreateInstant();
                        break;
                    }
                    
                    
                    case 852844020:
                    {
                        this.testWorkerRequiredForCreateFail();
                        break;
                    }
                    
                    
                    case 25281782:
                    {
                        this.testWorkerRequiredForCreate();
                        break;
                    }
                    
                    
                    case 868165881:
                    {
                        this.testXpReward();
                        break;
                    }
                    
                    
                    // No arguments are passed to the test even when dynargs holds values; those
                    // values are ignored.
                    case 39792272:
                    {
                        this.testCancelUpgrade();
                        break;
                    }
                    
                    
                    case 1991088107:
                    {
                        this.testMixedUpgradeWithNoResources();
                        break;
                    }
                    
                    
                    case 1841519582:
                    {
                        this.testInstantlyUpgradeWithNoResources();
                        break;
                    }
                    
                    
                    case 2094148399:
                    {
                        this.testInstantlyUpgradeWithRegularResources();
                        break;
                    }
                    
                    
                    case 1555889861:
                    {
                        this.testInstantlyUpgradeWithOnlyPremium();
                        break;
                    }
                    
                    
                    case 867160067:
                    {
                        this.testInstantlyCreationWithNoResources();
                        break;
                    }
                    
                    
                    case 1886753002:
                    {
                        this.testInstantlyCreationWithRegularResources();
                        break;
                    }
                    
                    
                    case 600889552:
                    {
                        this.testInstantlyCreationOnlyPremium();
                        break;
                    }
                    
                    
                    // The break sends control out of the switch to the shared return null, and C#
                    // forbids falling into the next case.
                    case 2087001600:
                    {
                        this.testCancelBuilding();
                        break;
                    }
                    
                    
                    case 440937027:
                    {
                        this.testInstantBuilding();
                        break;
                    }
                    
                    
                    case 812487379:
                    {
                        this.testProductionPrecision();
                        break;
                    }
                    
                    
                    case 208829913:
                    {
                        this.testCombinedProductionWhenFull();
                        break;
                    }
                    
                    
                    case 1780260430:
                    {
                        this.testCombinedProductionFail();
                        break;
                    }
                    
                    
                    case 93802576:
                    {
                        this.testCombinedProduction();
                        break;
                    }
                    
                    
                    case 1353952491:
                    {
                        this.testProduction();
                        break;
                    }
                    
                    
                    case 1987323563:
                    {
                        this.testTotalProduction();
                        break;
                    }
                    
                    
                    case 1431331523:
                    {
                        this.testRegularProduction();
                        break;
                    }
                    
                    
                    // Since every test case here yields null, a caller that wants pass or fail
                    // must rely on exceptions, not on the returned value.
                    case 961477161:
                    {
                        this.testBoostedProduction();
                        break;
                    }
                    
                    
                    case 536519274:
                    {
                        this.testUpgrade();
                        break;
                    }
                    
                    
                    case 359419265:
                    {
                        this.testCheckUnfinished();
                        break;
                    }
                    
                    
                    case 1432825000:
                    {
                        this.testCheckFinished();
                        break;
                    }
                    
                    
                    case 520007313:
                    {
                        this.testCreation();
                        break;
                    }
                    
                    
                    case 602772958:
                    {
                        this.testUpgradeBuildingStillBuilding();
                        break;
                    }
                    
                    
                    case 1943780094:
                    {
                        this.testUpgradeBuilding();
                        break;
                    }
                    
                    
                    case 489552605:
                    {
                        this.testCreateVarious();
                        break;
                    }
                    
                    
                    case 1167896910:
                    {
                        this.testBuildingUpgradeLevel();
                        break;
                    }
                    
                    
                    case 1425793237:
                    {
                        this.testCreateBuildingWithTime();
                        break;
                    }
                    
                    
                    case 1914037174:
                    {
                        this.testCreateBuildingWithNoTime();
                        break;
                    }
                    
                    
                    case 334300826:
                    {
                        this.testCreateBuildingUsedId();
                        break;
                    }
                    
                    
                    // This is the last listed test. A new case can go anywhere in the switch,
                    // because order is irrelevant.
                    case 1953742032:
                    {
                        this.testCreateBuildingInvalidId();
                        break;
                    }
                    
                    
                    // Unknown keys, and the resources and controller keys that have no case here,
                    // go to the base class, whose result is returned as is.
                    default:
                    {
                        return base.__hx_invokeField(field, hash, dynargs);
                    }
                    
            }
            
            // Reached only after a test case's break; setup and the default branch return before
            // this point.
            return null;
        }
        
        
        /// <summary>
        /// Fills baseArr with this class's instance field names, then lets the base class append
        /// its own, so the list reads resources, controller, then the inherited names. No methods
        /// are added, only the two fields that __hx_getField answers with values.
        /// </summary>
        public override void __hx_getFields(global::haxe.root.Array baseArr)
        {
            baseArr.push("resources");
            baseArr.push("controller");
            {
                // Called after the pushes so that this class's names come first; moving it above
                // them would reverse that order.
                base.__hx_getFields(baseArr);
            }
            
        }
        
    }
}
