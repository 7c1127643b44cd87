/*
 * Rebuilds the runtime warehouses from the local player's saved state and the static template
 * data. For most kinds of object it walks the keys of the dynamic model and looks up the matching
 * static template by templateId. It then builds the object through the Zenject container or a
 * factory, initialises it with both models, and registers it under a key. It resolves pending
 * references once that whole kind is in. Kinds are filled in a fixed order, so items exist before
 * the inventories that are handed the item warehouse. Once every warehouse is filled, the sales
 * system is refreshed and the task completes.
 */
namespace zaltanix.game
{
	using System.Collections;
	using System.Collections.Generic;
	using buildings;
	using zaltanix.core.model.character;
	using zaltanix.corebase;
	using zaltanix.game.ui;
	using zaltanix.inapp;
	using Zaltanix.Core.Game.Arenas;
	using Zaltanix.Core.Game.Base;
	using Zaltanix.Core.Game.Base.Model.IncrementalSales;
	using Zaltanix.Core.Game.Base.Warehouses;
	using Zaltanix.Messaging;
	using zaltanix.taskmanager;
	using Zenject;

	public class TaskInitWarehouses : Task
	{
		/// <summary>
		/// Dynamic state of the local player, bound under the "localplayer" id; every per-player
		/// collection below is read from it.
		/// </summary>
		[Inject(Id = "localplayer")]
		IGameDynamicModel _gameDynamicModel;
		[Inject] IGameStaticModel _gameStaticModel;

		[Inject] IWarehouse<Building> _buildingWarehouse;
		[Inject] IWarehouse<Character> _characterWarehouse;
		[Inject] IWarehouse<Inventory> _inventoryWarehouse;
		[Inject] IWarehouse<Item> _itemWarehouse;
		[Inject] IWarehouse<Player> _playerWarehouse;
		[Inject] ISalesSystem _salesSystem;
		[Inject] IWarehouse<Zaltanix.Core.Game.Arenas.Arena> _arenasWarehouse;
		[Inject] IWarehouse<IIncrementalSale> _incrementalSalesWarehouse;
		[Inject] IncrementalSaleFactory _incrementalSaleFactory;
		[Inject] ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel> _characterFactory;
		[Inject] IWarehouse<ChestModel> _chestWarehouse;
		[Inject] ChestFactory _chestFactory;

		/// <summary>
		/// Container through which Building, Item, Inventory and Player instances are resolved
		/// before their Init call.
		/// </summary>
		[Inject] DiContainer _zenject;

		protected override void DoStart() 
		{
			// Warehouses are emptied so a repeated run does not keep objects from an earlier load;
			// the character warehouse is cleared inside InitCharacterWarehouse instead.
			_buildingWarehouse.Clear();
			_inventoryWarehouse.Clear();
			_itemWarehouse.Clear();
			_playerWarehouse.Clear();
			_arenasWarehouse.Clear();
			_chestWarehouse.Clear();

			IEnumerable<string> buildingsKeys = _gameDynamicModel.Buildings;
			foreach (string key in buildingsKeys)
			{
				BuildingDynamicModel buildingDynamicModel = _gameDynamicModel.GetBuilding(key);
				// The key names the player's instance, while templateId selects the shared static
				// definition it is built from.
				BuildingStaticModel buildingStaticModel = _gameStaticModel.GetBuilding(buildingDynamicModel.templateId);
				Building building = _zenject.Resolve<Building>();
				building.Init(buildingStaticModel, buildingDynamicModel);
				_buildingWarehouse.Register(key, building);
			}
			// Runs once after every building is registered rather than once per building.
			_buildingWarehouse.ResolvePending();

			IEnumerable<string> itemsKeys = _gameDynamicModel.Items;
			foreach (string key in itemsKeys)
			{
				ItemDynamicModel itemDynamicModel = _gameDynamicModel.GetItem(key);
				ItemStaticModel itemStaticModel = _gameStaticModel.GetItem(itemDynamicModel.templateId);
				Item item = _zenject.Resolve<Item>();
				item.Init(itemStaticModel, itemDynamicModel);
				_itemWarehouse.Register(key, item);
			}
			_itemWarehouse.ResolvePending();

			IEnumerable<string> inventoriesKeys = _gameDynamicModel.Inventories;
			foreach (string key in inventoriesKeys)
			{
				InventoryDynamicModel inventoryDynamicModel = _gameDynamicModel.GetInventory(key);
				InventoryStaticModel inventoryStaticModel = _gameStaticModel.GetInventory(inventoryDynamicModel.templateId);
				Inventory inventory = _zenject.Resolve<Inventory>();
				// Inventories receive the item warehouse filled above and the player model, which
				// is why items are loaded first.
				inventory.Init(inventoryStaticModel, inventoryDynamicModel, _itemWarehouse, _gameDynamicModel);
				_inventoryWarehouse.Register(key, inventory);
			}
			_inventoryWarehouse.ResolvePending();

			// Characters are set up by the shared static helper, which clears its own warehouse.
			InitCharacterWarehouse(_gameDynamicModel, _gameStaticModel, _characterWarehouse, _characterFactory);

			IEnumerable<string> playersKeys = _gameDynamicModel.Players;
			foreach (string key in playersKeys)
			{
				PlayerDynamicModel playerDynamicModel = _gameDynamicModel.GetPlayer(key);
				// Players have no static template; only the dynamic model is passed to Init.
				Player player = _zenject.Resolve<Player>();
				player.Init(playerDynamicModel);
				_playerWarehouse.Register(key, player);
			}
			_playerWarehouse.ResolvePending();

			// Arenas come from the static model alone, one per arena definition, and are built
			// directly rather than through the container.
			IEnumerable<string> arenasKeys = _gameStaticModel.Arenas;
			foreach (string key in arenasKeys)
			{
				ArenaStaticModel arenaModel = _gameStaticModel.GetArena(key);
				Zaltanix.Core.Game.Arenas.Arena arena = new Zaltanix.Core.Game.Arenas.Arena(arenaModel);
				_arenasWarehouse.Register(key, arena);
			}
			// Arenas finish with ResolveAllReferences where the other warehouses call
			// ResolvePending.
			_arenasWarehouse.ResolveAllReferences();

			IEnumerable<string> incrementalSalesKeys = _gameDynamicModel.IncrementalSales;
			foreach (string key in incrementalSalesKeys)
			{
				IncrementalSaleDynamicModel incrementalSaleModel = _gameDynamicModel.GetIncrementalSale(key);
				// Keys without a saved model are skipped rather than registered empty.
				if (incrementalSaleModel == null)
				{
					continue;
				}
				IIncrementalSale incrementalSale = _incrementalSaleFactory.Create();
				incrementalSale.AssociateWith(incrementalSaleModel);
				_incrementalSalesWarehouse.Register(key, incrementalSale);
			}
			_incrementalSalesWarehouse.ResolvePending();

			// Init player chest warehouse
			IEnumerable<string> playerChestsKeys = _gameDynamicModel.PlayerChests;
			foreach (string key in playerChestsKeys) 
			{
				ChestDynamicModel chestDynamicModel = _gameDynamicModel.GetPlayerChest(key);
				if (chestDynamicModel == null) 
				{
					continue;
				}

				ChestStaticModel chestStaticModel = _gameStaticModel.GetChest(chestDynamicModel.templateId);
				// A chest whose template is missing from the static data is dropped instead of
				// being registered half-built.
				if (chestStaticModel == null) 
				{
					continue;
				}

				ChestModel chest = _chestFactory.Create();
				chest.Init(chestDynamicModel, chestStaticModel);
				// Chests are keyed by their own id, not by the loop key, and player and free
				// chests share one warehouse.
				_chestWarehouse.Register(chestDynamicModel.id, chest);
			}

			// Init free chest warehouse
			IEnumerable<string> freeChestsKeys = _gameDynamicModel.FreeChests;
			foreach (string key in freeChestsKeys) 
			{
				ChestDynamicModel chestDynamicModel = _gameDynamicModel.GetFreeChest(key);
				if (chestDynamicModel == null) 
				{
					continue;
				}

				ChestStaticModel chestStaticModel = _gameStaticModel.GetChest(chestDynamicModel.templateId);
				if (chestStaticModel == null) 
				{
					continue;
				}

				ChestModel chest = _chestFactory.Create();
				chest.Init(chestDynamicModel, chestStaticModel);
				_chestWarehouse.Register(chestDynamicModel.id, chest);
			}

			// One resolve covers both chest loops.
			_chestWarehouse.ResolvePending();

			// Refreshed last, after every warehouse it may read has been rebuilt.
			_salesSystem.RefreshWarehouses();
			Complete();
		}

		/// <summary>
		/// Public and static so character loading can run outside this task with explicitly
		/// supplied models, warehouse and factory. Clears the warehouse, registers each listed
		/// character and then the main character, and resolves pending references once.
		/// </summary>
		public static void InitCharacterWarehouse(
			IGameDynamicModel gameDynamicModel, 
			IGameStaticModel gameStaticModel, 
			IWarehouse<Character> characterWarehouse, 
			ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel> characterFactory
		)
		{
			characterWarehouse.Clear();
			IEnumerable<string> charactersKeys = gameDynamicModel.Characters;
			foreach (string key in charactersKeys)
			{
				CharacterDynamicModel characterDynamicModel = gameDynamicModel.GetCharacter(key);
				InitCharacter(characterDynamicModel, gameStaticModel, characterWarehouse, characterFactory);
			}
			CharacterDynamicModel mainCharacterDynamicModel = gameDynamicModel.GetMainCharacter();
			// The main character is fetched separately from the Characters keys and registered
			// after them.
			InitCharacter(mainCharacterDynamicModel, gameStaticModel, characterWarehouse, characterFactory);
			characterWarehouse.ResolvePending();
		}

		/// <summary>
		/// Looks up the template by the dynamic model's templateId, builds the character through
		/// the factory and registers it under the dynamic model's id; dynamicModel must not be null
		/// since its fields are read directly.
		/// </summary>
		private static void InitCharacter(
			CharacterDynamicModel dynamicModel, 
			IGameStaticModel gameStaticModel, 
			IWarehouse<Character> characterWarehouse, 
			ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel> characterFactory
		)
		{
			CharacterStaticModel characterStaticModel = gameStaticModel.GetCharacter(dynamicModel.templateId);
			Character character = characterFactory.Create(characterStaticModel, dynamicModel);
			characterWarehouse.Register(dynamicModel.id, character);
		}
	}
}
