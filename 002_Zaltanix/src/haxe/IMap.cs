namespace haxe
{
	/// <summary>
	/// Keys and values are untyped objects, and every map also supports IHxObject dynamic field
	/// access.
	/// </summary>
	public interface IMap : haxe.lang.IHxObject
	{
		/// <summary>
		/// Returns the current value associated with `k`.
		/// </summary>
		object @get(object k);

		/// <summary>
		/// Maps a value `v` to a key `k`.
		/// If a value was previously mapped to `k`, it will be replaced by `v`.
		/// </summary>
		void @set(object k, object v);

		/// <summary>
		/// Determines whether `k` is associated with a value.
		/// </summary>
		bool exists(object k);

		/// <summary>
		/// Removes the value currently associated with `k`.
		/// After calling this method with some key, calling `exists()` using the same
		/// key will return `false`.
		/// </summary>
		bool @remove(object k);

		/// <summary>
		/// Returns an `Iterator` over all keys that are associated with a value.
		/// </summary>
		object keys();

		/// <summary>
		/// Returns an `Iterator` over all values.
		/// </summary>
		object iterator();

		/// <summary>
		/// Lowercase, so this is a separate method from the C# ToString override.
		/// </summary>
		string toString();
	}
}
