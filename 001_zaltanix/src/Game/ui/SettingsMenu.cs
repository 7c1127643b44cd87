/*
 * A popup menu that adds no behaviour to PopupMenu.
 */
using zaltanix.ui;
using UnityEngine;

namespace zaltanix.game.ui
{
	public class SettingsMenu : PopupMenu
	{

		public SettingsMenu () { }
		
	}
}
