/*
 * Runs the local player's clan operations (create, find, suggestions, info, join, leave, kick,
 * edit details) and answers the permission queries the UI uses to gate them. Each operation first
 * checks what it can locally against the user model and the clan warehouse; if a check fails, the
 * callback gets the error synchronously and the method returns false. Otherwise a server call is
 * built from its factory and the method returns true; the reply then arrives through the success
 * or failure lambda. On success, RefreshWarehouses registers newly delivered clans, then the clan
 * is looked up, the expiring cache is stamped and analytics are sent before the callback runs.
 * Initialize must run first because it creates the cache that every success path touches.
 */
using Zaltanix.Kernel;
using System.Collections;
using System.Collections.Generic;
using System;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using Zenject;
using zaltanix.corebase.user;
using zaltanix.core.model.character;
using zaltanix.coreserver.controllers;
using Zaltanix.Frameworks.Clans.Calls;
using Zaltanix.Frameworks.Clans.Model;
using Zaltanix.Frameworks.Clans.Events;
using Zaltanix.Kernel.Collections;
using Zaltanix.Core.Analytics;

namespace Zaltanix.Frameworks.Clans.Systems
{
    /// <summary>
    /// Implements IClanSystem for callers and IInitializable so the container can call Initialize
    /// once injection has filled the fields below.
    /// </summary>
    public class ClanSystem : IClanSystem, IInitializable
    {
        /// <summary>
        /// The local player's user data: clan id, user id, clan leave and expel timestamps, and
        /// resource amounts all come from here.
        /// </summary>
        [Inject(Id = "localplayer")]
        UserModel _userModel = null;

        /// <summary>
        /// Dynamic model that RefreshWarehouses casts to IClansContainer to discover clans
        /// delivered by server replies.
        /// </summary>
        [Inject(Id = "localplayer")]
        IGameDynamicModel _gameDynamicModel = null;

        [Inject]
        GameSettings _gameSettings = null;

        /// <summary>
        /// Server clock used for the cache's expiry and for the join cooldown arithmetic.
        /// </summary>
        [Inject]
        ServerTimeController _serverTime = null;

        [Inject]
        UserController _userController = null;

        [Inject]
        Zaltanix.Core.Game.Base.Warehouses.IWarehouse<Character> _charactersWarehouse = null;

        [Inject]
        IGameStaticModel _gameStaticModel = null;

        /// <summary>
        /// Server clock read only by GenerateClanId to stamp new clan ids.
        /// </summary>
        [Inject]
        ServerTimeController _timeController = null;

        /// <summary>
        /// Registry of client-side clan objects keyed by clan id; every membership and leadership
        /// check reads from it.
        /// </summary>
        [Inject]
        Zaltanix.Core.Game.Base.Warehouses.IWarehouse<IClan> _clansWarehouse = null;

        [Inject]
        ClanFactory _clanFactory = null;

        [Inject]
        CallCreateClan.Factory _callCreateClanFactory = null;

        [Inject]
        CallJoinClan.Factory _callJoinClanFactory = null;

        [Inject]
        CallFindClan.Factory _callFindClanFactory = null;

        [Inject]
        CallFindClanSuggestions.Factory _callFindClanSuggestionsFactory = null;

        [Inject]
        CallGetClanInfo.Factory _callGetClanInfoFactory = null;

        [Inject]
        CallKickPlayerFromClan.Factory _callKickPlayerFromClanFactory = null;

        [Inject]
        CallLeaveClan.Factory _callLeaveClanFactory = null;
       
        [Inject]
        CallUpdateClanDetails.Factory _callUpdateClanDetailsFactory = null;

        /// <summary>
        /// Receives ClanMemberJoinEvent and ClanMemberLeaveEvent after a successful join or leave.
        /// </summary>
        [Inject]
        IMessageBusGlobalSubscriber _messageBus = null;

        /// <summary>
        /// Per-clan freshness record: when each clan was last refreshed and whether full info
        /// (complete) or only search-level info (partial) is held. It stays null until Initialize
        /// runs.
        /// </summary>
        ExpirablePartialUniqueList<IClan> _cachedClanInfo = null;

        [Inject]
        Zaltanix.Core.Analytics.IAnalyticsProvider _analyticsProvider = null;

        public void Initialize()
        {
            // Expiry length comes from game settings and is measured against the same server clock
            // used elsewhere.
            _cachedClanInfo = new ExpirablePartialUniqueList<IClan>(_serverTime, _gameSettings.CLANS_CACHE_EXPIRATION_TIME);
        }

        /// <summary>
        /// Local checks run in a fixed order, membership, then resources, then level, so only the
        /// first failing one is reported. Creation analytics are sent on every failure path, local
        /// or from the server.
        /// </summary>
        public bool Create(string name, string description, IDictionary<string, string> visuals, System.Action<IClan, EClanOperationError> onServerReply)
        {
            if (IsMember())
            {
                EClanOperationError error = EClanOperationError.AlreadyInClan;

                SendClanCreateErrorAnalytic(name, error);

                onServerReply(null, error);
                return false;
            }

            if (!HasResourcesToCreate())
            {
                EClanOperationError error = EClanOperationError.NotEnoughResources;

                SendClanCreateErrorAnalytic(name, error);

                onServerReply(null, error);
                return false;
            }

            if (!HasLevelToCreate())
            {
                EClanOperationError error = EClanOperationError.NotEnoughLevel;

                SendClanCreateErrorAnalytic(name, error);

                onServerReply(null, error);
                return false;
            }

            // The id is built on the client before the call so the success lambda can find the new
            // clan by it. For user "u42" at server timestamp 1000 it is "CLAN_u42_1000".
            string clanId = GenerateClanId();

            CallCreateClan call = _callCreateClanFactory.Create();
            call.ClanId = clanId;
            call.ClanName = name;
            call.ClanDescription = description;
            call.ClanVisuals = visuals;
            call.Call(
                (CallBase reply) =>
                {
                    // The new clan exists only in the dynamic model until this registers it, so
                    // the lookup on the next line depends on this running first.
                    RefreshWarehouses();

                    var clan = _clansWarehouse.Find(clanId);

                    // Marked complete so an immediate GetClan for the same id is served from the
                    // cache without another server call.
                    RefreshClanCache(clan, asComplete: true);
                    SendClanCreatedAnalytic(name);

                    onServerReply(clan, EClanOperationError.None);
                },
                (CallBase reply) =>
                {
                    // The server's numeric error code is cast straight into the enum, so codes and
                    // enum values share numbering.
                    EClanOperationError error = (EClanOperationError)reply.errorCode;
                    SendClanCreateErrorAnalytic(name, error);

                    onServerReply(null, error);
                });

            return true;
        }

        /// <summary>
        /// No local checks are made, so this always issues the call and returns true. The callback
        /// receives only the clans the warehouse can resolve after the refresh.
        /// </summary>
        public bool Find(string fuzzyName, Action<IEnumerable<IClan>, EClanOperationError> onServerReply)
        {
            CallFindClan call = _callFindClanFactory.Create();
            call.FuzzyName = fuzzyName;
            call.Call(
                (CallBase reply) =>
                {
                    RefreshWarehouses();

                    CallFindClan response = reply as CallFindClan;
                    var clans = new List<IClan>();

                    // A reply of a different type or without ids yields an empty list, still
                    // reported as success.
                    if (response != null && response.clanIds != null)
                    {
                        foreach (string clanId in response.clanIds)
                        {
                            var clan = _clansWarehouse.Find(clanId);

                            // Ids the warehouse cannot resolve are dropped silently rather than
                            // failing the whole search.
                            if (clan == null)
                                continue;

                            clans.Add(clan);
                        }
                    }

                    // Search results are cached as partial. A clan that was complete becomes
                    // partial here, so the next GetClan for it goes back to the server.
                    RefreshClansCache(clans, asComplete: false);
                    SendFindClanAnalytic(fuzzyName);

                    onServerReply(clans, EClanOperationError.None);
                },
                (CallBase reply) =>
                {
                    EClanOperationError error = (EClanOperationError)reply.errorCode;
                    SendFindClanErrorAnalytic(fuzzyName, error);

                    onServerReply(null, error);
                });

            return true;
        }

        /// <summary>
        /// Same flow as Find without a search term; the call is always issued and the method
        /// returns true.
        /// </summary>
        public bool FindSuggestions(System.Action<IEnumerable<IClan>, EClanOperationError> onServerReply)
        {
            CallFindClanSuggestions call = _callFindClanSuggestionsFactory.Create();
            call.Call(
                (CallBase reply) =>
                {
                    RefreshWarehouses();

                    CallFindClanSuggestions response = reply as CallFindClanSuggestions;
                    var clans = new List<IClan>();

                    if (response != null && response.clanIds != null)
                    {
                        foreach (string clanId in response.clanIds)
                        {
                            var clan = _clansWarehouse.Find(clanId);

                            if (clan == null)
                                continue;

                            clans.Add(clan);
                        }

                        // Runs only when ids were returned, which is the only case where the list
                        // can be non-empty.
                        RefreshClansCache(clans, asComplete: false);
                    }

                    SendFindClanSuggestionsAnalytic();

                    onServerReply(clans, EClanOperationError.None);
                },
                (CallBase reply) =>
                {
                    EClanOperationError error = (EClanOperationError)reply.errorCode;
                    SendFindClanSuggestionsErrorAnalytic(error);

                    onServerReply(null, error);
                });

            return true;
        }

        /// <summary>
        /// Served from the warehouse with no server call only when the cache holds the clan, its
        /// entry has not expired and it is marked complete. In that case the callback runs
        /// synchronously before return.
        /// </summary>
        public bool GetClan(string clanId, Action<IClan, EClanOperationError> onServerReply)
        {
            var clan = _clansWarehouse.Find(clanId);

            if (clan != null && IsCachedDataValid(clan))
            {
                SendGetClanInfoAnalytic(clanId);
                onServerReply(clan, EClanOperationError.None);
                return true;
            }

            CallGetClanInfo call = _callGetClanInfoFactory.Create();
            call.ClanId = clanId;

            call.Call(
                (CallBase reply) =>
                {
                    RefreshWarehouses();

                    // Reassigns the captured local so the result reflects the refreshed warehouse
                    // rather than the pre-call lookup.
                    clan = _clansWarehouse.Find(clanId);

                    // A successful reply whose clan still cannot be resolved is reported to the
                    // caller as NoClanFound.
                    if (clan == null)
                    {
                        SendGetClanInfoErrorAnalytic(clanId, EClanOperationError.NoClanFound);
                        onServerReply(null, EClanOperationError.NoClanFound);
                    }
                    else
                    {
                        RefreshClanCache(clan, asComplete: true);
                        SendGetClanInfoAnalytic(clanId);
                        onServerReply(clan, EClanOperationError.None);
                    }
                },
                (CallBase reply) =>
                {
                    EClanOperationError error = (EClanOperationError)reply.errorCode;
                    SendGetClanInfoErrorAnalytic(clanId, error);

                    onServerReply(null, error);
                });

            return true;
        }

        /// <summary>
        /// Joining needs the user to be in no clan and both leave and expel cooldowns to have
        /// elapsed; CanJoin applies the same two checks without sending anything.
        /// </summary>
        public bool Join(string clanId, Action<IClan, EClanOperationError> onServerReply)
        {
            if (IsMember())
            {
                EClanOperationError error = EClanOperationError.AlreadyInClan;

                SendJoinClanErrorAnalytic(clanId, error);

                onServerReply(null, error);
                return false;
            }

            // Any positive remaining wait, in seconds, blocks the join.
            int remainingTimeToJoin = CalculateRemainigTimeToJoin();

            if (remainingTimeToJoin > 0)
            {
                EClanOperationError error = EClanOperationError.ExitDelayNotExpired;

                SendJoinClanErrorAnalytic(clanId, error);

                onServerReply(null, error);
                return false;
            }

            CallJoinClan call = _callJoinClanFactory.Create();
            call.ClanId = clanId;

            call.Call(
                (CallBase reply) =>
                {
                    RefreshWarehouses();

                    // The user's clan membership is read from the warehouse after the refresh; if
                    // the joined clan is missing there the caller receives NoClanFound even though
                    // the server accepted.
                    var clan = _clansWarehouse.Find(clanId);

                    if (clan == null)
                    {
                        SendJoinClanErrorAnalytic(clanId, EClanOperationError.NoClanFound);
                        onServerReply(null, EClanOperationError.NoClanFound);
                    }
                    else
                    {
                        RefreshClanCache(clan, asComplete: true);

                        ConfigurationStaticModel game_static = _gameStaticModel.GetConfiguration();

                        // The join event is published after the cache is refreshed and before
                        // analytics and the callback, so listeners see the updated warehouse.
                        _messageBus.Notify(new ClanMemberJoinEvent(clanId));

                        SendJoinClanAnalytic(clanId);

                        onServerReply(clan, EClanOperationError.None);
                    }
                },
                (CallBase reply) =>
                {
                    EClanOperationError error = (EClanOperationError)reply.errorCode;
                    SendJoinClanErrorAnalytic(clanId, error);

                    onServerReply(null, error);
                });

            return true;
        }

        /// <summary>
        /// The membership check uses the user's own clan from the user model; clanId is forwarded
        /// to the server as given.
        /// </summary>
        public bool Leave(string clanId, Action<EClanOperationError> onServerReply)
        {
            if (!IsMember())
            {
                EClanOperationError error = EClanOperationError.NotInClan;

                SendLeaveClanErrorAnalytic(clanId, error);

                onServerReply(error);
                return false;
            }

            CallLeaveClan call = _callLeaveClanFactory.Create();
            call.ClanId = clanId;

            call.Call(
                (CallBase reply) =>
                {
                    // Leaving updates only the warehouse; the cache entry for the clan is left as
                    // it was.
                    RefreshWarehouses();

                    ConfigurationStaticModel game_static = _gameStaticModel.GetConfiguration();

                    _messageBus.Notify(new ClanMemberLeaveEvent(clanId));

                    SendLeaveClanAnalytic(clanId);

                    onServerReply(EClanOperationError.None);
                },
                (CallBase reply) =>
                {
                    EClanOperationError error = (EClanOperationError)reply.errorCode;
                    SendLeaveClanErrorAnalytic(clanId, error);

                    onServerReply(error);
                });

            return true;
        }

        /// <summary>
        /// IsMember is checked first so a non-member gets NotInClan; CanKickPlayers repeats that
        /// check and adds leadership, so a member who is not leader gets NotEnoughPermissions.
        /// </summary>
        public bool KickPlayer(string clanId, string userId, Action<EClanOperationError> onServerReply)
        {
            if (!IsMember())
            {
                EClanOperationError error = EClanOperationError.NotInClan;

                SendKickPlayerErrorAnalytic(clanId, userId, error);

                onServerReply(error);
                return false;
            }

            if (!CanKickPlayers())
            {
                EClanOperationError error = EClanOperationError.NotEnoughPermissions;

                SendKickPlayerErrorAnalytic(clanId, userId, error);

                onServerReply(error);
                return false;
            }

            CallKickPlayerFromClan call = _callKickPlayerFromClanFactory.Create();
            call.ClanId = clanId;
            call.MemberId = userId;

            call.Call(
                (CallBase reply) =>
                {
                    RefreshWarehouses();

                    // The clan is re-read after the refresh so the cached entry reflects the
                    // roster after the kick.
                    var clan = _clansWarehouse.Find(clanId);
                    RefreshClanCache(clan, asComplete: true);
                    SendKickPlayerAnalytic(clanId, userId);

                    onServerReply(EClanOperationError.None);
                },
                (CallBase reply) =>
                {
                    EClanOperationError error = (EClanOperationError)reply.errorCode;
                    SendKickPlayerErrorAnalytic(clanId, userId, error);

                    onServerReply(error);
                });

            return true;
        }

        /// <summary>
        /// Requires membership and leadership. Only the fields the caller supplied are set on the
        /// call, which lets UpdateDescription and UpdateVisuals each send a single field.
        /// </summary>
        public bool UpdateDetails(string description, Dictionary<string, string> visuals, Action<IClan, EClanOperationError> onServerReply)
        {
            if (!IsMember())
            {
                EClanOperationError error = EClanOperationError.NotInClan;

                SendUpdateDetailsErrorAnalytic(error);

                onServerReply(null, error);
                return false;
            }

            if (!IsLeader())
            {
                EClanOperationError error = EClanOperationError.NotEnoughPermissions;

                SendUpdateDetailsErrorAnalytic(error);

                onServerReply(null, error);
                return false;
            }

            CallUpdateClanDetails call = _callUpdateClanDetailsFactory.Create();

            // An empty or null description leaves the call's Description unset; clearing the
            // description to empty cannot be expressed here.
            if (!string.IsNullOrEmpty(description))
                call.Description = description;

            if (visuals != null)
                call.Visuals = visuals;

            call.Call(
                (CallBase reply) =>
                {
                    RefreshWarehouses();

                    // The call carries no clan id, so the updated clan is located through the
                    // user's own clan id.
                    string clanId = _userModel.clanId;
                    var clan = _clansWarehouse.Find(clanId);

                    RefreshClanCache(clan, asComplete: true);
                    SendUpdateDetailsAnalytic();

                    onServerReply(clan, EClanOperationError.None);
                },
                (CallBase reply) =>
                {
                    EClanOperationError error = (EClanOperationError)reply.errorCode;
                    SendUpdateDetailsErrorAnalytic(error);

                    onServerReply(null, error);
                });

            return true;
        }

        /// <summary>
        /// Passes null visuals so only the description is sent.
        /// </summary>
        public bool UpdateDescription(string description, Action<IClan, EClanOperationError> onServerReply)
        {
            return UpdateDetails(description, null, onServerReply);
        }

        /// <summary>
        /// Passes an empty description so only the visuals are sent.
        /// </summary>
        public bool UpdateVisuals(Dictionary<string, string> visuals, Action<IClan, EClanOperationError> onServerReply)
        {
            return UpdateDetails(string.Empty, visuals, onServerReply);
        }

        /// <summary>
        /// Kicking is allowed only for the leader of the user's current clan.
        /// </summary>
        public bool CanKickPlayers()
        {
            if (!IsMember())
                return false;
            
            if (!IsLeader())
                return false;

            return true;
        }

        /// <summary>
        /// A clan id in the user model is not enough: the clan must also be registered in the
        /// warehouse and list the user among its members.
        /// </summary>
        public bool IsMember()
        {
            if (string.IsNullOrEmpty(_userModel.clanId))
                return false;

            // "none" is treated like an empty id, meaning no clan.
            if (_userModel.clanId == "none")
                return false;

            return IsMember(_userModel.id_user, _userModel.clanId);
        }

        /// <summary>
        /// Linear scan over the clan's members comparing ids; an unregistered clan counts as no
        /// membership.
        /// </summary>
        public bool IsMember(string memberId, string clanId)
        {
            IClan warehouseClan = _clansWarehouse.Find(clanId);

            if (warehouseClan == null)
                return false;

            foreach (IClanMember member in warehouseClan.Members)
            {
                if (member.Id == memberId)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Compares the user against the clan's Leader object, whereas the two-argument overload
        /// compares against LeaderId.
        /// </summary>
        public bool IsLeader()
        {
            if (!IsMember())
                return false;

            IClan warehouseClan = _clansWarehouse.Find(_userModel.clanId);

            if (warehouseClan == null)
                return false;

            if (warehouseClan.Leader.Id != _userModel.id_user)
                return false;

            return true;
        }

        /// <summary>
        /// Requires membership first, so an id that matches LeaderId but is missing from Members is
        /// not counted as leader.
        /// </summary>
        public bool IsLeader(string memberId, string clanId)
        {
            if (!IsMember(memberId, clanId))
                return false;

            IClan warehouseClan = _clansWarehouse.Find(clanId);

            if (warehouseClan == null)
                return false;

            if (warehouseClan.LeaderId != memberId)
                return false;

            return true;
        }

        /// <summary>
        /// Mirrors the checks at the start of Join, for UI gating without a server call.
        /// </summary>
        public bool CanJoin()
        {
            if (IsMember())
                return false;

            int remainingTimeToJoin = CalculateRemainigTimeToJoin();

            if (remainingTimeToJoin > 0)
                return false;

            return true;
        }

        /// <summary>
        /// Mirrors Create's local checks in the same order.
        /// </summary>
        public bool CanCreate()
        {
            if (IsMember())
                return false;

            if (!HasResourcesToCreate())
                return false;

            if (!HasLevelToCreate())
                return false;

            return true;
        }

        /// <summary>
        /// Returns the longer of the two remaining waits, leave cooldown and expel cooldown, in
        /// seconds, or 0 when both have elapsed. Dates from the user model are treated as seconds,
        /// because hours are multiplied by 3600 before being added to them.
        /// </summary>
        public int CalculateRemainigTimeToJoin()
        {
            ConfigurationStaticModel game_static = _gameStaticModel.GetConfiguration();

            // Expel cooldown uses clan_expel_min_hours; the leave cooldown on the next line uses
            // clan_join_min_hours.
            int timeHoursExile = game_static.clan_expel_min_hours * 3600;
            int timeHoursExitClan = game_static.clan_join_min_hours * 3600;

            int cooldown_to_exit_clan = _userModel.clanLeaveDate + timeHoursExitClan;
            int time_expel_clan = _userModel.clanExpelDate + timeHoursExile;

            // Example: join hours 24 gives 86400; leave date 1000 and now 50000 give 87400 - 50000
            // = 37400. With expel hours 12 and expel date 0, 43200 - 50000 = -6800, so 37400 is
            // returned.
            int tiempo_espera_clan = cooldown_to_exit_clan - _serverTime.GetServerTimestamp();
            int tiempo_espera_clan_expulsado = time_expel_clan - _serverTime.GetServerTimestamp();

            // Both non-positive means both cooldowns have passed; a negative wait is never
            // returned.
            if (tiempo_espera_clan <= 0 && tiempo_espera_clan_expulsado <= 0)
                return 0;

            if (tiempo_espera_clan > tiempo_espera_clan_expulsado)
                return tiempo_espera_clan;

            if (tiempo_espera_clan_expulsado > tiempo_espera_clan)
                return tiempo_espera_clan_expulsado;

            // Reached only when both waits are equal and positive, so either value is correct.
            return tiempo_espera_clan;
        }

        /// <summary>
        /// An empty or null resource key in configuration means creation costs nothing.
        /// </summary>
        bool HasResourcesToCreate()
        {
            ConfigurationStaticModel game_static = _gameStaticModel.GetConfiguration();

            string resourceKey = game_static.clan_creation_resource;

            if (string.IsNullOrEmpty(resourceKey))
                return true;

            int resource_amount = game_static.clan_creation_resource_amount;
            // Reads the current amount by key from the user's resources and compares it with the
            // configured cost; equality is enough.
            int resource_current_amount = _userModel.resources[resourceKey].Value;

            return resource_current_amount >= resource_amount;
        }

        /// <summary>
        /// The main character is looked up by the key "MAIN_PLAYER-" followed by the user id, and
        /// its level must be at least the configured minimum.
        /// </summary>
        bool HasLevelToCreate()
        {
            ConfigurationStaticModel game_static = _gameStaticModel.GetConfiguration();

            var character = _charactersWarehouse.Find("MAIN_PLAYER-" + _userController.GetIdUser());

            int amount_level_min = game_static.clan_creation_min_level;
            int current_level = character.Level;

            return current_level >= amount_level_min;
        }

        string GenerateClanId()
        {
            return $"CLAN_{_userModel.id_user}_{_timeController.GetServerTimestamp()}";
        }

        /// <summary>
        /// Registers a client clan object for each id in the dynamic model that the warehouse does
        /// not yet hold; clans already registered are left as they are. ResolvePending runs once
        /// after all registrations. If the dynamic model is not an IClansContainer, nothing is done
        /// and ResolvePending is not called.
        /// </summary>
        public void RefreshWarehouses()
        {
            var clansContainer = _gameDynamicModel as IClansContainer;

            if (clansContainer == null)
                return;

            foreach (string clanId in clansContainer.Clans)
            {
                IClan clan = _clansWarehouse.Find(clanId);

                if (clan != null) continue;

                var clanModel = clansContainer.GetClan(clanId);

                // An id listed by the container without a model behind it is skipped rather than
                // registered empty.
                if (clanModel == null)
                    continue;

                clan = _clanFactory.Create();
                clan.AssociateWith(clanModel);

                _clansWarehouse.Register(clanId, clan);
            }

            _clansWarehouse.ResolvePending();
        }

        private void RefreshClansCache(IEnumerable<IClan> clans, bool asComplete)
        {
            foreach (IClan clan in clans)
            {
                RefreshClanCache(clan, asComplete);
            }
        }

        /// <summary>
        /// Adds the clan if absent, stamps it as updated now, then sets complete or partial. The
        /// later mark always wins, so a partial refresh downgrades a complete entry.
        /// </summary>
        private void RefreshClanCache(IClan clan, bool asComplete)
        {
            if (!_cachedClanInfo.Contains(clan))
                _cachedClanInfo.Add(clan);

            _cachedClanInfo.SetAsUpdated(clan);

            if (asComplete)
                _cachedClanInfo.SetAsComplete(clan);
            else
                _cachedClanInfo.SetAsPartial(clan);
        }

        /// <summary>
        /// All three must hold: the clan is cached, not expired, and holds complete info; partial
        /// search results never satisfy GetClan.
        /// </summary>
        private bool IsCachedDataValid(IClan clan)
        {
            return _cachedClanInfo.Contains(clan)
                && !_cachedClanInfo.IsExpired(clan)
                && _cachedClanInfo.IsComplete(clan);
        }

        /// <summary>
        /// Sends the creation design event, then a resource subtraction event for the configured
        /// cost when that cost is above zero. It reports the configured amount, not a measured
        /// change in the user's resources.
        /// </summary>
        private void SendClanCreatedAnalytic(string name)
        {
            string[] categories = new string[] { "Clan", "Operations" };

            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "name", name }
            };
            DesignEvent designEvent = new DesignEvent("CLAN_CREATION", parameters, categories);

            _analyticsProvider.SendEvent(designEvent);

            ConfigurationStaticModel game_static = _gameStaticModel.GetConfiguration();

            string resourceKey = game_static.clan_creation_resource;
            int resource_amount = game_static.clan_creation_resource_amount;
            if (resource_amount > 0)
            {
                ResourceEvent resourceEvent = new ResourceEvent(ResourceEvent.EType.Substraction, "Clan Operations", "Creation", resource_amount, resourceKey);
                _analyticsProvider.SendEvent(resourceEvent);
            }
        }

        /// <summary>
        /// Validation-style errors are logged at Debug severity; anything else, such as server or
        /// unknown errors, is logged at Error.
        /// </summary>
        private void SendClanCreateErrorAnalytic(string name, EClanOperationError error)
        {
            ErrorEvent.ESeverity severity;
            switch (error)
            {
                case EClanOperationError.InvalidName:
                case EClanOperationError.NameAlreadyInUse:
                case EClanOperationError.NotEnoughLevel:
                case EClanOperationError.NotEnoughResources:
                case EClanOperationError.AlreadyInClan:
                case EClanOperationError.ExitDelayNotExpired:
                case EClanOperationError.NotEnoughPermissions:
                    severity = ErrorEvent.ESeverity.Debug;
                    break;
                default:
                    severity = ErrorEvent.ESeverity.Error;
                    break;
            }
            ErrorEvent errorEvent = new ErrorEvent("CLAN_CREATION_FAILED", severity, $"Failed to create clan with error {error}");
            _analyticsProvider.SendEvent(errorEvent);
        }

        /// <summary>
        /// The search term is sent under the "name" parameter.
        /// </summary>
        private void SendFindClanAnalytic(string fuzzyName)
        {
            string[] categories = new string[] { "Clan", "Operations" };

            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "name", fuzzyName }
            };
            DesignEvent designEvent = new DesignEvent("CLAN_FIND", parameters, categories);

            _analyticsProvider.SendEvent(designEvent);
        }

        private void SendFindClanErrorAnalytic(string name, EClanOperationError error)
        {
            ErrorEvent errorEvent = new ErrorEvent("CLAN_FIND_FAILED", ErrorEvent.ESeverity.Error, $"Failed to find clan with error {error}");
            _analyticsProvider.SendEvent(errorEvent);
        }

        /// <summary>
        /// Suggestions carry no parameters, so null is passed for them.
        /// </summary>
        private void SendFindClanSuggestionsAnalytic()
        {
            string[] categories = new string[] { "Clan", "Operations" };

            DesignEvent designEvent = new DesignEvent("CLAN_FIND_SUGGESTIONS", null, categories);

            _analyticsProvider.SendEvent(designEvent);
        }

        private void SendFindClanSuggestionsErrorAnalytic(EClanOperationError error)
        {
            ErrorEvent errorEvent = new ErrorEvent("CLAN_FIND_SUGGESTIONS_FAILED", ErrorEvent.ESeverity.Error, $"Failed to find clan suggestions with error {error}");
            _analyticsProvider.SendEvent(errorEvent);
        }

        private void SendGetClanInfoAnalytic(string clanId)
        {
            string[] categories = new string[] { "Clan", "Operations" };

            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "clanId", clanId }
            };
            DesignEvent designEvent = new DesignEvent("CLAN_GET_INFO", parameters, categories);

            _analyticsProvider.SendEvent(designEvent);
        }

        private void SendGetClanInfoErrorAnalytic(string clanId, EClanOperationError error)
        {
            ErrorEvent errorEvent = new ErrorEvent("CLAN_GET_INFO_FAILED", ErrorEvent.ESeverity.Error, $"Failed to get info of a clan with error {error}");
            _analyticsProvider.SendEvent(errorEvent);
        }

        private void SendJoinClanAnalytic(string clanId)
        {
            string[] categories = new string[] { "Clan", "Operations" };

            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "clanId", clanId }
            };
            DesignEvent designEvent = new DesignEvent("CLAN_JOIN", parameters, categories);

            _analyticsProvider.SendEvent(designEvent);
        }

        /// <summary>
        /// Uses the same set of expected errors as creation but logs them at Warning; NoClanFound
        /// and server errors fall to Error.
        /// </summary>
        private void SendJoinClanErrorAnalytic(string clanId, EClanOperationError error)
        {
            ErrorEvent.ESeverity severity;
            switch (error)
            {
                case EClanOperationError.InvalidName:
                case EClanOperationError.NameAlreadyInUse:
                case EClanOperationError.NotEnoughLevel:
                case EClanOperationError.NotEnoughResources:
                case EClanOperationError.AlreadyInClan:
                case EClanOperationError.ExitDelayNotExpired:
                case EClanOperationError.NotEnoughPermissions:
                    severity = ErrorEvent.ESeverity.Warning;
                    break;
                default:
                    severity = ErrorEvent.ESeverity.Error;
                    break;
            }
            ErrorEvent errorEvent = new ErrorEvent("CLAN_JOIN_FAILED", severity, $"Failed to join a clan with error {error}");
            _analyticsProvider.SendEvent(errorEvent);
        }

        private void SendLeaveClanAnalytic(string clanId)
        {
            string[] categories = new string[] { "Clan", "Operations" };

            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "clanId", clanId }
            };
            DesignEvent designEvent = new DesignEvent("CLAN_LEAVE", parameters, categories);

            _analyticsProvider.SendEvent(designEvent);
        }

        private void SendLeaveClanErrorAnalytic(string clanId, EClanOperationError error)
        {
            ErrorEvent errorEvent = new ErrorEvent("CLAN_LEAVE_FAILED", ErrorEvent.ESeverity.Error, $"Failed to leave a clan with error {error}");
            _analyticsProvider.SendEvent(errorEvent);
        }

        /// <summary>
        /// Records both the clan and the kicked user's id.
        /// </summary>
        private void SendKickPlayerAnalytic(string clanId, string userId)
        {
            string[] categories = new string[] { "Clan", "Operations" };

            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "clanId", clanId },
                { "userId", userId }
            };
            DesignEvent designEvent = new DesignEvent("CLAN_KICK_PLAYER", parameters, categories);

            _analyticsProvider.SendEvent(designEvent);
        }

        /// <summary>
        /// Only NotEnoughPermissions is downgraded to Warning; a NotInClan rejection is logged as
        /// Error.
        /// </summary>
        private void SendKickPlayerErrorAnalytic(string clanId, string userId, EClanOperationError error)
        {
            ErrorEvent.ESeverity severity;
            switch (error)
            {
                case EClanOperationError.NotEnoughPermissions:
                    severity = ErrorEvent.ESeverity.Warning;
                    break;
                default:
                    severity = ErrorEvent.ESeverity.Error;
                    break;
            }
            ErrorEvent errorEvent = new ErrorEvent("CLAN_KICK_PLAYER_FAILED", severity, $"Failed to kick player from a clan with error {error}");
            _analyticsProvider.SendEvent(errorEvent);
        }

        private void SendUpdateDetailsAnalytic()
        {
            string[] categories = new string[] { "Clan", "Operations" };

            DesignEvent designEvent = new DesignEvent("CLAN_UPDATE_DETAILS", null, categories);

            _analyticsProvider.SendEvent(designEvent);
        }

        private void SendUpdateDetailsErrorAnalytic(EClanOperationError error)
        {
            ErrorEvent errorEvent = new ErrorEvent("CLAN_UPDATE_DETAILS_FAILED", ErrorEvent.ESeverity.Error, $"Failed to update clan details with error {error}");
            _analyticsProvider.SendEvent(errorEvent);
        }

        /// <summary>
        /// Maps each listed error to an upper-case underscore code; any value not listed, including
        /// future enum additions, maps to "UNKNOWN_ERROR".
        /// </summary>
        private static string FromErrorToString(EClanOperationError error)
        {
            switch (error)
            {
                case EClanOperationError.AlreadyInClan:
                    return "ALREADY_IN_CLAN";
                case EClanOperationError.ExitDelayNotExpired:
                    return "EXIT_DELAY_NOT_EXPIRED";
                case EClanOperationError.InvalidName:
                    return "INVALID_NAME";
                case EClanOperationError.MemberLimitReached:
                    return "MEMBER_LIMIT_REACHED";
                case EClanOperationError.NameAlreadyInUse:
                    return "NAME_ALREADY_IN_USE";
                case EClanOperationError.NoClanFound:
                    return "NO_CLAN_FOUND";
                case EClanOperationError.None:
                    return "NONE";
                case EClanOperationError.NotEnoughLevel:
                    return "NOT_ENOUGH_LEVEL";
                case EClanOperationError.NotEnoughPermissions:
                    return "NOT_ENOUGH_PERMISSIONS";
                case EClanOperationError.NotEnoughResources:
                    return "NOT_ENOUGH_RESOURCES";
                case EClanOperationError.NotInClan:
                    return "NOT_IN_CLAN";
                case EClanOperationError.ServerException:
                    return "SERVER_EXCEPTION";
                case EClanOperationError.ServerUnknownError:
                    return "SERVER_UNKOWN_ERROR";
                default:
                    return "UNKNOWN_ERROR";
            }
        }
    }
}
