/*
 * An asset holding the menu models; GetMenuByName returns the first model whose menuName matches
 * exactly, or null when none does.
 */
using UnityEngine;
using Zaltanix.Messaging;

namespace zaltanix.ui
{
	[CreateAssetMenu(fileName = "UISettings", menuName = "Zaltanix/UI Settings")]
	public class UISettings : ScriptableObject
	{
		public MenuModel[] menus;
		public bool isLastMainMenuStackEnabled;

	    public MenuModel GetMenuByName(string menuName)
	    {
	        for (int i = 0; i < menus.Length; i++)
	        {
	            var menuModel = menus[i];
	            if (menuModel.menuName == menuName)
	            {
	                return menuModel;
	            }
	        }
	        return null;
	    }
	}
}
