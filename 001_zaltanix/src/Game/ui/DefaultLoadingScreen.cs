/*
 * LoadingScreen subclass that adds no members, relying entirely on its base.
 */
namespace zaltanix.game.ui
{
	using zaltanix.corebase;
	using UnityEngine.UI;

	public class DefaultLoadingScreen : LoadingScreen
	{
	}
}
