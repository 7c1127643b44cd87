/*
 * Enum with one member, EMPTY, which is 0 and so its default value.
 */
namespace haxe.lang
{
	public enum EmptyObject
	{
		EMPTY = 0
	}
}
