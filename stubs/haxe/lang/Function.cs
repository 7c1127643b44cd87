// Replacement for the Haxe C# runtime: Function (base of Haxe local functions) and Closure (a method bound to its object, called by name hash).
namespace haxe.lang
{
	public class Function
	{
		public readonly int __fn_arity;

		public Function(int arity, int type) { __fn_arity = arity; }

		public virtual object __hx_invoke0_o() => __hx_invokeDynamic(new haxe.root.Array());

		public virtual object __hx_invoke1_o(double __fn_float1, object __fn_dyn1)
			=> __hx_invokeDynamic(new haxe.root.Array(new[] { __fn_dyn1 == Runtime.undefined ? __fn_float1 : __fn_dyn1 }));

		public virtual object __hx_invokeDynamic(haxe.root.Array dynArgs)
		{
			switch (dynArgs == null ? 0 : dynArgs.length)
			{
				case 0: return __hx_invoke0_o();
				case 1: return __hx_invoke1_o(0.0, dynArgs[0]);
				default: throw new HaxeException("Too many arguments for a function of arity " + __fn_arity);
			}
		}
	}

	public class Closure : Function
	{
		readonly object obj;
		readonly string field;
		readonly int hash;

		public Closure(object obj, string field, int hash) : base(0, 0)
		{
			this.obj = obj;
			this.field = field;
			this.hash = hash;
		}

		public override object __hx_invokeDynamic(haxe.root.Array dynArgs) => Runtime.callField(obj, field, hash, dynArgs ?? new haxe.root.Array());
	}
}
