/*
 * Binds two inventory widgets to the local player's inventories. The "PLAYERBASE" inventory goes
 * to inventoryWidget and the "EQUIPMENT" one to equipmentWidget. Each is found by template id in
 * the player's dynamic model, then fetched from the warehouse by that model's id. Initialize must
 * run before the menu is used, and OnDisable disables both widgets.
 */
using Zaltanix.Frameworks.MVC;
using zaltanix.corebase;
using zaltanix.ui;
using System;
using Zaltanix.Core.Game.Base.Warehouses;
using UnityEngine;
using Zenject;

namespace zaltanix.game.ui
{
	public class InventoryMenu : BasicMenu
	{
		public InventoryWidget equipmentWidget;
		public InventoryWidget inventoryWidget;

		private DiContainer _container;
		private ItemSystem _itemSystem;
		private IWarehouse<Inventory> _inventoryWarehouse;
		private IGameDynamicModel _gameDynamicModel;

		public InventoryMenu () { }

		/// <summary>
		/// Services are resolved once, but both inventories are looked up again and their widgets
		/// re-enabled on every call.
		/// </summary>
		public void Initialize() {
			if (_container == null) {
				_container = UnityEngine.Object.FindObjectOfType<SceneContext> ().Container;
				_itemSystem = _container.Resolve<ItemSystem>();
				_inventoryWarehouse = _container.Resolve<IWarehouse<Inventory>>();
				_gameDynamicModel = _container.Resolve<IGameDynamicModel>("localplayer");
			}

			InventoryDynamicModel model = _gameDynamicModel.GetInventoryByTemplateId ("PLAYERBASE");
			Inventory inventory = _inventoryWarehouse.Find (model.id);
			inventoryWidget.SetInventory (inventory);
			inventoryWidget.Enable ();

			model = _gameDynamicModel.GetInventoryByTemplateId ("EQUIPMENT");
			inventory = _inventoryWarehouse.Find (model.id);
			equipmentWidget.SetInventory (inventory);
			equipmentWidget.Enable ();
		}

		private void OnDisable() {
			equipmentWidget.Disable ();
			inventoryWidget.Disable ();
		}

	}
}
