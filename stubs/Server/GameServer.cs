// Stand-in for the game server: an HTTP server on 127.0.0.1 that keeps each user's record (id, session, player model with its
// resources, dynamic data with progress and inventories, saved data, push token) in a JSON file of a data folder, and answers
// the client's commands (a POST of {"command", "parameters"} to /Service/Method) with the reply fields the client reads:
// result (1 ok, 2 error), errorCode (zaltanix.ErrorCodes), server_time, and the user's "player" and "dynamicData" models.
// GET /s3/.../<userId>/<name> serves a saved data body, as the storage bucket did; GET /bundles/<name> an asset bundle
// (Resources/AssetBundles/<name>.txt, its asset names), as the bundles' CDN did. In-game purchases move resources by the
// shipped static data (Data/GameStaticModel in the Resources folder); store receipts are always refused (unpaid).
// Served: User (GeoIp, Register, Login, SaveData, LoadData, UpdateToken, ConvertResource, ClaimVideoPrize, DroneKill, DroneClaim,
// ConsumeBoost, ClaimInapp), Research/LevelUpPremium, InGame, InApp, Sales, Progress, Quests/Claim, Social, Ranking, Friends, Clans,
// Echo, BuildingService, InventoryService, ChestsService/FreeChestsService, InBox, Item/Craft, ItemService/ImproveItem, CharacterService/EvolveCharacter, Spin/Launch. Any other command (chat) answers an error (NotImplemented).
// Started with a game data bundle (the template game), login replies name it with its MD5 and the static data is that bundle.
// Quests/Claim gives the quest's rewards once and puts the next quest of the static group in its place; a daily reward quest
// (goal DAILY_REWARD) is followed by the next day's, which the first login of that day completes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class GameServer
    {
        // The game's error codes (zaltanix.ErrorCodes) used in the replies.
        const int ResultOK = 1, ResultCallError = 2, None = 99, NotImplemented = -1, ErrorDownloadingGameData = 5, BadParameters = 11,
            ResultSessionNotFound = 100, ItemsNoQuantity = 304, UnableToLoadUser = 400, InAppNotFound = 800, InGameNotFound = 801,
            InGameInsufficientResources = 802, InAppInvalidReceipt = 803, UserUnknownResource = 902, UserResourcePremiumNotFound = 903,
            UserFillWarehouseInsufficientPremium = 904, FriendsInvalidUser = 1500, FriendsUserAlreadyFriend = 1502,
            FriendsUserNotPending = 1504, FriendsNotFriends = 1506, FriendsTodayMaxFriendsReached = 1507, SocialNetworkLinkAlreadyExists = 1901,
            SocialNetworkLinkDoesNotExist = 1902, QuestsNotFound = 1100, QuestsAlreadyClaimed = 1103, ClanCreateNameAlreadyUsed = 1702, ClanCreateNotEnoughResources = 1704,
            ClanUserAlreadyBelongsToAClan = 1705, ClanNotInClan = 1707, ClanNotEnoughtPermissions = 1708, ClanDoesNotExists = 1709,
            InventoryInvalidSlot = 512, InventoryInvalidInstanceId = 513;
        static readonly Random random = new Random();

        static readonly object gate = new object();
        static HttpListener listener;
        static string usersDir, resourcesDir, gameData;
        static Dictionary<string, JObject> users;
        static JObject clans;

        // gameDataBundle: the game data this server hands out at login by name and MD5 (Resources/Bundles/<name>.json, the static
        // data it computes with); new users then start from Resources/Data/<name>/UserModel and GameDynamicModel.
        public static void Start(int port, string dataDir, string resourcesFolder = null, string gameDataBundle = null)
        {
            gameData = gameDataBundle;
            ClockOffset = 0;
            (started, startedAt) = ((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), UnityEngine.Time.realtimeSinceStartup);
            usersDir = Path.Combine(dataDir, "users");
            Directory.CreateDirectory(usersDir);
            resourcesDir = resourcesFolder ?? UnityEngine.Resources.path;
            users = Directory.GetFiles(usersDir, "*.json").Select(f => JObject.Parse(File.ReadAllText(f))).ToDictionary(u => (string)u["id"]);
            clans = File.Exists(ClansFile) ? JObject.Parse(File.ReadAllText(ClansFile)) : new JObject();
            listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start(listener);
        }

        public static void Stop()
        {
            listener?.Close();
            listener = null;
        }

        static void Serve(object state)
        {
            var l = (HttpListener)state;
            while (l.IsListening)
            {
                HttpListenerContext context;
                try { context = l.GetContext(); } catch (Exception) { return; }
                int status = 200;
                string text;
                try
                {
                    lock (gate)
                    {
                        if (context.Request.HttpMethod == "GET") text = Download(context.Request.Url.AbsolutePath, ref status);
                        else
                        {
                            var body = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                            var command = "/" + ((string)body["command"] ?? context.Request.Url.AbsolutePath).TrimStart('/');
                            text = Command(command, body["parameters"] as JObject ?? new JObject()).ToString(Formatting.None);
                        }
                    }
                }
                catch (Exception e) { status = 500; text = e.Message; }
                var bytes = Encoding.UTF8.GetBytes(text);
                try
                {
                    context.Response.StatusCode = status;
                    context.Response.ContentType = status == 200 ? "application/json" : "text/plain";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception) { } // stopped meanwhile (Stop closes the listener and its pending replies)
            }
        }

        static string Download(string path, ref int status)
        {
            var parts = path.Split('/');
            string bundle = parts.Length == 3 && parts[1] == "bundles" ? Path.Combine(resourcesDir ?? "", "AssetBundles", parts[2] + ".txt") : null;
            if (File.Exists(bundle)) return File.ReadAllText(bundle);
            if (parts.Length > 2 && users.TryGetValue(parts[parts.Length - 2], out var user) && user["saves"]?[parts[parts.Length - 1]] is JObject save)
                return (string)save["body"];
            status = 404;
            return "Not found";
        }

        static JObject Command(string command, JObject p)
        {
            switch (command)
            {
                case "/User/GeoIp": return Reply(null, new JObject { ["geoData"] = new JObject { ["country"] = "" } });
                case "/User/Register": return Register(p);
                case "/User/Login": return Login(p);
            }
            var user = users.Values.FirstOrDefault(u => (string)u["session"] == (string)p["session"] && p["session"] != null);
            if (user == null) return Fail(ResultSessionNotFound);
            var player = (JObject)user["player"];
            var dynamicData = (JObject)user["dynamicData"];
            var resources = player["resources"] as JObject ?? (JObject)(player["resources"] = new JObject());
            switch (command)
            {
                case "/Echo/Echo":
                    return Reply(null, new JObject { ["echo"] = p["voice"] });
                case "/User/SaveData":
                    int time = (int?)p["data_time"] ?? 0;
                    Saves(user)[(string)p["data_name"]] = new JObject { ["body"] = p["body"], ["time"] = time };
                    if (time > ((int?)player["data_saved_time"] ?? 0)) player["data_saved_time"] = time;
                    return Save(user);
                case "/User/LoadData":
                    if (!(Saves(user)[(string)p["data_name"] ?? ""] is JObject saved)) return Fail(ErrorDownloadingGameData);
                    return Reply(user, new JObject { ["body"] = saved["body"] });
                case "/User/UpdateToken":
                    user["token"] = p["token"];
                    user["language"] = p["language"];
                    return Save(user);
                case "/Progress/Set":
                    Dict(dynamicData, "progress")[(string)p["chapter"]] = new JObject { ["id"] = p["chapter"], ["currentLevel"] = p["level"] };
                    return Save(user);
                case "/InGame/Purchase":
                    if (!(StaticData("inGames")?[(string)p["ingame"] ?? ""] is JObject inGame)) return Fail(InGameNotFound);
                    if (!Spend(resources, (string)inGame["resource"], (int)inGame["amount"])) return Fail(InGameInsufficientResources);
                    Give(user, (string)inGame["result_resource"], (int)inGame["amount_result"]);
                    return Save(user);
                case "/User/ConvertResource":
                    double rate = (double?)StaticData("resources")?[(string)p["resource"] ?? ""]?["premium_conversion"] ?? 0;
                    int amount = (int?)p["amount"] ?? 0;
                    if (rate <= 0 || amount <= 0) return Fail(UserUnknownResource);
                    if (PremiumId() == null) return Fail(UserResourcePremiumNotFound);
                    if (!Spend(resources, PremiumId(), (int)Math.Ceiling(amount / rate))) return Fail(UserFillWarehouseInsufficientPremium);
                    Give(user, (string)p["resource"], amount);
                    return Save(user);
                case "/User/ClaimVideoPrize":
                    var config = StaticData("config")?["config"];
                    int now = Now(), steps = (int?)player["video_reward_steps"] ?? 0;
                    if (config == null || PremiumId() == null || now < ((int?)player["video_reward_time"] ?? 0) + (int)config["video_wait_time"]) return Fail(BadParameters);
                    Give(user, PremiumId(), (int)config["video_base_amount"] + steps * (int)config["video_step_amount"]);
                    player["video_reward_time"] = now;
                    player["video_reward_steps"] = steps + 1;
                    return Save(user);
                case "/User/DroneKill":
                    var drone = StaticData("drones")?.Properties().FirstOrDefault()?.Value;
                    if (drone == null) return Fail(BadParameters);
                    double roll = random.NextDouble() * 100, sum = 0;
                    int interval = 0;
                    while (interval < drone["probabilities"].Count() - 1 && roll >= (sum += (double)drone["probabilities"][interval])) interval++;
                    double min = (double)drone["min_amount"][interval], max = (double)drone["max_amount"][interval];
                    user["drone_prize"] = Math.Max(1, (int)Math.Round(min + random.NextDouble() * (max - min)));
                    var reply = Save(user);
                    reply["prizeGems"] = user["drone_prize"];
                    return reply;
                case "/User/DroneClaim":
                    if (((int?)user["drone_prize"] ?? 0) <= 0 || PremiumId() == null) return Fail(BadParameters);
                    Give(user, PremiumId(), (int)user["drone_prize"]);
                    user["drone_prize"] = 0;
                    return Save(user);
                case "/User/ConsumeBoost":
                    var booster = Item(user, (string)p["boostId"]);
                    if (booster == null || (int)booster["quantity"] <= 0) return Fail(ItemsNoQuantity);
                    booster["quantity"] = (int)booster["quantity"] - 1;
                    return Save(user);
                case "/Research/LevelUpPremium":
                    string templateId = (string)p["templateId"] ?? "";
                    if (!(StaticData("premiumResearches")?[templateId] is JObject research)) return Fail(BadParameters);
                    var done = Dict(dynamicData, "premiumResearches")[templateId] as JObject
                        ?? new JObject { ["id"] = Dict(dynamicData, "premiumResearches").Count + 1, ["templateId"] = templateId, ["level"] = 0 };
                    var prices = (JArray)research["prices"][0];
                    if (PremiumId() == null || !Spend(resources, PremiumId(), (int)prices[Math.Min((int)done["level"], prices.Count - 1)])) return Fail(InGameInsufficientResources);
                    done["level"] = (int)done["level"] + 1;
                    dynamicData["premiumResearches"][templateId] = done;
                    return Save(user);
                case "/User/ClaimInapp":
                case "/InApp/Purchase":
                case "/Sales/Purchase":
                    return Fail(InAppInvalidReceipt);
                case "/InApp/TestTid":
                    return Fail(InAppNotFound);
                case "/Quests/Claim":
                    string questId = (string)p["quest_id"] ?? "", claim = (string)p["quest_group"] + "/" + questId;
                    var dynamicQuest = Dict(dynamicData, "quests")[questId] as JObject;
                    if (!(StaticData("quests")?[(string)dynamicQuest?["template_id"] ?? questId] is JObject quest)) return Fail(QuestsNotFound);
                    if (dynamicQuest != null ? (bool?)dynamicQuest["is_claimed"] == true || Daily(quest) && (bool?)dynamicQuest["is_completed"] != true
                        : Dict(user, "claimed")[claim] != null) return Fail(QuestsAlreadyClaimed);
                    if (dynamicQuest == null) user["claimed"][claim] = Now();
                    var rewards = quest["reward_resource"] as JArray ?? new JArray();
                    for (int i = 0; i < rewards.Count; i++)
                        if ((string)rewards[i] != "none") Give(user, (string)rewards[i], (int)quest["reward_amount"][i]);
                    if (dynamicQuest != null)
                    {
                        dynamicQuest["is_claimed"] = dynamicQuest["is_completed"] = true;
                        NextQuest(dynamicData, (string)p["quest_group"] ?? "", dynamicQuest, Daily(quest));
                    }
                    reply = Save(user);
                    reply["questGachaReward"] = new JObject { ["gacha"] = new JArray() };
                    return reply;
                case "/Social/CheckLink":
                    var linked = users.Values.FirstOrDefault(u => LinkedTo(u, (string)p["id"]));
                    return linked == null ? Fail(SocialNetworkLinkDoesNotExist) : Reply(user, null);
                case "/Social/UpdateLink":
                    if (users.Values.Any(u => u != user && LinkedTo(u, (string)p["id"]))) return Fail(SocialNetworkLinkAlreadyExists);
                    Dict(player, "social_network_data")[(string)p["social_network"]] = new JObject { ["id"] = p["id"], ["social_network"] = p["social_network"] };
                    return Save(user);
                case "/Ranking/Refresh":
                    var ranked = users.Values.OrderByDescending(u => (int?)u["player"]["elo"] ?? 0).ToList();
                    return Reply(user, new JObject { ["ranking"] = new JObject { ["rankings"] = new JObject { ["elo"] = new JObject
                    {
                        ["position"] = ranked.IndexOf(user) + 1, ["score"] = (int?)player["elo"] ?? 0,
                        ["ranking"] = new JArray(ranked.Select(u => new JObject { ["id_user"] = u["id"], ["nick"] = u["player"]["nick"], ["ranking_score"] = (int?)u["player"]["elo"] ?? 0 }))
                    } } } });
                case "/Sales/Refresh":
                    return Reply(user, new JObject { ["noSales"] = !(dynamicData["sales"] is JObject sales && sales.Count > 0) });
            }
            if (command.StartsWith("/BuildingService/")) return Buildings(command, user, p);
            if (command.StartsWith("/InventoryService/")) return Inventories(command, user, p);
            if (command.StartsWith("/Friends/")) return Friends(command, user, p);
            if (command.StartsWith("/InBox/")) return InBox(command, user, p);
            if (command == "/Item/Craft" || command == "/ItemService/ImproveItem") return Items(command, user, p);
            if (command == "/CharacterService/EvolveCharacter") return Evolve(user, p);
            if (command == "/Spin/Launch") return Spin(user, p);
            if (command.StartsWith("/ChestsService/") || command.StartsWith("/FreeChestsService/")) return Chests(command, user, p);
            return command.StartsWith("/Clans/") ? Clans(command, user, p) : Fail(NotImplemented);
        }

        // Buildings by the static data's templates (as the game's BuildingsController computes): a building is created at level -1
        // and built to level 0, each level up spends that level's build costs (refunded on cancel up to the storage capacity) and
        // ends after its build duration, instant operations spend premium (each amount over its resource's premium_conversion,
        // the seconds over that of "time"), production accrues per hour (boosted by boost_factor while boosted) up to the storage.
        // The time is the request's "Time" (the client's server clock).
        const int BuildingsNoResources = 201, BuildingsInvalidOperation = 202, BuildingsMainBuildingMissing = 204, BuildingsInvalidMainBuildingLevel = 205,
            BuildingsMaxQuantityReached = 206, BuildingsMaxLevelReached = 207, BuildingsInvalidTemplateId = 211,
            BuildingsInvalidInstanceId = 213, BuildingUsedId = 215, BuildingStateInvalid = 216;

        static JObject Buildings(string command, JObject user, JObject p)
        {
            var buildings = Dict((JObject)user["dynamicData"], "buildings");
            var resources = Dict((JObject)user["player"], "resources");
            int t = (int?)p["Time"] ?? Now(), produced = 0;
            bool main = command == "/BuildingService/CreateMainBuilding", create = main || command.StartsWith("/BuildingService/Create");
            string id = main ? "MAIN_BUILDING" : (string)p["Id"] ?? "";
            var b = buildings[id] as JObject;
            var template = StaticData("buildings")?[create ? (main ? id : (string)p["templateId"] ?? "") : (string)b?["templateId"] ?? ""] as JObject;
            if (create ? b != null : b == null) return BuildingFail(create ? BuildingUsedId : BuildingsInvalidInstanceId, id);
            if (template == null) return BuildingFail(BuildingsInvalidTemplateId, id);
            int Level(string key, int level) => Math.Max(0, Math.Min(level, template[key].Count() - 1));
            int At(string key, int level) => (int)template[key][Level(key, level)];
            string Res(string key, int level) => (string)template[key][Level(key, level)];
            int Premium(string res, int amount) => amount <= 0 ? 0 : res == PremiumId() ? amount
                : (double?)StaticData("resources")?[res]?["premium_conversion"] is double r && r > 0 ? (int)Math.Ceiling(amount / r) : 0;
            bool Has(string res, int amount) => res == "none" || ((int?)resources[res] ?? 0) >= amount;
            int BuildPremium(int level) => Premium("time", At("build_duration", level)) + Premium(Res("build_resource_1", level), At("build_cost_1", level)) + Premium(Res("build_resource_2", level), At("build_cost_2", level));
            int lvl = b == null ? -1 : (int)b["level"], next = lvl + 1, mainLevel = (int?)buildings["MAIN_BUILDING"]?["level"] ?? -1;
            if (b != null && (int)b["bIsBoosted"] == 1 && ((int)b["bIsBuilding"] == 1 || t > (int)b["boostStartTime"] + (int)template["boost_duration"])) b["bIsBoosted"] = 0;
            switch (command)
            {
                case "/BuildingService/CreateMainBuilding":
                case "/BuildingService/Create":
                case "/BuildingService/CreateInstantly":
                case "/BuildingService/LevelUp":
                case "/BuildingService/LevelUpInstantly":
                    bool instantly = command.EndsWith("Instantly");
                    if (!create && (int)b["bIsBuilding"] == 1) return BuildingFail(BuildingStateInvalid, id);
                    if (id != "MAIN_BUILDING")
                    {
                        if (buildings["MAIN_BUILDING"] == null) return BuildingFail(BuildingsMainBuildingMissing, id);
                        if (create && buildings.Properties().Count(x => (string)x.Value["templateId"] == (string)template["id"]) >= At("max_per_main_building_level", mainLevel)) return BuildingFail(BuildingsMaxQuantityReached, id);
                        if (template["main_building_requeriment"] is JArray req && req.Count > 0 && mainLevel < (int)req[Math.Max(0, Math.Min(next, req.Count - 1))]) return BuildingFail(BuildingsInvalidMainBuildingLevel, id);
                    }
                    if (next > template["build_cost_1"].Count() - 1 || next > template["build_duration"].Count() - 1) return BuildingFail(BuildingsMaxLevelReached, id);
                    int premium = BuildPremium(next);
                    if (instantly ? !Has(PremiumId(), premium) : !Has(Res("build_resource_1", next), At("build_cost_1", next)) || !Has(Res("build_resource_2", next), At("build_cost_2", next)))
                        return BuildingFail(BuildingsNoResources, id);
                    if (instantly) Spend(resources, PremiumId(), premium);
                    else foreach (var k in new[] { "1", "2" })
                        if (Res("build_resource_" + k, next) != "none") Spend(resources, Res("build_resource_" + k, next), At("build_cost_" + k, next));
                    if (b == null) buildings[id] = b = new JObject { ["id"] = id, ["templateId"] = template["id"], ["level"] = -1, ["storedResources"] = 0, ["bIsBoosted"] = 0, ["boostStartTime"] = 0 };
                    b["lastProductionTime"] = b["startBuildTime"] = t;
                    b["bIsBuilding"] = 1;
                    b["bIsBoosted"] = 0;
                    if (instantly || At("build_duration", next) == 0) Finish(b, t);
                    break;
                case "/BuildingService/CancelLevelUp":
                    if ((int)b["bIsBuilding"] == 0) return BuildingFail(BuildingStateInvalid, id);
                    b["bIsBuilding"] = 0;
                    b["lastProductionTime"] = t;
                    foreach (var k in new[] { "1", "2" })
                    {
                        string res = Res("build_resource_" + k, next);
                        int has = (int?)resources[res] ?? 0, capacity = Capacity(buildings, res);
                        if (res != "none") resources[res] = has + At("build_cost_" + k, next) > capacity ? capacity : has + At("build_cost_" + k, next);
                    }
                    if (lvl < 0) buildings.Remove(id);
                    break;
                case "/BuildingService/FinishLevelUp":
                case "/BuildingService/FinishLevelUpInstantly":
                    if ((int)b["bIsBuilding"] == 0) return BuildingFail(BuildingStateInvalid, id);
                    int left = At("build_duration", next) - (t - (int)b["startBuildTime"]);
                    if (command.EndsWith("Instantly") && !Spend(resources, PremiumId(), Premium("time", left))) return BuildingFail(BuildingsNoResources, id);
                    if (!command.EndsWith("Instantly") && left > 0) return BuildingFail(BuildingsInvalidOperation, id);
                    Finish(b, t);
                    break;
                case "/BuildingService/Produce":
                case "/BuildingService/Collect":
                    string resource = Res("resource_produced", lvl);
                    int storage = At("resource_storage", lvl), stored = (int)b["storedResources"], hourly = At("resource_production", lvl);
                    bool whenFull = (bool?)template["produce_when_full"] == true;
                    if (lvl >= 0 && (int)b["bIsBuilding"] == 0 && hourly > 0)
                    {
                        int start = (int)b["lastProductionTime"], boostStart = (int)b["boostStartTime"], boostEnd = boostStart + (int)template["boost_duration"];
                        double production = (t - start) / 3600.0 * hourly + (start >= boostEnd ? 0 : Math.Max(0, Math.Min(t, boostEnd) - Math.Max(start, boostStart)) / 3600.0 * hourly * ((double)template["boost_factor"] - 1));
                        int amount = Math.Min((int)Math.Floor(production), storage - stored - (whenFull ? 0 : (int?)resources[resource] ?? 0));
                        if (production > 0 && (amount > 0 || whenFull))
                        {
                            b["storedResources"] = stored += amount;
                            b["lastProductionTime"] = t - (int)Math.Floor((production - amount) * Math.Ceiling(1 / (hourly / 3600.0)));
                        }
                    }
                    if (command.EndsWith("Collect"))
                    {
                        b["storedResources"] = 0;
                        if (stored + (whenFull ? 0 : (int?)resources[resource] ?? 0) >= storage) b["lastProductionTime"] = t;
                        resources[resource] = ((int?)resources[resource] ?? 0) + stored;
                        produced = stored;
                    }
                    break;
                case "/BuildingService/Boost":
                    if ((int)b["bIsBoosted"] == 1) return BuildingFail(BuildingsInvalidOperation, id);
                    if (!Spend(resources, PremiumId(), At("boost_cost", lvl))) return BuildingFail(BuildingsNoResources, id);
                    b["boostStartTime"] = t;
                    b["bIsBoosted"] = 1;
                    break;
                default:
                    return Fail(NotImplemented);
            }
            var reply = Save(user);
            reply["buildingId"] = id;
            reply["productionValue"] = produced;
            return reply;
        }

        static void Finish(JObject b, int t)
        {
            b["bIsBuilding"] = 0;
            b["lastProductionTime"] = t;
            b["level"] = (int)b["level"] + 1;
        }

        // A resource's storage: what built storage buildings (no production) hold of it, at least the resource's minimum capacity.
        static int Capacity(JObject buildings, string resource)
        {
            int capacity = 0;
            foreach (var b in buildings.Properties().Select(x => (JObject)x.Value).Where(x => (int)x["level"] >= 0))
            {
                var template = StaticData("buildings")?[(string)b["templateId"]];
                int level = Math.Min((int)b["level"], template["resource_production"].Count() - 1);
                if ((string)template["resource_produced"][level] == resource && (int)template["resource_production"][level] == 0) capacity += (int)template["resource_storage"][level];
            }
            return Math.Max(capacity, (int?)StaticData("resources")?[resource]?["min_warehouse_capacity"] ?? 0);
        }

        static JObject BuildingFail(int errorCode, string id)
        {
            var reply = Fail(errorCode);
            reply["message"] = "Building " + id + ": error " + errorCode;
            return reply;
        }

        // Inventories: an item moves from a slot of one inventory to a slot of another (the target's item, if any, goes back to the
        // source slot), swaps within one inventory, or is removed by a quantity (the item and its slot go at zero).
        static JObject Inventories(string command, JObject user, JObject p)
        {
            var dynamicData = (JObject)user["dynamicData"];
            var source = Dict(dynamicData, "inventories")[(string)p["dynamicInventoryId"] ?? ""] as JObject;
            var target = command == "/InventoryService/Move" ? Dict(dynamicData, "inventories")[(string)p["targetInventoryId"] ?? ""] as JObject : source;
            if (source == null || target == null) return Fail(InventoryInvalidInstanceId);
            JObject Slot(JObject inventory, int position) => (inventory["slots"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(s => (int)s["position"] == position);
            void Set(JObject inventory, int position, string itemId)
            {
                var slots = inventory["slots"] as JArray ?? (JArray)(inventory["slots"] = new JArray());
                Slot(inventory, position)?.Remove();
                if (itemId != null) slots.Add(new JObject { ["position"] = position, ["itemId"] = itemId });
            }
            if (command == "/InventoryService/Remove")
            {
                string itemId = (string)p["dynamicItemId"] ?? "";
                var slot = (source["slots"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(s => (string)s["itemId"] == itemId);
                var item = Dict(dynamicData, "items")[itemId] as JObject;
                int quantity = (int?)p["quantity"] ?? 0;
                if (slot == null || item == null) return Fail(InventoryInvalidSlot);
                if ((int)item["quantity"] < quantity) return Fail(ItemsNoQuantity);
                item["quantity"] = (int)item["quantity"] - quantity;
                if ((int)item["quantity"] == 0) { slot.Remove(); ((JObject)dynamicData["items"]).Remove(itemId); }
                return Save(user);
            }
            if (command != "/InventoryService/Move" && command != "/InventoryService/Swap") return Fail(NotImplemented);
            int from = (int?)p["sourceSlotId"] ?? -1, to = (int?)p["targetSlotId"] ?? -1;
            string moved = (string)Slot(source, from)?["itemId"], replaced = (string)Slot(target, to)?["itemId"];
            if (moved == null) return Fail(InventoryInvalidSlot);
            Set(source, from, replaced);
            Set(target, to, moved);
            return Save(user);
        }

        static string ClansFile => Path.Combine(usersDir, "..", "clans.json");

        // Clans kept by the server; the player's clanId, clanName and clanVisuals follow its membership, and the clans the
        // user asked about come back in the dynamic data's "clans".
        static JObject Clans(string command, JObject user, JObject p)
        {
            var player = (JObject)user["player"];
            string clanId = (string)p["clan_id"], myClanId = (string)player["clanId"], me = (string)user["id"];
            var clan = clans[clanId ?? myClanId ?? ""] as JObject;
            var found = new List<JObject>();
            switch (command)
            {
                case "/Clans/Create":
                    var config = StaticData("config")?["config"];
                    string cost = (string)config?["clan_creation_resource"];
                    if (myClanId != null) return Fail(ClanUserAlreadyBelongsToAClan);
                    if (clans.Properties().Any(c => (string)c.Value["name"] == (string)p["name"])) return Fail(ClanCreateNameAlreadyUsed);
                    if (!string.IsNullOrEmpty(cost) && !Spend(Dict(player, "resources"), cost, (int)config["clan_creation_resource_amount"])) return Fail(ClanCreateNotEnoughResources);
                    clans[clanId] = clan = new JObject { ["id"] = clanId, ["name"] = p["name"], ["description"] = p["description"], ["visuals"] = p["visuals"], ["leader"] = me, ["members"] = new JArray() };
                    Join(clan, user);
                    break;
                case "/Clans/Find":
                    found.AddRange(clans.Properties().Select(c => (JObject)c.Value).Where(c => ((string)c["name"] ?? "").IndexOf((string)p["name"] ?? "", StringComparison.OrdinalIgnoreCase) >= 0));
                    break;
                case "/Clans/FindSuggestions":
                    found.AddRange(clans.Properties().Select(c => (JObject)c.Value).Where(c => (string)c["id"] != myClanId).OrderBy(c => c["members"].Count()).Take(10));
                    break;
                case "/Clans/GetInfo":
                    if (clan == null) return Fail(ClanDoesNotExists);
                    break;
                case "/Clans/Join":
                    if (myClanId != null) return Fail(ClanUserAlreadyBelongsToAClan);
                    if (clan == null) return Fail(ClanDoesNotExists);
                    Join(clan, user);
                    break;
                case "/Clans/Leave":
                case "/Clans/Kick":
                    if (clan == null || myClanId != (string)clan["id"]) return Fail(ClanNotInClan);
                    string leaving = command == "/Clans/Leave" ? me : (string)p["member_id"];
                    if (leaving != me && (string)clan["leader"] != me) return Fail(ClanNotEnoughtPermissions);
                    ((JArray)clan["members"]).Where(m => (string)m["id"] == leaving).ToList().ForEach(m => m.Remove());
                    if (users.TryGetValue(leaving ?? "", out var member))
                    {
                        member["player"]["clanId"] = member["player"]["clanName"] = member["player"]["clanVisuals"] = null;
                        member["player"][leaving == me ? "clanLeaveDate" : "clanExpelDate"] = Now();
                        Save(member);
                    }
                    if (!clan["members"].Any()) clans.Remove((string)clan["id"]);
                    else if ((string)clan["leader"] == leaving) clan["leader"] = clan["members"][0]["id"];
                    break;
                case "/Clans/UpdateDetails":
                    if (clan == null) return Fail(ClanNotInClan);
                    if ((string)clan["leader"] != me) return Fail(ClanNotEnoughtPermissions);
                    if (p["description"] != null) clan["description"] = p["description"];
                    if (p["visuals"] != null) clan["visuals"] = p["visuals"];
                    player["clanVisuals"] = clan["visuals"];
                    break;
                default:
                    return Fail(NotImplemented);
            }
            if (clan != null && !command.StartsWith("/Clans/Find") && clans[(string)clan["id"]] != null) found.Add(clan);
            foreach (var c in found) Dict((JObject)user["dynamicData"], "clans")[(string)c["id"]] = c.DeepClone();
            File.WriteAllText(ClansFile, clans.ToString());
            var reply = Save(user);
            reply["clanIds"] = new JArray(found.Select(c => c["id"]).Distinct());
            return reply;
        }

        static void Join(JObject clan, JObject user)
        {
            ((JArray)clan["members"]).Add(new JObject { ["id"] = user["id"] });
            user["player"]["clanId"] = clan["id"];
            user["player"]["clanName"] = clan["name"];
            user["player"]["clanVisuals"] = clan["visuals"];
            Save(user);
        }

        // Friends by nick: an invitation waits in the invited user's record until accepted or cancelled; a gift goes to a friend once a
        // (UTC) day.
        static JObject Friends(string command, JObject user, JObject p)
        {
            string nick = (string)p["nick"], myNick = (string)user["player"]["nick"];
            var other = users.Values.FirstOrDefault(u => u != user && (string)u["player"]["nick"] == nick);
            var friends = Dict(Dict((JObject)user["dynamicData"], "friends"), "friends");
            switch (command)
            {
                case "/Friends/Invite":
                    if (other == null) return Fail(FriendsInvalidUser);
                    if (friends[nick] != null) return Fail(FriendsUserAlreadyFriend);
                    Dict(other, "invitations")[myNick] = user["id"];
                    Post(other, "FRIEND_REQUEST", myNick, null);
                    Save(other);
                    return Save(user);
                case "/Friends/Accept":
                case "/Friends/Cancel":
                    if (other == null || Dict(user, "invitations")[nick] == null) return Fail(FriendsUserNotPending);
                    Dict(user, "invitations").Remove(nick);
                    var inbox = Dict((JObject)user["dynamicData"], "inbox");
                    Dict(inbox, "messages").Remove((string)p["message_id"] ?? "");
                    inbox["message_count"] = inbox["messages"].Count();
                    if (command == "/Friends/Accept")
                    {
                        friends[nick] = Friend(other);
                        Dict(Dict((JObject)other["dynamicData"], "friends"), "friends")[myNick] = Friend(user);
                        Save(other);
                    }
                    return Save(user);
                case "/Friends/Remove":
                    foreach (string removed in p["nicks"] ?? new JArray())
                    {
                        if (!friends.Remove(removed)) return Fail(FriendsNotFriends);
                        var gone = users.Values.FirstOrDefault(u => (string)u["player"]["nick"] == removed);
                        if (gone != null && Dict(Dict((JObject)gone["dynamicData"], "friends"), "friends").Remove(myNick)) Save(gone);
                    }
                    return Save(user);
                case "/Friends/SendGift":
                    if (!(friends[nick] is JObject friend)) return Fail(FriendsNotFriends);
                    if ((int?)Dict(user, "gifts")[nick] == Now() / 86400) return Fail(FriendsTodayMaxFriendsReached);
                    user["gifts"][nick] = Now() / 86400;
                    friend["todayGifted"] = true;
                    return Save(user);
                case "/Friends/Refresh":
                    foreach (var f in friends.Properties().ToList())
                    {
                        var u = users.Values.FirstOrDefault(x => (string)x["player"]["nick"] == f.Name);
                        if (u != null) friends[f.Name] = Friend(u, (int?)Dict(user, "gifts")[f.Name] == Now() / 86400);
                    }
                    user["dynamicData"]["friends"]["last_refresh"] = Now();
                    user["dynamicData"]["friends"]["friendsCount"] = friends.Count;
                    return Save(user);
            }
            return Fail(NotImplemented);
        }

        // Chests of the dynamic data (playerChests; freeChests for /FreeChestsService/) by the static data's chests: opening takes
        // the template's time_to_open from the request's "time"; opening instantly (or finishing early) spends the premium the time
        // left is worth ("time"'s premium_conversion); the chest then goes and its prizes are drawn from the static "gachas" definition
        // named by the template (a weighted chest of the gacha, each prize a random entry of its category, "%a,b" one of a and b,
        // a value in its force_qty range), when the data has one (the definition GachaParser imports: categories and gachas).
        const int ChestsNotEnoughResources = 1801, ChestsInvalidInstanceId = 1813, ChestsInvalidState = 1816, ChestsInvalidTime = 1850;

        static JObject Chests(string command, JObject user, JObject p)
        {
            var chests = Dict((JObject)user["dynamicData"], command.StartsWith("/Free") ? "freeChests" : "playerChests");
            string id = (string)p["id"] ?? "";
            int time = int.TryParse((string)p["time"], out var t) ? t : Now();
            if (!(chests[id] is JObject chest) || !(StaticData("chests")?[(string)chest["templateId"] ?? ""] is JObject template)) return Fail(ChestsInvalidInstanceId);
            bool opening = (bool?)chest["isOpening"] == true;
            int start = opening ? (int)((DateTime)chest["startOpenTime"] - DateTime.UnixEpoch).TotalSeconds : time;
            int left = opening ? start + (int)template["time_to_open"] - time : (int)template["time_to_open"];
            switch (command)
            {
                case "/ChestsService/StartOpen":
                    if (opening) return Fail(ChestsInvalidState);
                    chest["isOpening"] = true;
                    chest["startOpenTime"] = DateTime.UnixEpoch.AddSeconds(time);
                    chest["finishOpenTime"] = DateTime.UnixEpoch.AddSeconds(time + (int)template["time_to_open"]);
                    return Save(user);
                case "/ChestsService/FinishOpen":
                case "/FreeChestsService/FinishOpen":
                    if (!opening) return Fail(ChestsInvalidState);
                    if (left > 0 || time < start) return Fail(ChestsInvalidTime);
                    break;
                case "/ChestsService/OpenInstantly":
                case "/ChestsService/FinishOpenInstantly":
                    if (opening != (command == "/ChestsService/FinishOpenInstantly")) return Fail(ChestsInvalidState);
                    double rate = (double?)StaticData("resources")?["time"]?["premium_conversion"] ?? 0;
                    int price = left <= 0 || rate <= 0 ? 0 : (int)Math.Ceiling(left / rate);
                    if (PremiumId() == null || !Spend(Dict((JObject)user["player"], "resources"), PremiumId(), price)) return Fail(ChestsNotEnoughResources);
                    break;
                default:
                    return Fail(NotImplemented);
            }
            chests.Remove(id);
            return PrizesGiven(user, (string)template["gacha"]);
        }

        // Draws the gacha's prizes, gives them to the user and answers them with the saved user.
        static JObject PrizesGiven(JObject user, string gacha)
        {
            var prizes = Prizes(gacha);
            foreach (var prize in prizes) Give(user, (string)prize["json"], (int)prize["value"]);
            var reply = Save(user);
            reply["prizes"] = prizes;
            return reply;
        }

        static JArray Prizes(string gacha)
        {
            var prizes = new JArray();
            var definition = StaticData("gachas");
            if (!(definition?["gachas"]?[gacha ?? ""] is JArray chests) || chests.Count == 0) return prizes;
            int roll = random.Next(Math.Max(1, chests.Sum(c => (int?)c["weight"] ?? 0))), sum = 0;
            var chosen = chests.FirstOrDefault(c => (sum += (int?)c["weight"] ?? 0) > roll) ?? chests[0];
            foreach (var prize in chosen["prizes"] ?? new JArray())
                for (int i = 0; i < ((int?)prize["qty"] ?? 1); i++)
                {
                    var entries = definition["categories"]?[(string)prize["category"] ?? ""] as JArray;
                    if (entries == null || entries.Count == 0) continue;
                    var entry = (JObject)entries[random.Next(entries.Count)].DeepClone();
                    var choices = ((string)entry["json"] ?? "").TrimStart('%').Split(',');  // "%a,b": one of them
                    entry["json"] = choices[random.Next(choices.Length)];
                    var range = ((string)prize["force_qty"] ?? "1").Split('-').Select(int.Parse).ToArray();
                    prizes.Add(new JObject { ["type"] = entry["type"], ["json"] = entry["json"], ["value"] = random.Next(range[0], range[range.Length - 1] + 1), ["highlight"] = prize["hightlight"] ?? false });
                }
            return prizes;
        }

        // The inbox of the dynamic data: messages the server posts (a friend request on an invitation), each for a week; a claim
        // gives the prizes of the message's gacha and removes it, as a delete does.
        const int InBoxMessageNotFound = 1201;

        static void Post(JObject user, string type, string from, string gacha)
        {
            var messages = Dict(Dict((JObject)user["dynamicData"], "inbox"), "messages");
            string id = "msg" + Guid.NewGuid().ToString("N").Substring(0, 8);
            messages[id] = new JObject { ["id"] = id, ["from"] = from, ["type"] = type, ["expiration"] = Now() + 7 * 86400, ["gacha"] = gacha };
        }

        static JObject InBox(string command, JObject user, JObject p)
        {
            var inbox = Dict((JObject)user["dynamicData"], "inbox");
            var messages = Dict(inbox, "messages");
            foreach (var old in messages.Properties().Where(m => (int?)m.Value["expiration"] < Now()).ToList()) old.Remove();
            var message = messages[(string)p["message_id"] ?? ""] as JObject;
            var prizes = new JArray();
            switch (command)
            {
                case "/InBox/Refresh":
                    inbox["last_refresh"] = Now();
                    break;
                case "/InBox/Claim":
                case "/InBox/Delete":
                    if (message == null) return Fail(InBoxMessageNotFound);
                    if (command == "/InBox/Claim")
                        foreach (var prize in prizes = Prizes((string)message["gacha"])) Give(user, (string)prize["json"], (int)prize["value"]);
                    messages.Remove((string)message["id"]);
                    break;
                default:
                    return Fail(NotImplemented);
            }
            inbox["message_count"] = messages.Count;
            var reply = Save(user);
            reply["prizes"] = prizes;
            return reply;
        }

        // Items by the static data's items: crafting spends, for each of the "quantity" made, the template's crafting_cost of
        // its crafting_currency and its crafting_materials (crafting_amount of each, from the items of that template in the
        // crafting inventory; an emptied one goes), then adds "quantity" of the item with the client's id to that inventory's
        // first free slot; improving spends the materials from the player's items of those templates and raises the item's level.
        const int ItemsInvalidOperation = 302, ItemsInvalidTemplateId = 311, ItemsInvalidInstanceId = 313, ItemsCraftingInsufficientItems = 351,
            ItemsCraftingNotEnoughResources = 353;

        static JObject Items(string command, JObject user, JObject p)
        {
            var dynamicData = (JObject)user["dynamicData"];
            var items = Dict(dynamicData, "items");
            bool craft = command == "/Item/Craft";
            var item = items[(string)(craft ? p["dynamic_id"] : p["Id"]) ?? ""] as JObject;
            var template = StaticData("items")?[(string)(craft ? p["item"] : item?["templateId"]) ?? ""] as JObject;
            if (template == null) return craft ? Fail(ItemsInvalidTemplateId) : Fail(ItemsInvalidInstanceId);
            string inventoryId = craft ? (string)p["craft_inventory"] : null;
            int count = craft ? (int?)p["quantity"] ?? 1 : 1;
            var materials = (template["crafting_materials"] as JArray ?? new JArray()).Select(m => (string)m).ToList();
            if (materials.Count == 0 || materials[0].ToLower().Contains("none")) return Fail(ItemsInvalidOperation);
            var used = materials.Select((m, i) => (item: items.Properties().Select(x => x.Value as JObject)
                .FirstOrDefault(x => (string)x["templateId"] == m && (inventoryId == null || (string)x["inventory"] == inventoryId)), amount: (int)template["crafting_amount"][i] * count)).ToList();
            if (used.Any(u => u.item == null || (int)u.item["quantity"] < u.amount)) return Fail(ItemsCraftingInsufficientItems);
            if (craft && !Spend(Dict((JObject)user["player"], "resources"), (string)template["crafting_currency"], ((int?)template["crafting_cost"] ?? 0) * count))
                return Fail(ItemsCraftingNotEnoughResources);
            UseUp(dynamicData, used);
            if (!craft) item["level"] = ((int?)item["level"] ?? 0) + 1;
            else if (item != null) item["quantity"] = (int)item["quantity"] + count;
            else
            {
                string id = (string)p["dynamic_id"];
                items[id] = new JObject { ["id"] = id, ["templateId"] = template["id"], ["level"] = 0, ["quantity"] = count,
                    ["stats_modified"] = new JArray(), ["stats_modified_values"] = new JArray(), ["inventory"] = inventoryId };
                if (Dict(dynamicData, "inventories")[inventoryId ?? ""] is JObject inventory)
                {
                    var slots = inventory["slots"] as JArray ?? (JArray)(inventory["slots"] = new JArray());
                    int free = Enumerable.Range(0, 1000).First(i => !slots.Any(x => (int)x["position"] == i));
                    slots.Add(new JObject { ["position"] = free, ["itemId"] = id });
                }
            }
            var reply = Save(user);
            reply["model"] = user["player"]; // the item calls read the player as "model"
            return reply;
        }

        // Takes each amount from its item; an item used up leaves the items and its inventory slot.
        static void UseUp(JObject dynamicData, IEnumerable<(JObject item, int amount)> used)
        {
            foreach (var (item, amount) in used)
            {
                item["quantity"] = (int)item["quantity"] - amount;
                if ((int)item["quantity"] > 0) continue;
                Dict(dynamicData, "items").Remove((string)item["id"]);
                foreach (var inventory in Dict(dynamicData, "inventories").Properties().Select(i => i.Value))
                    (inventory["slots"] as JArray)?.OfType<JObject>().FirstOrDefault(x => (string)x["itemId"] == (string)item["id"])?.Remove();
            }
        }

        // A character at its template's max_level evolves into the template's evolution_target (back to level 1), spending the
        // template's evolution_resources (evolution_amounts) and evolution_items (evolution_quantity, from the player's items).
        const int CharacterNoResources = 601, CharacterInvalidDefinition = 603, CharacterMaxLevelNeeded = 605, CharacterInvalidInstanceId = 613;

        static JObject Evolve(JObject user, JObject p)
        {
            var dynamicData = (JObject)user["dynamicData"];
            var resources = Dict((JObject)user["player"], "resources");
            var items = Dict(dynamicData, "items");
            if (!(Dict(dynamicData, "characters").Properties().Select(c => c.Value).FirstOrDefault(c => (string)c["id"] == (string)p["id"]) is JObject character))
                return Fail(CharacterInvalidInstanceId);
            var template = StaticData("characters")?[(string)character["templateId"] ?? ""] as JObject;
            string target = (string)template?["evolution_target"];
            if (string.IsNullOrEmpty(target) || StaticData("characters")[target] == null) return Fail(CharacterInvalidDefinition);
            if (((int?)character["level"] ?? 0) < (int)template["max_level"]) return Fail(CharacterMaxLevelNeeded);
            var costs = (template["evolution_resources"] as JArray ?? new JArray()).Select((r, i) => ((string)r, (int)template["evolution_amounts"][i])).ToList();
            var used = (template["evolution_items"] as JArray ?? new JArray()).Select((t, i) => (item: items.Properties().Select(x => x.Value as JObject)
                .FirstOrDefault(x => (string)x["templateId"] == (string)t), amount: (int)template["evolution_quantity"][i])).ToList();
            if (costs.Any(c => ((int?)resources[c.Item1] ?? 0) < c.Item2) || used.Any(u => u.item == null || (int)u.item["quantity"] < u.amount)) return Fail(CharacterNoResources);
            foreach (var (resource, amount) in costs) Spend(resources, resource, amount);
            UseUp(dynamicData, used);
            character["templateId"] = target;
            character["level"] = 1;
            character["xp"] = 0;
            var reply = Save(user);
            reply["id"] = character["id"];
            return reply;
        }

        // A spin of the static data's "spins": active and within its dates, free once every free_every_minutes, else paid with its
        // resource amount; its prizes are drawn from its gacha (see Prizes) and given.
        const int SpinNotFound = 703, SpinNotEnoughResources = 704, SpinNotActive = 705, SpinInvalidDate = 706;

        static JObject Spin(JObject user, JObject p)
        {
            string id = (string)p["spin"] ?? "";
            if (!(StaticData("spins")?[id] is JObject spin)) return Fail(SpinNotFound);
            if ((bool?)spin["active"] != true) return Fail(SpinNotActive);
            var now = DateTime.UnixEpoch.AddSeconds(Now());
            if (spin["start_date"] != null && now < (DateTime)spin["start_date"] || spin["end_date"] != null && now > (DateTime)spin["end_date"]) return Fail(SpinInvalidDate);
            int every = (int?)spin["free_every_minutes"] ?? 0;
            if (every > 0 && Now() >= ((int?)Dict(user, "free_spins")[id] ?? 0)) user["free_spins"][id] = Now() + every * 60;
            else if (!Spend(Dict((JObject)user["player"], "resources"), (string)spin["resource"], (int?)spin["amount"] ?? 0)) return Fail(SpinNotEnoughResources);
            return PrizesGiven(user, (string)spin["gacha"]);
        }

        static JObject Friend(JObject u, bool gifted = false) => new JObject
        {
            ["Nick"] = u["player"]["nick"], ["Avatar"] = u["player"]["avatar"], ["Level"] = u["player"]["level"] ?? 0,
            ["LastConnection"] = u["last_login"] ?? 0, ["todayGifted"] = gifted
        };

        static bool LinkedTo(JObject u, string socialId) =>
            u["player"]["social_network_data"] is JObject links && links.Properties().Any(l => (string)l.Value["id"] == socialId);

        // Seconds the server's clock runs ahead of the game's (a test's setting: "the time is up"); Start sets it back to 0.
        public static int ClockOffset;

        // The clock runs with the game's time (UnityEngine.Time, moved by the host's frames and `wait`), as the client's
        // ServerTimeController counts it: the real time at Start plus the game time run since.
        static int started;
        static float startedAt;

        static int Now() => started + (int)(UnityEngine.Time.realtimeSinceStartup - startedAt) + ClockOffset;

        static string PremiumId() => StaticData("resources")?.Properties().FirstOrDefault(r => (bool?)r.Value["premium"] == true)?.Name;

        static bool Spend(JObject resources, string id, int amount)
        {
            if (((int?)resources[id] ?? 0) < amount) return false;
            resources[id] = ((int?)resources[id] ?? 0) - amount;
            return true;
        }

        // A resource of the static data goes to the player's resources; anything else (a booster) is an item of the dynamic data.
        static void Give(JObject user, string id, int amount)
        {
            if (Item(user, id) == null && StaticData("boosters")?[id] == null)
            {
                var resources = Dict((JObject)user["player"], "resources");
                resources[id] = ((int?)resources[id] ?? 0) + amount;
                return;
            }
            var item = Item(user, id) ?? (JObject)(Dict((JObject)user["dynamicData"], "items")[id] = new JObject { ["id"] = id, ["templateId"] = id, ["quantity"] = 0 });
            item["quantity"] = (int)item["quantity"] + amount;
        }

        static JObject Item(JObject user, string templateId) =>
            Dict((JObject)user["dynamicData"], "items").Properties().Select(i => i.Value as JObject).FirstOrDefault(i => (string)i?["templateId"] == templateId);

        static JObject Register(JObject p)
        {
            if (MustUpdate(p)) return Fail(ClientVersionRequireUpdate);
            string id = (string)p["id_user"] ?? Guid.NewGuid().ToString("N");
            var player = Shipped("UserModel") ?? new JObject();
            player["id_user"] = id;
            var user = new JObject
            {
                ["id"] = id, ["device"] = p["device"], ["country"] = p["country"], ["player"] = player,
                ["dynamicData"] = Shipped("GameDynamicModel") ?? new JObject(), ["saves"] = new JObject()
            };
            if (user["dynamicData"]["characters"]?["MAIN_PLAYER"] is JObject main) main["id"] = "MAIN_PLAYER-" + id; // the main character's id names its user
            users[id] = user;
            return LoggedIn(user);
        }

        // A client whose version is below "min_client_version" of the server's settings.json (in its data folder, when there is
        // one) must update first.
        const int ClientVersionRequireUpdate = 12;
        static bool MustUpdate(JObject p)
        {
            string file = Path.Combine(Path.GetDirectoryName(usersDir), "settings.json");
            return File.Exists(file) && (double?)p["version"] < (double?)JObject.Parse(File.ReadAllText(file))["min_client_version"];
        }

        static JObject Login(JObject p)
        {
            if (MustUpdate(p)) return Fail(ClientVersionRequireUpdate);
            if (!users.TryGetValue((string)p["id_user"] ?? "", out var user)) return Fail(UnableToLoadUser);
            user["device"] = p["device"];
            return LoggedIn(user);
        }

        // A daily reward quest (goal DAILY_REWARD) is the server's: it is completed once its day has begun.
        static bool Daily(JToken quest) => (string)quest?["goal_parameter"]?.FirstOrDefault() == "DAILY_REWARD";

        // The claimed quest's place in its group goes to the next quest of the static group, or is left empty after the last one;
        // a daily reward is followed by the next day's (the first again after the last), starting at the next UTC midnight.
        static void NextQuest(JObject dynamicData, string groupId, JObject claimed, bool daily)
        {
            var ids = (Dict(dynamicData, "questGroups")[groupId] as JObject)?["quests"] as JArray;
            var groupQuestIds = StaticData("questGroups")?[(string)dynamicData["questGroups"][groupId]?["template_id"] ?? groupId]?["quests"]?.Select(q => (string)q).ToList();
            int at = ids?.Select(q => (string)q).ToList().IndexOf((string)claimed["id"]) ?? -1, next = (groupQuestIds?.IndexOf((string)claimed["template_id"]) ?? -1) + 1;
            if (at < 0 || groupQuestIds == null) return;
            if (next >= groupQuestIds.Count && !daily) { ids.RemoveAt(at); return; }
            string id = groupQuestIds[next % groupQuestIds.Count];
            ids[at] = id;
            Dict(dynamicData, "quests")[id] = new JObject
            {
                ["id"] = id, ["template_id"] = id, ["start_time"] = daily ? (Now() / 86400 + 1) * 86400 : Now(), ["progress"] = new JArray(0f),
                ["visual_progress"] = new JArray(""), ["goal_start_amount"] = new JArray(0), ["goal_completed"] = new JArray(false), ["is_completed"] = false, ["is_claimed"] = false
            };
        }

        static JObject LoggedIn(JObject user)
        {
            user["session"] = Guid.NewGuid().ToString("N");
            user["last_login"] = Now();
            foreach (var quest in Dict((JObject)user["dynamicData"], "quests").Properties().Select(q => (JObject)q.Value))
                if ((bool?)quest["is_completed"] != true && (int?)quest["start_time"] <= Now() && Daily(StaticData("quests")?[(string)quest["template_id"] ?? ""]))
                {
                    quest["is_completed"] = true;
                    quest["goal_completed"] = new JArray(true);
                }
            var reply = Save(user);
            reply["session"] = user["session"];
            if (gameData != null)
            {
                using var md5 = System.Security.Cryptography.MD5.Create();
                reply["gameData"] = gameData;
                reply["gameDataCrc"] = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(Bundle())).Select(b => b.ToString("x2")));
            }
            return reply;
        }

        static JObject Saves(JObject user) => user["saves"] as JObject ?? (JObject)(user["saves"] = new JObject());

        static JObject Dict(JObject model, string key) => model[key] as JObject ?? (JObject)(model[key] = new JObject());

        static JObject Save(JObject user)
        {
            File.WriteAllText(Path.Combine(usersDir, (string)user["id"] + ".json"), user.ToString());
            return Reply(user, null);
        }

        static JObject Reply(JObject user, JObject fields)
        {
            var reply = new JObject { ["result"] = ResultOK, ["errorCode"] = None, ["server_time"] = Now() };
            if (user != null)
            {
                reply["player"] = user["player"];
                reply["dynamicData"] = user["dynamicData"];
            }
            if (fields != null) reply.Merge(fields);
            return reply;
        }

        static JObject Fail(int errorCode) =>
            new JObject { ["result"] = ResultCallError, ["errorCode"] = errorCode, ["server_time"] = Now() };

        // The shipped data the game loads from Resources/Data (e.g. Data/GameStaticModel.json or .bytes).
        static JObject Shipped(string name)
        {
            var dir = Path.Combine(resourcesDir ?? "", "Data", gameData ?? "");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault(f => !f.EndsWith(".meta")) : null;
            return file == null ? null : JObject.Parse(File.ReadAllText(file));
        }

        static JObject StaticData(string key) => (gameData == null ? Shipped("GameStaticModel") : JObject.Parse(Bundle()))?[key] as JObject;

        static string Bundle() => File.ReadAllText(Path.Combine(resourcesDir ?? "", "Bundles", gameData + ".json"));
    }
}
