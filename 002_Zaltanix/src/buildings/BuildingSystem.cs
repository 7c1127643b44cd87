/*
 * Keeps the player's buildings in step between a local BuildingsController simulation and the game
 * server. Most public operations follow the same order: Update copies server time and the user's
 * resource amounts into the controller, the controller runs the operation and fills lastOperation,
 * a failed run returns its error code at once, and a successful one spends or grants resources
 * through UserController. Each operation then resolves a server call from the Zenject container,
 * stamped with the controller's time. That call's success callback re-checks the dynamic model and
 * sends analytics, while its failure callback reports an ErrorEvent. The method returns the local
 * error code without waiting for the server.
 */
using System.Collections.Generic;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Kernel;
using zaltanix.core.model.character;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.buildings.records;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.buildingservice;
using zaltanix.coreserver.controllers;
using haxe.root;
using UnityEngine;
using Zenject;

namespace zaltanix.buildings
{

/// <summary>
/// Works on the injected controllers and warehouses, so Init must run before the other operations
/// to load templates, building data and resource names into the controller.
/// </summary>
public class BuildingSystem
{
    [Inject]
    protected BuildingsController _buildingsController;
    [Inject]
    protected IWarehouse<Building> _buildingWarehouse;
    [Inject]
    protected IWarehouse<Character> _charactersWarehouse;
    [Inject]
    protected IGameStaticModel _gameStaticModel;
    [Inject(Id="localplayer")]
    protected IGameDynamicModel _gameDynamicModel;
    [Inject]
    protected DiContainer _zenject;
    [Inject]
    protected IMessageBusGlobalSubscriber _messageBus;
    [Inject]
    protected IAnalyticsProvider _analyticsProvider;
    [Inject]
    protected UserController _userController;
    [Inject]
    protected ServerTimeController _serverTime;
    [Inject]
    protected GameSettings _gameSettings;
    /// <summary>
    /// Building objects for every building the player owns; Init rebuilds it from the warehouse and
    /// AddBuilding appends each newly created building.
    /// </summary>
    public List<Building> buildings = new List<Building>();

    /// <summary>
    /// Cache for the user property; empty until the first read.
    /// </summary>
    private Character _user;

    /// <summary>
    /// Looks up the main character in the character warehouse on first use and keeps it; if the
    /// lookup returns null, it is tried again on the next read.
    /// </summary>
    protected Character user {
        get {
            if (this._user == null) {
                this._user = this._charactersWarehouse.Find(this._gameDynamicModel.GetMainCharacter().id);
            }

            return this._user;
        }
    }

    /// <summary>
    /// Resets the controller and reloads it from the static and dynamic game models; calling it
    /// again rebuilds both the controller state and the buildings list from scratch.
    /// </summary>
    public void Init() {
        this._buildingsController.Clear();
        // Registers every static building definition in the controller's template map, keyed by
        // its static id.
        foreach(string staticId in this._gameStaticModel.Buildings) {
            BuildingStaticModel staticData = this._gameStaticModel.GetBuilding(staticId);
            this._buildingsController.buildings_templates.set(staticId, staticData);
        }

        // The controller takes a haxe Array, so the dynamic records are wrapped before SetData.
        BuildingDynamicModel[] buildingsData = this._gameDynamicModel.GetBuildingsArray();
        Array records = new Array(buildingsData);
        this._buildingsController.SetData(records);
        // The list is cleared first so a repeated Init does not leave duplicate entries; each
        // entry is the warehouse object with the same id as a dynamic record.
        this.buildings.Clear();
        foreach(BuildingDynamicModel buildingData in buildingsData) {
            Building building = this._buildingWarehouse.Find(buildingData.id);
            this.buildings.Add(building);
        }

        // Gives the controller's resource store the full set of resource names, which
        // UpdateResources later fills with amounts.
        Array resourceNames = new Array(this._gameStaticModel.GetResourcesArray());
        this._buildingsController.resources.InitWithArray(resourceNames);
    }

    /// <summary>
    /// Returns the larger of the capacity the controller computes from the buildings and the
    /// resource's static minimum, so storage never drops below that floor.
    /// </summary>
    public int GetMaxCapacity(string resourceName) {
        int maxCapacity = this._buildingsController.CalculateMaxCapacity(resourceName);
        // Example: buildings give 50 and min_warehouse_capacity is 200, so 200 is returned; with
        // 300 from buildings, 300 is returned.
        return Mathf.Max(maxCapacity, this._gameStaticModel.GetResource(resourceName).min_warehouse_capacity);
    }

    /// <summary>
    /// Starts construction of a new building with the given id from a template and returns the
    /// controller's error code. When spendResources is false the controller is told not to charge
    /// for it and no costs are taken from the user.
    /// </summary>
    public int Create(string id, string templateId, bool spendResources = true) {
        // Refreshes time and resources so the controller checks affordability and timing against
        // current values.
        this.Update();

        // The flag is boxed to object because the controller's signature takes it that way;
        // lastOperation is only meaningful right after this call.
        bool success = this._buildingsController.Create(id, templateId, (object) spendResources);
        BuildingOperationRecord lastOperation = this._buildingsController.lastOperation;

        // On local failure nothing is spent, added or sent to the server.
        if(!success) {
            return lastOperation.errorCode;
        }

        // Costs are applied locally straight away, before the server has answered.
        if(spendResources) {
            this.ApplyResourceCosts(lastOperation);
        }

        // Creates the Building object and stores the new dynamic data in the game model and
        // warehouse.
        this.AddBuilding(id);

        // The main building uses a dedicated call that carries only the time; every other building
        // sends its template id and id.
        if(id == this._buildingsController.main_building_id) {
            CallCreateMainBuilding call = this._zenject.Resolve<CallCreateMainBuilding>();
            call.Time = this._buildingsController.time;
            call.Call(
                (callObject) => {success = ValidateCreate(id, templateId);
                if (!success)
                {
                    SendSyncErrorEvent();
                    return;
                }
                TrackBuildEvents("Build", lastOperation, id);
                }, 
                (callObject) =>
                {
                    // Reports the server's error code together with the template id; the local
                    // changes made above stay in place.
                    _analyticsProvider.SendEvent(new ErrorEvent(
                        "BUILDING_CREATE_FAILED", 
                        ErrorEvent.ESeverity.Error, 
                        "Failed to create building of type " + templateId + " with error code " + callObject.errorCode
                    ));
                    SendSyncErrorEvent();
                }
            );
        } else {
            // Ordinary buildings are created through CallCreate, which names both the new id and
            // the template.
            CallCreate call = this._zenject.Resolve<CallCreate>();
            call.StaticId = templateId;
            call.Id = id;
            call.Time = this._buildingsController.time;
            call.Call(
                (callObject) => {success = ValidateCreate(id, templateId);
                if (!success)
                {
                    SendSyncErrorEvent();
                    return;
                }
                TrackBuildEvents("Build", lastOperation, id);
                }, 
                (callObject) =>
                {
                    _analyticsProvider.SendEvent(new ErrorEvent(
                        "BUILDING_CREATE_FAILED", 
                        ErrorEvent.ESeverity.Error, 
                        "Failed to create building of type " + templateId + " with error code " + callObject.errorCode
                    ));
                    SendSyncErrorEvent();
                }
            );
        }

        // Reached after a successful local run, so this is the controller's code for a successful
        // operation.
        return lastOperation.errorCode;
    }

    /// <summary>
    /// Success check for Create; it only applies the checks shared with CreateInstantly.
    /// </summary>
    protected bool ValidateCreate(string id, string templateId) {
        BuildingDynamicModel building = this._gameDynamicModel.GetBuilding(id);
        if(!this.CommonValidateCallCreate(building, templateId)) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True only for a building that exists, is still at level 0 and has the requested template.
    /// </summary>
    protected bool CommonValidateCallCreate(BuildingDynamicModel building, string templateId) {
        if(building == null || building.level != 0 || building.templateId != templateId) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same flow as Create, but the controller places the building immediately; XP from the
    /// operation is added to the user without waiting for the server reply.
    /// </summary>
    public int CreateInstantly(string id, string templateId, bool spendResources = true) {
        this.Update();

        bool success = this._buildingsController.CreateInstantly(id, templateId, (object) spendResources);
        BuildingOperationRecord lastOperation = this._buildingsController.lastOperation;

        if(!success) {
            return lastOperation.errorCode;
        }

        if(spendResources) {
            this.ApplyResourceCosts(lastOperation);
        }

        this.AddBuilding(id);

        // Always uses CallCreateInstantly, with no separate path for the main building.
        CallCreateInstantly call = this._zenject.Resolve<CallCreateInstantly>();
        call.StaticId = templateId;
        call.Id = id;
        call.Time = this._buildingsController.time;
        call.Call(
            (callObject) => {success = ValidateCreateInstantly(id, templateId);
            if (!success) {
                SendSyncErrorEvent();
                return;
            }
            TrackBuildEvents("Build", lastOperation, id);
            }, 
            (callObject) =>
            {
                _analyticsProvider.SendEvent(new ErrorEvent(
                        "BUILDING_CREATE_INSTANTLY_FAILED", 
                        ErrorEvent.ESeverity.Error,
                        "Failed to create building of type " + templateId + " using premium with error code " + callObject.errorCode
                    ));
                SendSyncErrorEvent();
            }
        );

        // The XP is added locally, so it is kept even if the server later reports failure.
        this.user.ExperiencePoints += lastOperation.xp;
        return lastOperation.errorCode;
    }

    /// <summary>
    /// Adds to the common create checks that the building is no longer under construction, which an
    /// instant create requires.
    /// </summary>
    protected bool ValidateCreateInstantly(string id, string templateId) {
        BuildingDynamicModel building = this._gameDynamicModel.GetBuilding(id);
        if(!this.CommonValidateCallCreate(building, templateId)) {
            return false;
        }

        // A nonzero bIsBuilding means construction is still running, which fails the check.
        if(building.bIsBuilding != 0) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Starts upgrading a building from level to level + 1 and returns the controller's error code.
    /// </summary>
    public int Build(string id, int level, bool spendResources = true) {
        // The controller and the success check work with the target level; example: level 2 gives
        // newLevel 3.
        int newLevel = level + 1;

        this.Update();

        // Passes the target level, not the current one, to the controller.
        bool success = this._buildingsController.Build(id, newLevel, (object) spendResources);
        BuildingOperationRecord lastOperation = this._buildingsController.lastOperation;

        if(!success) {
            return lastOperation.errorCode;
        }

        if(spendResources) {
            this.ApplyResourceCosts(lastOperation);
        }

        // CallLevelUp carries only the id and time; the server derives the target level itself.
        CallLevelUp call = this._zenject.Resolve<CallLevelUp>();
        call.Id = id;
        call.Time = this._buildingsController.time;
        call.Call(
            (callObject) => {success = ValidateBuild(id, newLevel);
            if (!success) {
                SendSyncErrorEvent();
                return;
            }
            TrackBuildEvents("Build", lastOperation, id);
            }, 
            (callObject) =>
            {
                // The failure report reads the template from the controller's data and quotes the
                // level passed in, not the target level.
                BuildingDynamicModel building = _buildingsController.GetData(id);
                _analyticsProvider.SendEvent(new ErrorEvent(
                        "BUILDING_CREATE_FAILED",
                        ErrorEvent.ESeverity.Error,
                        "Failed to upgrade building " + id + "(" + building.templateId + ") to " +
                        "level " + level + " with error code " + callObject.errorCode
                    ));
                SendSyncErrorEvent();
            }
        );

        return lastOperation.errorCode;
    }

    /// <summary>
    /// After a normal upgrade the building must be at the target level and still under construction
    /// (bIsBuilding nonzero).
    /// </summary>
    protected bool ValidateBuild(string id, int newLevel) {
        BuildingDynamicModel building = this._gameDynamicModel.GetBuilding(id);
        if(building == null || building.level != newLevel || building.bIsBuilding == 0) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Upgrades to level + 1 immediately; XP from the operation is added locally like
    /// CreateInstantly.
    /// </summary>
    public int BuildInstantly(string id, int level, bool spendResources = true) {
        int newLevel = level + 1;

        this.Update();

        bool success = this._buildingsController.BuildInstantly(id, newLevel, (object) spendResources);
        BuildingOperationRecord lastOperation = this._buildingsController.lastOperation;

        if(!success) {
            return lastOperation.errorCode;
        }

        if(spendResources) {
            this.ApplyResourceCosts(lastOperation);
        }

        // CallLevelUpInstantly carries only the id and time.
        CallLevelUpInstantly call = this._zenject.Resolve<CallLevelUpInstantly>();
        call.Id = id;
        call.Time = this._buildingsController.time;
        call.Call(
            (callObject) => {success = ValidateBuildInstantly(id, newLevel);
            if (!success) {
                SendSyncErrorEvent();
                return;
            }
            TrackBuildEvents("Build", lastOperation, id);
            }, 
            (callObject) =>
            {
                BuildingDynamicModel building = _buildingsController.GetData(id);
                _analyticsProvider.SendEvent(new ErrorEvent(
                        "BUILDING_BUILD_INSTANTLY_FAILED",
                        ErrorEvent.ESeverity.Error,
                        "Failed to upgrade building " + id + "(" + building.templateId + ") to " +
                        "level " + level + " using premium with error code " + callObject.errorCode
                    ));
                SendSyncErrorEvent();
            }
        );

        // XP is granted before the server answers.
        this.user.ExperiencePoints += lastOperation.xp;
        return lastOperation.errorCode;
    }

    /// <summary>
    /// Unlike ValidateBuild, an instant upgrade must leave the building at the target level and no
    /// longer under construction.
    /// </summary>
    protected bool ValidateBuildInstantly(string id, int newLevel) {
        BuildingDynamicModel building = this._gameDynamicModel.GetBuilding(id);
        if(building == null || building.level != newLevel || building.bIsBuilding != 0) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Cancels a running construction and refunds its resources; the id must name an existing
    /// building, since its level is read before any check.
    /// </summary>
    public int CancelBuild(string id) {
        BuildingDynamicModel building = this._gameDynamicModel.GetBuilding(id);
        // The level expected after cancelling; example: an upgrade to 3 gives 2, and a new
        // building at level 0 gives -1, meaning the building should disappear.
        int oldLevel = building.level - 1;

        this.Update();

        bool success = this._buildingsController.CancelBuild(id);
        BuildingOperationRecord lastOperation = this._buildingsController.lastOperation;

        if(!success) {
            return lastOperation.errorCode;
        }

        // The refund goes through ApplyResourceRewards, so it is cut to the storage capacity.
        this.ApplyResourceRewards(lastOperation);

        CallCancelLevelUp call = this._zenject.Resolve<CallCancelLevelUp>();
        call.Id = id;
        call.Time = this._buildingsController.time;
        call.Call(
            (callObject) => {success = ValidateCancelBuild(id, oldLevel);
            if (!success) {
                SendSyncErrorEvent();
                return;
            }
            TrackBuildingEvents(ResourceEvent.EType.Addition, "Cancel", building.templateId, lastOperation);
            }, 
            (callObject) =>
            {
                _analyticsProvider.SendEvent(new ErrorEvent(
                        "BUILDING_CANCEL_FAILED",
                        ErrorEvent.ESeverity.Error,
                        "Failed to cancel construction of building " + id + "(" + building.templateId + ") with error code " +
                        "" + callObject.errorCode
                    ));
                SendSyncErrorEvent();
            }
        );

        return lastOperation.errorCode;
    }

    /// <summary>
    /// For oldLevel -1 the building must be gone; for oldLevel 0 or more it must exist at that
    /// level with construction stopped.
    /// </summary>
    protected bool ValidateCancelBuild(string id, int oldLevel) {
        BuildingDynamicModel building = this._gameDynamicModel.GetBuilding(id);

        // Example: oldLevel 2 passes only when the building exists at level 2 with bIsBuilding 0;
        // oldLevel -1 passes only when the lookup returns null.
        if(building == null && oldLevel >= 0 ||
            building != null && oldLevel < 0 ||
            building != null && (building.level != oldLevel ||
            building.bIsBuilding != 0)) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Completes construction through the controller; the building must exist, since its level is
    /// read first, and that level is kept for the success check.
    /// </summary>
    public int FinishBuild(string id, bool spendResources = true) {
        BuildingDynamicModel building = this._gameDynamicModel.GetBuilding(id);
        // Read before Update, so the check later compares against the level the building had when
        // this call began.
        int level = building.level;

        this.Update();

        bool success = this._buildingsController.FinishBuild(id);
        BuildingOperationRecord lastOperation = this._buildingsController.lastOperation;

        if(!success) {
            return lastOperation.errorCode;
        }

        if(spendResources) {
            this.ApplyResourceCosts(lastOperation);
        }

        // The success callback only validates; no build analytics are sent for this operation.
        CallFinishLevelUp call = this._zenject.Resolve<CallFinishLevelUp>();
        call.Id = id;
        call.Time = this._buildingsController.time;
        call.Call(
            (callObject) => {success = ValidateFinishBuild(id, level);
            if (!success) {
                SendSyncErrorEvent();
                return;
            }  }, 
            (callObject) =>
            {
                _analyticsProvider.SendEvent(new ErrorEvent(
                        "BUILDING_FINISH_FAILED",
                        ErrorEvent.ESeverity.Error,
                        "Failed to finish construction of building " + id + "(" + building.templateId + ") with error code " +
                        callObject.errorCode
                    ));
                SendSyncErrorEvent();
            }
        );

        // XP from finishing is added locally before the server answers.
        this.user.ExperiencePoints += lastOperation.xp;
        return lastOperation.errorCode;
    }

    /// <summary>
    /// After finishing, the building must keep its level and have construction cleared.
    /// </summary>
    protected bool ValidateFinishBuild(string id, int level) {
        BuildingDynamicModel building = this._gameDynamicModel.GetBuilding(id);
        if(building == null || building.level != level || building.bIsBuilding != 0) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Completes construction at once, paid for through the operation's costs when spendResources
    /// is true, and sends build analytics on server success.
    /// </summary>
    public int FinishBuildInstantly(string id, bool spendResources = true) {
        BuildingDynamicModel building = this._gameDynamicModel.GetBuilding(id);
        int level = building.level;

        this.Update();

        bool success = this._buildingsController.FinishBuildInstantly(id, (object) spendResources);
        BuildingOperationRecord lastOperation = this._buildingsController.lastOperation;

        if(!success) {
            return lastOperation.errorCode;
        }

        if(spendResources) {
            this.ApplyResourceCosts(lastOperation);
        }

        CallFinishLevelUpInstantly call = this._zenject.Resolve<CallFinishLevelUpInstantly>();
        call.Id = id;
        call.Time = this._buildingsController.time;
        call.Call(
            (callObject) => {success = ValidateFinishBuildInstantly(id, level);
            if (!success) {
                SendSyncErrorEvent();
                return;
            }
            TrackBuildEvents("Build", lastOperation, id);
            }, 
            (callObject) =>
            {
                _analyticsProvider.SendEvent(new ErrorEvent(
                        "BUILDING_FINISH_INSTANTLY_FAILED",
                        ErrorEvent.ESeverity.Error,
                        "Failed to finish building " + id + "(" + building.templateId + ") using premium with error code " +
                        "" + callObject.errorCode
                    ));
                SendSyncErrorEvent();
            }
        );

        this.user.ExperiencePoints += lastOperation.xp;
        return lastOperation.errorCode;
    }

    /// <summary>
    /// Uses the same rule as ValidateFinishBuild.
    /// </summary>
    protected bool ValidateFinishBuildInstantly(string id, int level) {
        return this.ValidateFinishBuild(id, level);
    }

    /// <summary>
    /// Asks the server to produce for the building, then runs the local collect; the building must
    /// exist, as its template is read in the failure report.
    /// </summary>
    public int ProduceAndCollectResources(string id) {
        this.Update();

        BuildingDynamicModel dynamicModel = this._gameDynamicModel.GetBuilding(id);
        
        // The success callback does nothing; only a failure is reported.
        CallProduce callProduce = this._zenject.Resolve<CallProduce>();
        callProduce.Id = id;

        callProduce.Time = this._buildingsController.time;

        BuildingOperationRecord lastOperation = this._buildingsController.lastOperation;

        callProduce.Call(
            (callObject) => { }, 
            (callObject) =>
            {
                _analyticsProvider.SendEvent(new ErrorEvent(
                        "BUILDING_PRODUCE_FAILED",
                        ErrorEvent.ESeverity.Error,
                        "Failed to produce resources from building " + id + "(" + dynamicModel.templateId + ") with " +
                        "error code " + callObject.errorCode
                    ));
                SendSyncErrorEvent();
            }
        );

        // Returns whatever CollectResources returns; that method runs Update again before
        // collecting.
        return this.CollectResources(id);
    }

    /// <summary>
    /// Runs local production for the building, collects it, tells the server and returns the
    /// controller's collect result; the building and its template must exist.
    /// </summary>
    public virtual int CollectResources(string id) {
        this.Update();

        BuildingDynamicModel dynamicModel = this._gameDynamicModel.GetBuilding(id);
        BuildingStaticModel staticModel = this._gameStaticModel.GetBuilding(dynamicModel.templateId);
        
        // Chooses between the controller's two production methods from the template's
        // produce_when_full flag.
        if(staticModel.produce_when_full) {
            this._buildingsController.ProduceResources(id);
        } else {
            this._buildingsController.ProduceCombinedResources(id);
        }
        
        // The return value comes straight from the controller and is passed on to the caller.
        int comp = this._buildingsController.CollectResources(id);
        BuildingOperationRecord lastOperation = this._buildingsController.lastOperation;

        CallCollect call = this._zenject.Resolve<CallCollect>();
        call.Id = id;

        call.Time = this._buildingsController.time;
        call.Call(
            (callObject) =>
            { 
                // No model check here; a server success simply records the collected amounts as
                // additions.
                TrackBuildingEvents(ResourceEvent.EType.Addition, "Collect", staticModel.id, lastOperation);
            }, 
            (callObject) =>
            {
                _analyticsProvider.SendEvent(new ErrorEvent(
                        "BUILDING_COLLECT_FAILED",
                        ErrorEvent.ESeverity.Error,
                        "Failed to collect resources from building " + id + "(" + dynamicModel.templateId + ") with " +
                        "error code " + callObject.errorCode
                    ));
                SendSyncErrorEvent();
            }
        );

        return comp;
    }

    /// <summary>
    /// Delegates without calling Update, so the answer uses the time the controller last received.
    /// </summary>
    public bool CheckBuildCompletion(string id) {
        bool completed = this._buildingsController.CheckBuildCompletion(id);
        return completed;
    }

    /// <summary>
    /// Only the clock is refreshed before asking the controller; resource amounts in it are left as
    /// they were.
    /// </summary>
    public int CalculateBuildRemainingTime(string id, int level) {
        this.UpdateTime();
        return this._buildingsController.CalculateBuildRemainingTime(id, level);
    }

    public int CalculateRemainingBoostTime(string id) {
        this.UpdateTime();
        return this._buildingsController.CalculateRemainingBoostTime(id);
    }

    /// <summary>
    /// Boosts a building's production and always charges the operation's costs; returns the
    /// controller's error code.
    /// </summary>
    public int BoostProduction(string id) {
        this.Update();

        bool success = this._buildingsController.BoostProduction(id);
        BuildingOperationRecord lastOperation = this._buildingsController.lastOperation;
        if(!success) {
            return lastOperation.errorCode;
        }

        // No spendResources flag exists here, so costs are always taken on success.
        this.ApplyResourceCosts(lastOperation);

        CallBoost call = this._zenject.Resolve<CallBoost>();
        call.Id = id;

        BuildingDynamicModel dynamicModel = this._gameDynamicModel.GetBuilding(id);
        BuildingStaticModel staticModel = this._gameStaticModel.GetBuilding(dynamicModel.templateId);

        call.Time = this._buildingsController.time;
        call.Call(
            (callObject) => {success = ValidateBoostProduction(id);
            if (!success) {
                SendSyncErrorEvent();
                return;
            }
            // Boost spending is reported under an item id built from the building's static name
            // with a BOOST- prefix.
            string itemId = "BOOST-" + staticModel.name;
            TrackBuildingEvents(ResourceEvent.EType.Substraction, "Boost", itemId, lastOperation);
            }, 
            (callObject) =>
            {
                _analyticsProvider.SendEvent(new ErrorEvent(
                        "BUILDING_BOOST_FAILED",
                        ErrorEvent.ESeverity.Error,
                        "Failed to boost production of building " + id + "(" + dynamicModel.templateId + ") with " +
                        "error code " + callObject.errorCode
                    ));
                SendSyncErrorEvent();
            }
        );

        return lastOperation.errorCode;
    }

    /// <summary>
    /// Success requires the building to exist and be marked as boosted.
    /// </summary>
    protected bool ValidateBoostProduction(string id) {
        BuildingDynamicModel building = this._gameDynamicModel.GetBuilding(id);
        if(building == null || building.bIsBoosted == 0) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Refreshes time and resources, then lets the controller update the boost and return its
    /// result.
    /// </summary>
    public bool UpdateBoostState(string id) {
        this.Update();
        return this._buildingsController.UpdateBoostState(id);
    }

    /// <summary>
    /// The main building always gets the controller's fixed main id, which Create then recognises
    /// to pick the main-building call; any other template gets a random id.
    /// </summary>
    public string GetNewBuildingId(string templateId) {
        string id;
        if(templateId == this._buildingsController.main_building_id) {
            id = this._buildingsController.main_building_id;
        } else {
            id = RandomIdGenerator.GenerateNewId();
        }
        return id;
    }

    /// <summary>
    /// Syncs the controller with the server clock, then with the user's resource amounts.
    /// </summary>
    public void Update() {
        this.UpdateTime();
        this.UpdateResources();
    }

    public void UpdateTime() {
        int time = this._serverTime.GetServerTimestamp();
        this._buildingsController.UpdateTime(time);
    }

    /// <summary>
    /// Copies the user's current amount of every static resource into the controller so its cost
    /// checks see real balances.
    /// </summary>
    public void UpdateResources() {
        foreach(string resourceName in this._gameStaticModel.Resources) {
            int amount = this._userController.GetResourceAmount(resourceName);
            this._buildingsController.resources.Set(resourceName, amount);
        }
    }

    /// <summary>
    /// Builds the Building object for data the controller has just created; the controller must
    /// already hold data for the id, as its template is read at once.
    /// </summary>
    protected void AddBuilding(string id) {
        BuildingDynamicModel dynamicModel = (BuildingDynamicModel) this._buildingsController.buildings_data.get(id);
        BuildingStaticModel staticModel = this._gameStaticModel.GetBuilding(dynamicModel.templateId);

        Building building = this._zenject.Resolve<Building>();
        building.Init(staticModel, dynamicModel);

        // Stores the data in the game dynamic model, where the Validate methods later look for it.
        this._gameDynamicModel.SetBuilding(id, dynamicModel);
        this._buildingWarehouse.RegisterAndResolve(id, building);

        this.buildings.Add(building);
    }

    /// <summary>
    /// Subtracts each nonzero amount of the operation from the user; resources and amounts are
    /// parallel arrays. Example: amounts [50, 0] lower only the first resource, by 50.
    /// </summary>
    protected void ApplyResourceCosts(BuildingOperationRecord lastOperation) {
        for(int i = 0; i < lastOperation.resources.length; i++) {
            int amount = (int) lastOperation.amounts[i];
            if(amount != 0) {
                string resourceName = (string) lastOperation.resources[i];
                this._userController.AddResourceAmount(resourceName, -amount);
            }
        }
    }

    /// <summary>
    /// Adds each nonzero amount to the user but never beyond GetMaxCapacity for that resource.
    /// </summary>
    protected void ApplyResourceRewards(BuildingOperationRecord lastOperation) {
        for(int i = 0; i < lastOperation.resources.length; i++) {
            int amount = (int) lastOperation.amounts[i];
            if(amount != 0) {
                string resourceName = (string) lastOperation.resources[i];

                int capacity = this.GetMaxCapacity(resourceName);
                // Example: capacity 100, balance 90, refund 30 gives 120 > 100, so 10 is added; a
                // balance already above capacity gives 0.
                if(this._userController.GetResourceAmount(resourceName) + amount > capacity) {
                    amount = Mathf.Max(0, capacity - this._userController.GetResourceAmount(resourceName));
                }

                this._userController.AddResourceAmount(resourceName, amount);
            }
        }
    }

    /// <summary>
    /// Sends the operation's amounts as subtractions, using the building's static name as the item
    /// id.
    /// </summary>
    protected void TrackBuildEvents(string itemType, BuildingOperationRecord lastOperation, string buildingId) {
        BuildingDynamicModel dynamicModel = this._gameDynamicModel.GetBuilding(buildingId);
        BuildingStaticModel staticModel = this._gameStaticModel.GetBuilding(dynamicModel.templateId);
        string itemId = staticModel.name;

        this.TrackBuildingEvents(ResourceEvent.EType.Substraction, itemType, itemId, lastOperation);
    }

    /// <summary>
    /// Sends one ResourceEvent per nonzero amount in the operation, with the given type, item type
    /// and item id.
    /// </summary>
    protected void TrackBuildingEvents(ResourceEvent.EType eventType, string itemType, string itemId,
        BuildingOperationRecord lastOperation) {
        for(int i = 0; i < lastOperation.resources.length; i++) {
            int amount = (int) lastOperation.amounts[i];
            if(amount != 0) {
                string resourceName = (string) lastOperation.resources[i];
                this._analyticsProvider.SendEvent(new ResourceEvent(eventType, itemType, itemId, amount, resourceName));
            }
        }
    }

    /// <summary>
    /// Delegates to the controller's resource store to price the amount in premium currency.
    /// </summary>
    public int GetPremiumForResource(string resourceName, int amount) {
        return this._buildingsController.resources.CalculateConversionToPremium(resourceName, amount);
    }

    protected void SendSyncErrorEvent()
    {
    }

}

}
