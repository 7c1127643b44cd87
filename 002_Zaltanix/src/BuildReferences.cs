/*
 * Program entry class. Main calls global::cs.Boot.init and then the static main, whose body is
 * empty. One constructor calls an empty static initializer and the other skips it.
 */
namespace zaltanix
{
    public class BuildReferences : haxe.lang.HxObject
    {
        public BuildReferences(haxe.lang.EmptyObject empty)
        {
        }
        
        
        public BuildReferences()
        {
            zaltanix.BuildReferences.__hx_ctor_zaltanix_BuildReferences(this);
        }
        
        
        public static void __hx_ctor_zaltanix_BuildReferences(zaltanix.BuildReferences __hx_this)
        {
        }
        
        
        public static void Main()
        {
            global::cs.Boot.init();
            zaltanix.BuildReferences.main();
        }
        
        
        public static void main()
        {
        }
        
    }
}
