/*
 * Runs item and inventory actions on the client: crafting, improving, moving, swapping and
 * removing items. Each public action checks its inputs and returns an ErrorCodes value at once
 * without changing anything, or changes the local inventories and items first, then sends a
 * matching server call stamped with the server time and returns ItemsNone. For move, swap and
 * remove, the call's success callback re-reads the local dynamic model and raises a SyncErrorEvent
 * on the message bus if slots or quantities do not match what the action wrote. Any server failure
 * also raises a SyncErrorEvent. New items are created by CreateNewItem and registered through
 * FinItemValidInstance.
 */
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;
using Zaltanix.Kernel;
using System.Collections.Generic;
using zaltanix.coreserver.calls.buildingservice;
using zaltanix.coreserver.calls.inventoryService;
using System;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.calls;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Utils;

namespace zaltanix.corebase
{
    public class ItemSystem
    {
        [Inject] private UserController userController;
        [Inject] private IGameStaticModel _gameStaticModel;
        /// <summary>
        /// The local player's dynamic model; new item ids are checked against it, and the Validate
        /// methods read inventory slots and item quantities back from it.
        /// </summary>
        [Inject(Id = "localplayer")] private IGameDynamicModel _gameDynamicModel;
        /// <summary>
        /// Resolves a fresh ItemDynamicModel, Item or call object for each operation.
        /// </summary>
        [Inject] private DiContainer _zenject;
        /// <summary>
        /// Registry of live Item instances by id; crafting and improving look items up here.
        /// </summary>
        [Inject] private IWarehouse<Item> _itemWarehouse;
        [Inject] private IWarehouse<Inventory> _inventoryWarehouse;
        /// <summary>
        /// Typed as a subscriber but cast to IMessageBus in SendSyncErrorEvent to publish events.
        /// </summary>
        [Inject] private IMessageBusGlobalSubscriber _messageBus;
        [Inject] private ServerTimeController _serverTime;

        /// <summary>
        /// Builds an unregistered item with quantity 1: new dynamic data gets the template id and a
        /// unique id, and the template is looked up from the static model. Registration is left to
        /// FinItemValidInstance.
        /// </summary>
        public Item CreateNewItem(string templateId)
        {
            var itemData = _zenject.Resolve<ItemDynamicModel>();
            itemData.templateId = templateId;
            var itemId = string.Empty;
            // Draws random ids until the dynamic model has no item with that id, so uniqueness is
            // only against the local model.
            do
            {
                itemId = RandomIdGenerator.GenerateNewId();
            } while (_gameDynamicModel.GetItem(itemId) != null);

            itemData.id = itemId;
            var itemTemplate = _gameStaticModel.GetItem(templateId);
            Item item = _zenject.Resolve<Item>();

            // Null stat arrays are replaced with empty ones so Init receives arrays rather than
            // null.
            if (itemData.stats_modified == null)
            {
                itemData.stats_modified = new string[0];
            }

            if (itemData.stats_modified_values == null)
            {
                itemData.stats_modified_values = new string[0];
            }

            item.Init(itemTemplate, itemData);
            item.Quantity = 1;

            return item;
        }

        /// <summary>
        /// Passes the given item's id, so crafting adds to that existing instance rather than
        /// creating a new one.
        /// </summary>
        public int CraftItem(Item item, Inventory resorucesInventory, Action<bool> OnFinish = null, int quantity = 1)
        {
            return doCraftItem(item.Id, item.TemplateId, resorucesInventory, OnFinish, quantity);
        }

        /// <summary>
        /// Reuses a stack of the same template already in the resource inventory; if there is none,
        /// the null id makes doCraftItem create a new item.
        /// </summary>
        public int CraftItem(string templateId, Inventory resorucesInventory, Action<bool> OnFinish = null, int quantity = 1)
        {
            var item = resorucesInventory.GetitemByTemplate(templateId);
            var itemId = item != null ? item.Id : null;
            return doCraftItem(itemId, templateId, resorucesInventory, OnFinish, quantity);
        }

        /// <summary>
        /// All checks run before any state changes, so an error return leaves currency and
        /// materials untouched. The checks are currency, then material stacks, then space. Example:
        /// crafting cost 50 with quantity 3 needs a balance of at least 150.
        /// </summary>
        public virtual int doCraftItem(string itemId, string templateId, Inventory resourcesInventory, Action<bool> OnFinish = null, int quantity = 1)
        {
            Item item = null;
            // When no instance exists, a new one is created and registered here, before any of the
            // checks below.
            item = FinItemValidInstance(itemId, templateId, item);

            if (item == null)
            {
                return ErrorCodes.ItemsInvalidInstanceId;
            }

            var balance = userController.GetResourceAmount(item.GetCraftingCurrency());
            if (balance < item.GetCraftingCost() * quantity)
            {
                return ErrorCodes.ItemsCraftingNotEnoughResources;
            }
            string[] craftMaterials = item.Template.CraftingMaterials;
            int[] craftAmount = item.Template.CraftingAmount;

            // A first material name containing "none", compared case-insensitively, marks the
            // template as not craftable.
            if (craftMaterials[0].ToLower().Contains("none"))
            {
                return ErrorCodes.ItemsInvalidOperation;
            }

            // Set when some material stack will be used up exactly, e.g. holding 6 with
            // CraftingAmount 2 and quantity 3 gives 6 == 6, so that stack is removed and its slot
            // becomes free.
            bool freesSlot = false;
            for (int i = 0; i < craftMaterials.Length; i++)
            {
                var item2 = resourcesInventory.GetitemByTemplate(craftMaterials[i]);
                if (item2 == null)
                {
                    return ErrorCodes.ItemsSourceItemNotFound;
                }
                if (item2.Quantity < craftAmount[i] * quantity)
                {
                    return ErrorCodes.ItemsCraftingInsufficientItems;
                }
                freesSlot |= item2.Quantity == craftAmount[i] * quantity;
            }

            // Free space is only required when no material stack will empty out.
            if (!freesSlot && !resourcesInventory.CanStoreItem(item))
            {
                return ErrorCodes.ItemsInvalidOperation;
            }

            var spent = item.GetCraftingCost() * quantity;

            // Currency is deducted by adding a negative amount.
            userController.AddResourceAmount(item.GetCraftingCurrency(), -spent);
            var newResourceAmount = userController.GetResourceAmount(item.GetCraftingCurrency());

            Dictionary<string, int> sourceItemQuantities = new Dictionary<string, int>();
            // Each material stack is reduced by amount times quantity, and stacks that reach 0 are
            // removed from the inventory.
            for (int i = 0; i < craftMaterials.Length; i++)
            {
                var sourceItem = resourcesInventory.GetitemByTemplate(craftMaterials[i]);
                var amountNeeded = craftAmount[i] * quantity;
                sourceItem.Quantity -= amountNeeded;

                if (sourceItem.Quantity == 0)
                {
                    resourcesInventory.Remove(sourceItem);
                }
                sourceItemQuantities.Add(sourceItem.Id, sourceItem.Quantity);
            }
            // Storage is checked again after the stacks were reduced and removed, so a slot freed
            // above can now take the item.
            if (resourcesInventory.CanStoreItem(item))
            {
                resourcesInventory.AddItem(item);
            }
            var slotNumber = resourcesInventory.GetSlotPostion(item);

            //Send the call to the server
            var time = _serverTime.GetServerTimestamp();

            // The server receives the template id, the item's id, the target inventory and the
            // quantity. On success OnFinish gets true. On failure the sync error is raised first
            // and then OnFinish gets false. The ItemsNone returned below only means the local
            // craft was applied and the call was started.
            CallCraftItem callCraftItem = _zenject.Resolve<CallCraftItem>();
            callCraftItem.Time = time;
            callCraftItem.StaticItemId = item.TemplateId;
            callCraftItem.DynamicItemId = item.Id;
            callCraftItem.TargetInventory = resourcesInventory.Id;
            callCraftItem.Quantity = quantity;
            callCraftItem.Call((CallBase callObject) =>
            {
                if (OnFinish != null)
                    OnFinish(true);
            }, (CallBase callObject) =>
            {
                SendSyncErrorEvent(callObject.errorCode);
                if (OnFinish != null)
                    OnFinish(false);
            });

            return ErrorCodes.ItemsNone;
        }

        /// <summary>
        /// Looks the item up by id when one is given. If no id is given or the lookup fails, it
        /// creates a new item and records its data in the dynamic model and in the warehouse, so
        /// later lookups by that id succeed. The item parameter is only the starting value, and
        /// doCraftItem passes null.
        /// </summary>
        public Item FinItemValidInstance(string itemId, string templateId, Item item)
        {
            if (itemId != null)
            {
                item = _itemWarehouse.Find(itemId);
            }
            if (item == null)
            {
                item = CreateNewItem(templateId);
                _gameDynamicModel.SetItem(item.Id, item.Data);
                _itemWarehouse.Register(item.Id, item);
            }

            return item;
        }

        private bool ValidateCraftItem(string TemplateId, Dictionary<string, int> usedMaterials, Inventory resourcesInventory, int newResourceAmount, int slotPostion)
        {
            var item = resourcesInventory.GetitemByTemplate(TemplateId);
            if (item == null)
            {
                UnityEngine.Debug.Log($"#ItemSystem#  null item {TemplateId}");
                return false;
            }
            if (newResourceAmount != userController.GetResourceAmount(item.GetCraftingCurrency()))
            {
                UnityEngine.Debug.Log($"#ItemSystem#  resource amount not match -->{item.GetCraftingCurrency()}");
                return false;
            }

            var craftMaterials = item.Template.CraftingMaterials;
            for (int i = 0; i < craftMaterials.Length; i++)
            {
                var matItem = resourcesInventory.GetitemByTemplate(craftMaterials[i]);

                if (matItem == null || matItem.Quantity != usedMaterials[matItem.Id])
                {
                    UnityEngine.Debug.Log($"#ItemSystem#  item quantity not match -> {craftMaterials[i]}");
                    return false;
                }
            }

            //Inventory items quantities are OK.

            return true;
        }

        /// <summary>
        /// Equal inventory ids go to Swap, which sends one single-inventory call; different ids go
        /// to Move.
        /// </summary>
        public int MoveOrSwap(string sourceInventoryId, int sourceSlotId, string targetInventoryId, int targetSlotId)
        {
            if (sourceInventoryId == targetInventoryId)
            {
                return Swap(sourceInventoryId, sourceSlotId, targetSlotId);
            }
            else
            {
                return Move(sourceInventoryId, sourceSlotId, targetInventoryId, targetSlotId);
            }
        }

        /// <summary>
        /// The source item is taken out of its slot. Any item already in the target slot is put
        /// into the source slot, and the source item goes into the target slot, so an occupied
        /// target becomes an exchange. Both inventories' slot data is then updated and the server
        /// is called.
        /// </summary>
        public int Move(string sourceInventoryId, int sourceSlotId, string targetInventoryId, int targetSlotId)
        {
            var sourceInventory = _inventoryWarehouse.Find(sourceInventoryId);
            if (sourceInventory == null)
            {
                return ErrorCodes.InventoryInvalidInstanceId;
            }

            var targetInventory = _inventoryWarehouse.Find(targetInventoryId);
            if (targetInventory == null)
            {
                return ErrorCodes.InventoryInvalidInstanceId;
            }

            var sourceItem = sourceInventory.GetItemBySlotPosition(sourceSlotId);
            if (sourceItem == null)
            {
                return ErrorCodes.InventoryInvalidSlot;
            }

            if (sourceItem.Quantity <= 0)
            {
                return ErrorCodes.ItemsNoQuantity;
            }

            //Identify slot to remove
            var slotSource = sourceInventory.Data.GetSlotByPosition(sourceSlotId);
            // NullSlot is the marker for "no slot record"; removal happens only when the source
            // slot actually exists.
            if (slotSource != Slot.NullSlot)
            {
                sourceInventory.Remove(slotSource);
            }

            //Identify target
            var targetItem = targetInventory.GetItemBySlotPosition(targetSlotId);

            //Swap logic:
            if (targetItem != null)
            {
                sourceInventory.AddItemAtSlot(sourceSlotId, targetItem);
            }
            targetInventory.AddItemAtSlot(targetSlotId, sourceItem);

            //Update model
            var sourceItemId = sourceItem.Id;
            var targetItemId = (string)null;
            if (targetItem != null)
            {
                targetItemId = targetItem.Id;
            }

            // A null targetItemId clears the source slot entry, which is the case when the target
            // slot was empty.
            sourceInventory.SetOrRemoveSlot(sourceSlotId, targetItemId);
            targetInventory.SetOrRemoveSlot(targetSlotId, sourceItemId);

            //Send the call to the server
            var time = _serverTime.GetServerTimestamp();

            CallMove callMove = _zenject.Resolve<CallMove>();
            callMove.Time = time;
            callMove.SourceInventoryId = sourceInventoryId;
            callMove.SoruceSlotID = sourceSlotId.ToString();
            callMove.TargetInventoryId = targetInventoryId;
            callMove.TargetSlotID = targetSlotId.ToString();
            // On success the local model must still show the result of this move; any mismatch
            // raises a SyncErrorEvent carrying the call's errorCode.
            callMove.Call((CallBase callObject) =>
            {
                //Validate the call
                bool result = ValidateMove(sourceInventoryId, sourceSlotId, targetInventoryId, targetSlotId, sourceItemId, targetItemId);
                if (!result)
                {
                    SendSyncErrorEvent(callObject.errorCode);
                    return;
                }
            }, (CallBase callObject) =>
            {
                SendSyncErrorEvent(callObject.errorCode);
            });
            return ErrorCodes.ItemsNone;
        }

        /// <summary>
        /// Reads both inventories from the dynamic model, not the warehouse, and fails if either is
        /// missing. Each slot must hold the id expected after the move, or be NullSlot when that id
        /// is null or empty. Example: moving item A into an empty target requires the source slot
        /// to be NullSlot and the target slot's itemId to be A.
        /// </summary>
        private bool ValidateMove(string sourceInventoryId, int sourceSlotId, string targetInventoryId, int targetSlotId, string sourceItemId, string targetItemId)
        {
            //Local client
            var resInventoryDto = _gameDynamicModel.GetInventory(sourceInventoryId);
            if (resInventoryDto == null)
                return false;
            var resInventoryDto2 = _gameDynamicModel.GetInventory(targetInventoryId);
            if (resInventoryDto2 == null)
                return false;

            var slotSource = resInventoryDto.GetSlotByPosition(sourceSlotId);
            if ((String.IsNullOrEmpty(targetItemId) && slotSource != Slot.NullSlot)
                || (!String.IsNullOrEmpty(targetItemId) && (slotSource == Slot.NullSlot || slotSource.itemId != targetItemId)))
                return false;

            var slotDestination = resInventoryDto2.GetSlotByPosition(targetSlotId);
            if ((String.IsNullOrEmpty(sourceItemId) && slotDestination != Slot.NullSlot)
                || (String.IsNullOrEmpty(sourceItemId) == false && (slotDestination == Slot.NullSlot || slotDestination.itemId != sourceItemId)))
                return false;

            return true;
        }

        /// <summary>
        /// Same exchange as Move but inside one inventory: an item in the target slot goes into the
        /// source slot, and the source item takes the target slot. The slot data is written through
        /// inventory.Data.
        /// </summary>
        public int Swap(string inventoryId, int sourceSlotId, int targetSlotId)
        {
            var inventory = _inventoryWarehouse.Find(inventoryId);
            if (inventory == null)
            {
                return ErrorCodes.InventoryInvalidInstanceId;
            }

            var sourceItem = inventory.GetItemBySlotPosition(sourceSlotId);
            if (sourceItem == null)
            {
                return ErrorCodes.InventoryInvalidSlot;
            }

            if (sourceItem.Quantity <= 0)
            {
                return ErrorCodes.ItemsNoQuantity;
            }

            var targetItem = inventory.GetItemBySlotPosition(targetSlotId);

            if (targetItem != null)
            {
                inventory.AddItemAtSlot(sourceSlotId, targetItem);
            }
            inventory.AddItemAtSlot(targetSlotId, sourceItem);
            var sourceItemId = sourceItem.Id;
            var targetItemId = (string)null;
            if (targetItem != null)
            {
                targetItemId = targetItem.Id;
            }

            inventory.Data.SetOrRemoveSlot(sourceSlotId, targetItemId);
            inventory.Data.SetOrRemoveSlot(targetSlotId, sourceItemId);

            //Send the call to the server
            var time = _serverTime.GetServerTimestamp();

            // The swap call has no target inventory field; the single inventory id covers both
            // slots.
            CallSwap callSwap = _zenject.Resolve<CallSwap>();
            callSwap.Time = time;
            callSwap.SourceInventoryId = inventoryId;
            callSwap.SoruceSlotID = sourceSlotId.ToString();
            callSwap.TargetSlotID = targetSlotId.ToString();
            callSwap.Call((CallBase callObject) =>
            {
                //Validate the call
                bool result = ValidateSwap(inventoryId, sourceSlotId, targetSlotId, sourceItemId, targetItemId);

                if (!result)
                {
                    SendSyncErrorEvent(callObject.errorCode);
                    return;
                }
            }, (CallBase callObject) =>
            {
                SendSyncErrorEvent(callObject.errorCode);
            });
            return ErrorCodes.ItemsNone;
        }

        /// <summary>
        /// Applies ValidateMove's slot rules to a single inventory read from the dynamic model.
        /// </summary>
        private bool ValidateSwap(string inventoryId, int sourceSlotId, int targetSlotId, string sourceItemId, string targetItemId)
        {
            var resInventoryDto = _gameDynamicModel.GetInventory(inventoryId);
            if (resInventoryDto == null)
                return false;

            var slotSource = resInventoryDto.GetSlotByPosition(sourceSlotId);
            if ((String.IsNullOrEmpty(targetItemId) && slotSource != Slot.NullSlot)
                || (!String.IsNullOrEmpty(targetItemId) && (slotSource == Slot.NullSlot || slotSource.itemId != targetItemId)))
                return false;

            var slotDestination = resInventoryDto.GetSlotByPosition(targetSlotId);
            if ((String.IsNullOrEmpty(sourceItemId) && slotDestination != Slot.NullSlot)
                || (String.IsNullOrEmpty(sourceItemId) == false && (slotDestination == Slot.NullSlot || slotDestination.itemId != sourceItemId)))
                return false;

            return true;
        }

        /// <summary>
        /// Takes quantity from the item in a slot. Example: holding 5 and removing 2 leaves 3,
        /// which becomes the expected quantity. Removing all 5 removes the slot and the expected
        /// quantity stays 0.
        /// </summary>
        public int Remove(string inventoryId, int slotId, int quantity)
        {
            var inventory = _inventoryWarehouse.Find(inventoryId);
            if (inventory == null)
            {
                return ErrorCodes.InventoryInvalidInstanceId;
            }

            var item = inventory.GetItemBySlotPosition(slotId);
            if (item == null)
            {
                return ErrorCodes.InventoryInvalidSlot;
            }

            if (item.Quantity < quantity)
            {
                return ErrorCodes.ItemsNoQuantity;
            }

            var newQuantity = 0;
            var itemId = item.Id;
            if (item.Quantity == quantity)
            {
                inventory.RemoveSlot(slotId);
            }
            else
            {
                item.Quantity -= quantity;
                newQuantity = item.Quantity;
            }

            //Send the call to the server
            var time = _serverTime.GetServerTimestamp();

            // The server call identifies the item by id and quantity, not by slot.
            CallRemove clallRemove = _zenject.Resolve<CallRemove>();
            clallRemove.Time = time;
            clallRemove.SourceInventoryId = inventoryId;
            clallRemove.ItemId = itemId;
            clallRemove.Quantity = quantity;
            clallRemove.Call((CallBase callObject) =>
            {
                //Validate the call
                bool result = ValidateRemove(inventoryId, slotId, itemId, newQuantity);

                if (!result)
                {
                    SendSyncErrorEvent(callObject.errorCode);
                    return;
                }
            }, (CallBase callObject) =>
            {
                SendSyncErrorEvent(callObject.errorCode);
            });
            return ErrorCodes.ItemsNone;
        }

        /// <summary>
        /// With 0 left the slot must be gone. With more left, the slot must still hold the same
        /// item id, and the item's quantity in the dynamic model must equal quantityLeft.
        /// </summary>
        private bool ValidateRemove(string inventoryId, int slotId, string itemId, int quantityLeft)
        {
            var resInventoryDto = _gameDynamicModel.GetInventory(inventoryId);
            if (resInventoryDto == null)
                return false;

            var slot = resInventoryDto.GetSlotByPosition(slotId);
            if ((quantityLeft == 0 && slot != Slot.NullSlot)
                || (quantityLeft > 0 && (slot == Slot.NullSlot || slot.itemId != itemId)))
                return false;

            if (quantityLeft > 0)
            {
                var item = _gameDynamicModel.GetItem(itemId);
                if (item == null || item.quantity != quantityLeft)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Levels up an item already in the warehouse, paying the template's crafting materials
        /// once each with no quantity multiplier and no currency cost. The materials are deducted
        /// and the level raised locally before the server call is sent.
        /// </summary>
        public int ImproveItem(string itemId, Inventory resourcesInventory, Action<bool> callback = null)
        {
            var item = _itemWarehouse.Find(itemId);
            if (item == null)
            {
                return ErrorCodes.ItemsInvalidInstanceId;
            }

            string[] craftMaterials = item.Template.CraftingMaterials;
            int[] craftAmount = item.Template.CraftingAmount;

            // Same "none" marker as crafting; such items cannot be improved.
            if (craftMaterials[0].ToLower().Contains("none"))
            {
                return ErrorCodes.ItemsInvalidOperation;
            }

            // Every material is checked before any is subtracted, so an error return changes
            // nothing.
            for (int i = 0; i < craftMaterials.Length; i++)
            {
                var item2 = resourcesInventory.GetitemByTemplate(craftMaterials[i]);
                if (item2 == null)
                {
                    return ErrorCodes.ItemsSourceItemNotFound;
                }

                if (item2.Quantity < craftAmount[i])
                {
                    return ErrorCodes.ItemsCraftingInsufficientItems;
                }
            }

            Dictionary<string, int> sourceItemQuantities = new Dictionary<string, int>();
            for (int i = 0; i < craftMaterials.Length; i++)
            {
                var sourceItem = resourcesInventory.GetitemByTemplate(craftMaterials[i]);
                var amountNeeded = craftAmount[i];
                sourceItem.Quantity -= amountNeeded;
                sourceItemQuantities.Add(sourceItem.Id, sourceItem.Quantity);
            }

            item.LevelUp();
            int newLevel = item.Level;
            // create call
            int time = _serverTime.GetServerTimestamp();

            CallImproveItem callImproveItem = _zenject.Resolve<CallImproveItem>();
            callImproveItem.Time = time;
            callImproveItem.DynamicItemId = itemId;
            // On failure the callback gets false before the sync error is raised, the reverse of
            // the order used in crafting.
            callImproveItem.Call((CallBase callObject) =>
            {
                if (callback != null)
                    callback(true);
            }, (CallBase callObject) =>
            {
                if (callback != null)
                    callback(false);
                SendSyncErrorEvent(callObject.errorCode);
            });
            return ErrorCodes.ItemsNone;
        }

        private bool ValidateImproveItem(string itemId, int newLevel, Dictionary<string, int> usedMaterials, Inventory resourcesInventory)
        {
            Item item = _itemWarehouse.Find(itemId);
            if (item.Level != newLevel)
                return false;
            string[] craftMaterials = item.Template.CraftingMaterials;
            for (int i = 0; i < craftMaterials.Length; i++)
            {
                var matItem = resourcesInventory.GetitemByTemplate(craftMaterials[i]);

                if (matItem == null || matItem.Quantity != usedMaterials[matItem.Id])
                    return false;
            }

            //Inventory items quantities are OK.

            return true;
        }

        /// <summary>
        /// Public so any caller can report a server or validation mismatch as a SyncErrorEvent with
        /// the given code.
        /// </summary>
        public void SendSyncErrorEvent(int errorCode)
        {
            ((Zaltanix.Messaging.IMessageBus)_messageBus).Notify(new SyncErrorEvent(errorCode));
        }
    }
}
