/*
 * Defines the numeric result codes that calls report, as public static int fields of one class,
 * with the values assigned in its static constructor. The codes are grouped by feature into
 * numeric bands: general and transport results below 100, then blocks of one hundred per feature
 * from 100 to 2050, then wider families at 10000, 20000 and 30000 whose feature areas each take a
 * hundred-wide sub-band. Every value in the table is distinct. Within several feature blocks the
 * last two digits follow a shared pattern, so the same kind of failure lands on the same suffix in
 * different features.
 */
using haxe.lang;
using haxe.root;
using zaltanix;

namespace zaltanix
{
	/// <summary>
	/// Holds no instance state; every code is static, so the constructors exist only so the Haxe
	/// runtime can create the type, and reading a code never needs an instance.
	/// </summary>
	public class ErrorCodes : haxe.lang.HxObject
	{
		/// <summary>
		/// Runs once, before the first access to any field, so every code is set before any caller
		/// can read it. Because the fields are plain static ints and not const, they are not
		/// compile-time constants: they cannot be used as C# case labels or attribute arguments, so
		/// callers compare against them with == or if chains.
		/// </summary>
		static ErrorCodes()
		{
			// None is 99, the top of the general band, not 0. Zero is ResultFatalError and 1 is
			// ResultOK, so a success test must compare with ResultOK; treating zero as success
			// would read a fatal error as success. NotImplemented, at -1, is the only negative
			// code.
			zaltanix.ErrorCodes.None = 99;
			zaltanix.ErrorCodes.NotImplemented = -1;
			zaltanix.ErrorCodes.ResultFatalError = 0;
			zaltanix.ErrorCodes.ResultOK = 1;
			zaltanix.ErrorCodes.ResultCallError = 2;
			zaltanix.ErrorCodes.UnexpectedException = 3;
			zaltanix.ErrorCodes.ConnectionError = 4;
			// General codes run 0 to 6 and then 10 to 13; the numbers 7, 8 and 9 are not assigned
			// in this table.
			zaltanix.ErrorCodes.ErrorDownloadingGameData = 5;
			zaltanix.ErrorCodes.UserBanned = 6;
			zaltanix.ErrorCodes.BadSign = 10;
			zaltanix.ErrorCodes.BadParameters = 11;
			zaltanix.ErrorCodes.ClientVersionRequireUpdate = 12;
			zaltanix.ErrorCodes.ServerUnderMaintenance = 13;
			// Session results take the 100 block: 100 when no session is found and 101 for another
			// device.
			zaltanix.ErrorCodes.ResultSessionNotFound = 100;
			zaltanix.ErrorCodes.ResultSessionAnotherDevice = 101;
			// Buildings take the 200 block. Several feature blocks share digit suffixes: xx00 is
			// the block's None, xx02 InvalidOperation, xx11 InvalidTemplateId, xx13
			// InvalidInstanceId and xx50 InvalidTime. For example, InvalidTemplateId is 211 here,
			// 311 for Items, 611 for Character and 20111 for ZombiesImprovement.
			zaltanix.ErrorCodes.BuildingsNone = 200;
			zaltanix.ErrorCodes.BuildingsNoResources = 201;
			zaltanix.ErrorCodes.BuildingsInvalidOperation = 202;
			zaltanix.ErrorCodes.BuildingsInvalidDefinition = 203;
			zaltanix.ErrorCodes.BuildingsMainBuildingMissing = 204;
			zaltanix.ErrorCodes.BuildingsInvalidMainBuildingLevel = 205;
			zaltanix.ErrorCodes.BuildingsMaxQuantityReached = 206;
			zaltanix.ErrorCodes.BuildingsMaxLevelReached = 207;
			zaltanix.ErrorCodes.BuildingsInvalidTemplateId = 211;
			zaltanix.ErrorCodes.BuildingsNoProduction = 212;
			zaltanix.ErrorCodes.BuildingsInvalidInstanceId = 213;
			// From here, 215 and 216 use the prefix Building, not Buildings, so a search by the
			// plural prefix misses them even though they sit in the 200 block.
			zaltanix.ErrorCodes.BuildingsInvalidId = 214;
			zaltanix.ErrorCodes.BuildingUsedId = 215;
			zaltanix.ErrorCodes.BuildingStateInvalid = 216;
			zaltanix.ErrorCodes.BuildingsWorkerNotAvailable = 217;
			zaltanix.ErrorCodes.BuildingsMaxWorkersUsed = 218;
			// InvalidTime follows the xx50 pattern. Numbers 219 to 249 are unassigned, so the
			// block's codes are not contiguous.
			zaltanix.ErrorCodes.BuildingsInvalidTime = 250;
			// Items take the 300 block; 303 and 305 to 309 are unassigned.
			zaltanix.ErrorCodes.ItemsNone = 300;
			zaltanix.ErrorCodes.ItemsNotStackable = 301;
			zaltanix.ErrorCodes.ItemsInvalidOperation = 302;
			zaltanix.ErrorCodes.ItemsNoQuantity = 304;
			zaltanix.ErrorCodes.ItemsUnknownError = 310;
			zaltanix.ErrorCodes.ItemsInvalidTemplateId = 311;
			zaltanix.ErrorCodes.ItemsInvalidInstanceId = 313;
			// In this block the xx50 InvalidTime code is not the last item code: 351 to 354 add
			// crafting and upgrade failures after it.
			zaltanix.ErrorCodes.ItemsInvalidTime = 350;
			zaltanix.ErrorCodes.ItemsCraftingInsufficientItems = 351;
			zaltanix.ErrorCodes.ItemsSourceItemNotFound = 352;
			zaltanix.ErrorCodes.ItemsCraftingNotEnoughResources = 353;
			zaltanix.ErrorCodes.ItemsNotUpgradable = 354;
			// Skills codes 355 to 358 share the 3xx block with Items instead of having their own
			// hundred. A range test from 300 to 399 for item errors therefore also matches skills
			// codes.
			zaltanix.ErrorCodes.SkillsNone = 355;
			zaltanix.ErrorCodes.SkillsNotUpgradable = 356;
			zaltanix.ErrorCodes.SkillsSourceItemNotFound = 357;
			zaltanix.ErrorCodes.SkillResourceNoQuantity = 358;
			// 400 is the only code in its hundred.
			zaltanix.ErrorCodes.UnableToLoadUser = 400;
			// Inventory takes the 500 block. InventoryFull uses suffix 07, the same suffix as
			// ZombiesRoomFull at 20007.
			zaltanix.ErrorCodes.InventoryNone = 500;
			zaltanix.ErrorCodes.InventoryInvalidItem = 501;
			zaltanix.ErrorCodes.InventoryFull = 507;
			zaltanix.ErrorCodes.InventoryInvalidTemplateId = 511;
			zaltanix.ErrorCodes.InventoryInvalidSlot = 512;
			zaltanix.ErrorCodes.InventoryInvalidInstanceId = 513;
			zaltanix.ErrorCodes.InventoryInvalidTime = 550;
			// Character takes the 600 block; 604, 606 and 608 to 609 are unassigned, and the
			// template, instance and time codes keep the 11, 13 and 50 suffixes.
			zaltanix.ErrorCodes.CharacterNone = 600;
			zaltanix.ErrorCodes.CharacterNoResources = 601;
			zaltanix.ErrorCodes.CharacterNoFragments = 602;
			zaltanix.ErrorCodes.CharacterInvalidDefinition = 603;
			zaltanix.ErrorCodes.CharacterMaxLevelNeeded = 605;
			zaltanix.ErrorCodes.CharacterMaxRarityReached = 607;
			zaltanix.ErrorCodes.CharacterUnknownError = 610;
			zaltanix.ErrorCodes.CharacterInvalidTemplateId = 611;
			zaltanix.ErrorCodes.CharacterInvalidInstanceId = 613;
			zaltanix.ErrorCodes.CharacterInvalidTime = 650;
			// Gacha and spin codes share the 700 block and run without gaps from 700 to 706.
			zaltanix.ErrorCodes.GachaNotFound = 700;
			zaltanix.ErrorCodes.GachaConfigurationNotFound = 701;
			zaltanix.ErrorCodes.SpinsConfigurationNotFound = 702;
			zaltanix.ErrorCodes.SpinNotFound = 703;
			zaltanix.ErrorCodes.SpinNotEnoughResources = 704;
			zaltanix.ErrorCodes.SpinNotActive = 705;
			zaltanix.ErrorCodes.SpinInvalidDate = 706;
			// Store codes in the 800 block interleave two prefixes: InApp uses 800 and 803, and
			// InGame uses 801 and 802.
			zaltanix.ErrorCodes.InAppNotFound = 800;
			zaltanix.ErrorCodes.InGameNotFound = 801;
			zaltanix.ErrorCodes.InGameInsufficientResources = 802;
			zaltanix.ErrorCodes.InAppInvalidReceipt = 803;
			// User profile codes for nicknames, resources and warehouse fill run from 900 to 905.
			zaltanix.ErrorCodes.UsedOrInvalidNick = 900;
			zaltanix.ErrorCodes.UserAlreadyHasNick = 901;
			zaltanix.ErrorCodes.UserUnknownResource = 902;
			zaltanix.ErrorCodes.UserResourcePremiumNotFound = 903;
			zaltanix.ErrorCodes.UserFillWarehouseInsufficientPremium = 904;
			zaltanix.ErrorCodes.UserFillAlreadyMax = 905;
			// 1000 is the only code in its hundred.
			zaltanix.ErrorCodes.ResultBIErrorCreatePlayerError = 1000;
			// Quests begin at 1100 with NotFound; this block has no None code in its base slot.
			zaltanix.ErrorCodes.QuestsNotFound = 1100;
			zaltanix.ErrorCodes.QuestsNotComplete = 1101;
			zaltanix.ErrorCodes.QuestsUnableToClaimUnknown = 1102;
			zaltanix.ErrorCodes.QuestsAlreadyClaimed = 1103;
			// Inbox puts a success code, InBoxOk, in its base slot 1200, and not a None. It is
			// distinct from ResultOK, which is 1, so a test against ResultOK alone does not treat
			// 1200 as success.
			zaltanix.ErrorCodes.InBoxOk = 1200;
			zaltanix.ErrorCodes.InBoxMessageNotFound = 1201;
			zaltanix.ErrorCodes.InBoxMessageHasNoRewards = 1202;
			// Sale codes start at 1301, and 1300 is unassigned.
			zaltanix.ErrorCodes.SaleTierNotFound = 1301;
			zaltanix.ErrorCodes.SaleNotFound = 1302;
			zaltanix.ErrorCodes.SaleIndexInvalid = 1303;
			// Incremental sale codes likewise start at 1401, leaving 1400 unassigned.
			zaltanix.ErrorCodes.IncrementalSaleNotFound = 1401;
			zaltanix.ErrorCodes.IncrementalSaleNotEnoughtResources = 1402;
			zaltanix.ErrorCodes.IncrementalSalePurchaseLimitReached = 1403;
			// Friends codes run without gaps from 1500 to 1507, starting with InvalidUser and not
			// a None.
			zaltanix.ErrorCodes.FriendsInvalidUser = 1500;
			zaltanix.ErrorCodes.FriendsMaxFriendsReached = 1501;
			zaltanix.ErrorCodes.FriendsUserAlreadyFriend = 1502;
			zaltanix.ErrorCodes.FriendsUserAlreadyPending = 1503;
			zaltanix.ErrorCodes.FriendsUserNotPending = 1504;
			zaltanix.ErrorCodes.FriendsOtherMaxFriendsReached = 1505;
			zaltanix.ErrorCodes.FriendsNotFriends = 1506;
			zaltanix.ErrorCodes.FriendsTodayMaxFriendsReached = 1507;
			// Combat log codes run from 1600 to 1603.
			zaltanix.ErrorCodes.CombatLogNone = 1600;
			zaltanix.ErrorCodes.CombatLogInvalidRevengeId = 1601;
			zaltanix.ErrorCodes.CombatLogCombatCannotBeAvenged = 1602;
			zaltanix.ErrorCodes.CombatLogRevengeInvalidOpponent = 1603;
			// Clan codes run without gaps from 1700 to 1710.
			zaltanix.ErrorCodes.ClanNone = 1700;
			zaltanix.ErrorCodes.ClanCreateInvalidName = 1701;
			zaltanix.ErrorCodes.ClanCreateNameAlreadyUsed = 1702;
			zaltanix.ErrorCodes.ClanCreateNotEnoughLevel = 1703;
			zaltanix.ErrorCodes.ClanCreateNotEnoughResources = 1704;
			zaltanix.ErrorCodes.ClanUserAlreadyBelongsToAClan = 1705;
			zaltanix.ErrorCodes.ClanUserMustWaitAfterJoinOrBeExpelled = 1706;
			zaltanix.ErrorCodes.ClanNotInClan = 1707;
			zaltanix.ErrorCodes.ClanNotEnoughtPermissions = 1708;
			zaltanix.ErrorCodes.ClanDoesNotExists = 1709;
			zaltanix.ErrorCodes.ClanJoinMemberLimitReached = 1710;
			// Chests use the 1800 block with the shared suffixes: 00, 11, 13 and 50, plus 16 for
			// an invalid state.
			zaltanix.ErrorCodes.ChestsNone = 1800;
			zaltanix.ErrorCodes.ChestsNotEnoughResources = 1801;
			zaltanix.ErrorCodes.ChestsInvalidTemplateId = 1811;
			zaltanix.ErrorCodes.ChestsInvalidInstanceId = 1813;
			zaltanix.ErrorCodes.ChestsInvalidState = 1816;
			zaltanix.ErrorCodes.ChestsInvalidTime = 1850;
			// Social network link codes run from 1900 to 1902.
			zaltanix.ErrorCodes.SocialNetworkLinkNone = 1900;
			zaltanix.ErrorCodes.SocialNetworkLinkAlreadyExists = 1901;
			zaltanix.ErrorCodes.SocialNetworkLinkDoesNotExist = 1902;
			// Skin uses the shared 00, 02, 11 and 50 suffixes in the 2000 block. 2050 is the
			// highest code below the 10000 family.
			zaltanix.ErrorCodes.SkinNone = 2000;
			zaltanix.ErrorCodes.SkinInvalidOperation = 2002;
			zaltanix.ErrorCodes.SkinInvalidTemplateId = 2011;
			zaltanix.ErrorCodes.SkinInvalidTime = 2050;
			// The Rings family starts at 10000. Its level codes fill 10000 to 10003, with no None
			// in the base slot, and each later area takes its own hundred: arena 10100, merchant
			// 10200, bosses 10300 and explorer 10400.
			zaltanix.ErrorCodes.RingsLevelNotFound = 10000;
			zaltanix.ErrorCodes.RingsNotEnoughEnergy = 10001;
			zaltanix.ErrorCodes.RingsLevelNotStarted = 10002;
			zaltanix.ErrorCodes.RingsInvalidCharacterCount = 10003;
			zaltanix.ErrorCodes.RingsArenaTooManyCharacters = 10100;
			zaltanix.ErrorCodes.RingsArenaInvalidCharacter = 10101;
			zaltanix.ErrorCodes.RingsFatalMainCharacterNotFound = 10102;
			zaltanix.ErrorCodes.RingsArenaTooSoonToRefresh = 10103;
			zaltanix.ErrorCodes.RingsArenaRivalNotFound = 10104;
			zaltanix.ErrorCodes.RingsArenaRivalAlreadyDefeated = 10105;
			zaltanix.ErrorCodes.RingsArenaRivalVengeanceAlreadyDone = 10106;
			zaltanix.ErrorCodes.RingsArenaNotEnougTickets = 10107;
			zaltanix.ErrorCodes.RingsArenaNotPrepared = 10108;
			zaltanix.ErrorCodes.RingsMerchantAlreadyBought = 10200;
			zaltanix.ErrorCodes.RingsMerchantInsufficientResoruces = 10201;
			zaltanix.ErrorCodes.RingsMerchantNotFound = 10202;
			zaltanix.ErrorCodes.RingsDynamicMerchantNotFound = 10203;
			zaltanix.ErrorCodes.RingsMerchantItemNotFound = 10204;
			zaltanix.ErrorCodes.RingsUnableToProcessItemType = 10205;
			// This name begins with Rign, not Rings, so a search by the Rings prefix does not find
			// it, although its value 10206 lies in the merchant sub-band.
			zaltanix.ErrorCodes.RignsItemTypeProcessorFailed = 10206;
			// Like InBoxOk, the bosses sub-band puts a success code in its base slot 10300,
			// separate from ResultOK.
			zaltanix.ErrorCodes.RingsBossesOk = 10300;
			zaltanix.ErrorCodes.RingsBossesInsufficentResources = 10301;
			zaltanix.ErrorCodes.RingsBossesInvalidBoss = 10302;
			zaltanix.ErrorCodes.RingsBossesAlreadyInvoked = 10303;
			// Explorer codes run without gaps from 10400 to 10406. Its InvalidTime is 10403, not
			// the xx50 suffix that other blocks use.
			zaltanix.ErrorCodes.RingsExplorerNone = 10400;
			zaltanix.ErrorCodes.RingsExplorerAlreadySended = 10401;
			zaltanix.ErrorCodes.RingsExplorerInsufficentResources = 10402;
			zaltanix.ErrorCodes.RingsExplorerInvalidTime = 10403;
			zaltanix.ErrorCodes.RingsExplorerInvalidWatchVideo = 10404;
			zaltanix.ErrorCodes.RingsExplorerMaxLevelReached = 10405;
			zaltanix.ErrorCodes.RingsExplorerMaxVideosReached = 10406;
			// The Zombies family starts at 20000, and each area takes a hundred: room 20000,
			// improvement 20100, battle 20200, squad 20300, PVE 20400, miscellaneous 20500, event
			// 20600 and item 20700. Room and improvement keep the shared 00, 11, 13 and 50
			// suffixes.
			zaltanix.ErrorCodes.ZombiesRoomNone = 20000;
			zaltanix.ErrorCodes.ZombiesRoomInvalidOperation = 20002;
			zaltanix.ErrorCodes.ZombiesRoomFull = 20007;
			zaltanix.ErrorCodes.ZombiesRoomInvalidTemplateId = 20011;
			zaltanix.ErrorCodes.ZombiesRoomInvalidSlot = 20012;
			zaltanix.ErrorCodes.ZombiesRoomInvalidInstanceId = 20013;
			// Layout failures for rooms fill 20017 to 20021, between the shared 13 suffix and the
			// room level codes at 20024 and 20025.
			zaltanix.ErrorCodes.ZombiesRoomInvalidLayoutNotPlaced = 20017;
			zaltanix.ErrorCodes.ZombiesRoomInvalidLayoutPlaceUsed = 20018;
			zaltanix.ErrorCodes.ZombiesRoomInvalidLayoutUnreachable = 20019;
			zaltanix.ErrorCodes.ZombiesRoomInvalidLayoutNeedsFoundations = 20020;
			zaltanix.ErrorCodes.ZombiesRoomInvalidLayoutOrchard = 20021;
			zaltanix.ErrorCodes.ZombiesRoomLevelNotDefined = 20024;
			zaltanix.ErrorCodes.ZombiesRoomIsBeingBuilt = 20025;
			zaltanix.ErrorCodes.ZombiesRoomInvalidTime = 20050;
			// Improvement codes add layout and placement checks from 20117 to 20127, and the
			// shared 11, 13 and 50 suffixes still hold.
			zaltanix.ErrorCodes.ZombiesImprovementNone = 20100;
			zaltanix.ErrorCodes.ZombiesImprovementInvalidTemplateId = 20111;
			zaltanix.ErrorCodes.ZombiesImprovementInvalidInstanceId = 20113;
			zaltanix.ErrorCodes.ZombiesImprovementInvalidRoom = 20117;
			zaltanix.ErrorCodes.ZombiesImprovementNotInitialized = 20118;
			zaltanix.ErrorCodes.ZombiesImprovementInvalidIndex = 20119;
			zaltanix.ErrorCodes.ZombiesImprovementDuplicatedIndex = 20120;
			zaltanix.ErrorCodes.ZombiesImprovementInvalidPosition = 20121;
			zaltanix.ErrorCodes.ZombiesImprovementWithoutRoom = 20122;
			zaltanix.ErrorCodes.ZombiesImprovementNotEnoughRoomLevel = 20123;
			zaltanix.ErrorCodes.ZombiesImprovementLevelNotDefined = 20124;
			zaltanix.ErrorCodes.ZombiesImprovementNotEnoughResources = 20125;
			zaltanix.ErrorCodes.ZombiesImprovementInvalidLayoutPlaceUsed = 20126;
			zaltanix.ErrorCodes.ZombiesImprovementInvalidLayoutPosition = 20127;
			zaltanix.ErrorCodes.ZombiesImprovementInvalidTime = 20150;
			// Battle codes fill 20200 to 20211, and 20250 keeps the xx50 time slot.
			zaltanix.ErrorCodes.ZombiesBattleNone = 20200;
			zaltanix.ErrorCodes.ZombiesBattleInvalidRival = 20201;
			zaltanix.ErrorCodes.ZombiesBattleAttackingHimself = 20202;
			zaltanix.ErrorCodes.ZombiesBattleEmptyBaseCamp = 20203;
			zaltanix.ErrorCodes.ZombiesBattleInvalidWarehouse = 20204;
			zaltanix.ErrorCodes.ZombiesBattleTooManyWarehouses = 20205;
			zaltanix.ErrorCodes.ZombiesBattleEnoughResources = 20206;
			zaltanix.ErrorCodes.ZombiesBattleNoPlunderingRule = 20207;
			zaltanix.ErrorCodes.ZombiesBattleNonPlunderableResource = 20208;
			zaltanix.ErrorCodes.ZombiesBattleInvalidRoom = 20209;
			zaltanix.ErrorCodes.ZombiesBattleInvalidVictoryData = 20210;
			zaltanix.ErrorCodes.ZombiesBattleInvalidBattleToken = 20211;
			zaltanix.ErrorCodes.ZombiesBattleInvalidTime = 20250;
			// Squad has only 20300, 20306 and 20307.
			zaltanix.ErrorCodes.ZombiesSquadNone = 20300;
			zaltanix.ErrorCodes.ZombiesSquadMaxReached = 20306;
			zaltanix.ErrorCodes.ZombiesSquadTooBig = 20307;
			// PVE uses 20400 to 20402 and the xx50 time slot at 20450.
			zaltanix.ErrorCodes.ZombiesPVENone = 20400;
			zaltanix.ErrorCodes.ZombiesPVEChapterOrLevelNotDefined = 20401;
			zaltanix.ErrorCodes.ZombiesPVEWrongProgress = 20402;
			zaltanix.ErrorCodes.ZombiesPVEInvalidTime = 20450;
			// 20501 and 20502 sit in a sub-band with no 20500 base code.
			zaltanix.ErrorCodes.ZombiesNotEnoughEnergy = 20501;
			zaltanix.ErrorCodes.ZombiesFreeBuilderAlreadyClaimed = 20502;
			// Event codes run without gaps from 20600 to 20608.
			zaltanix.ErrorCodes.ZombiesEventNone = 20600;
			zaltanix.ErrorCodes.ZombiesEventNotEnoughResources = 20601;
			zaltanix.ErrorCodes.ZombiesEventInvalidToken = 20602;
			zaltanix.ErrorCodes.ZombiesEventDoesNotExist = 20603;
			zaltanix.ErrorCodes.ZombiesEventInvalidScore = 20604;
			zaltanix.ErrorCodes.ZombiesEventNotEnoughLevel = 20605;
			zaltanix.ErrorCodes.ZombiesEventNotStarted = 20606;
			zaltanix.ErrorCodes.ZombiesEventNotFinished = 20607;
			zaltanix.ErrorCodes.ZombiesEventAlreadyFinished = 20608;
			// Item codes for the Zombies family run from 20700 to 20703.
			zaltanix.ErrorCodes.ZombiesItemNone = 20700;
			zaltanix.ErrorCodes.ZombiesItemMaxLevelReached = 20701;
			zaltanix.ErrorCodes.ZombiesItemNoFragments = 20702;
			zaltanix.ErrorCodes.ZombiesItemNoResources = 20703;
			// The Killshow family has no code at 30000. Cards start at 30100 with the shared 00,
			// 11, 13 and 50 suffixes, plus 07 for max level and 10 for an unknown error, the same
			// 10 suffix used by Items (310) and Character (610).
			zaltanix.ErrorCodes.KillshowCardsNone = 30100;
			zaltanix.ErrorCodes.KillshowCardsNotEnoughResources = 30101;
			zaltanix.ErrorCodes.KillshowCardsNotEnoughFragments = 30102;
			zaltanix.ErrorCodes.KillshowCardsMaxLevelReached = 30107;
			zaltanix.ErrorCodes.KillshowCardsUnknownError = 30110;
			zaltanix.ErrorCodes.KillshowCardsInvalidTemplateId = 30111;
			zaltanix.ErrorCodes.KillshowCardsInvalidInstanceId = 30113;
			zaltanix.ErrorCodes.KillshowCardsInvalidTime = 30150;
			// The matchmaking codes start at 30201 and are spelled with a lowercase k, so a
			// case-sensitive lookup by field name must use killshow, not Killshow.
			zaltanix.ErrorCodes.killshowMatchmakingInvalidUserId = 30201;
			zaltanix.ErrorCodes.killshowMatchmakingInvalidBattleId = 30202;
			zaltanix.ErrorCodes.killshowMatchmakingInvalidTime = 30250;
		}
		
		/// <summary>
		/// The EmptyObject overload does not call the shared constructor body. For this class both
		/// paths leave the instance unchanged, since no instance fields exist.
		/// </summary>
		public ErrorCodes(haxe.lang.EmptyObject empty)
		{
		}
		
		
		/// <summary>
		/// Delegates to the static constructor body, which is empty here, so constructing an
		/// instance has no effect on any code.
		/// </summary>
		public ErrorCodes()
		{
			zaltanix.ErrorCodes.__hx_ctor_zaltanix_ErrorCodes(this);
		}
		
		
		public static   void __hx_ctor_zaltanix_ErrorCodes(zaltanix.ErrorCodes __hx_this)
		{
		}
		
		
		/// <summary>
		/// Each code is a public static field that is not readonly. Any assignment anywhere changes
		/// the value for every reader in the process, and code that runs before the static
		/// constructor finishes cannot see a different value, because the runtime completes type
		/// initialization first.
		/// </summary>
		public static   int None;
		
		public static   int NotImplemented;
		
		public static   int ResultFatalError;
		
		public static   int ResultOK;
		
		public static   int ResultCallError;
		
		public static   int UnexpectedException;
		
		public static   int ConnectionError;
		
		public static   int ErrorDownloadingGameData;
		
		public static   int UserBanned;
		
		/// <summary>
		/// BadSign and the following general codes start at 10, after the gap that follows
		/// UserBanned at 6.
		/// </summary>
		public static   int BadSign;
		
		public static   int BadParameters;
		
		public static   int ClientVersionRequireUpdate;
		
		public static   int ServerUnderMaintenance;
		
		public static   int ResultSessionNotFound;
		
		public static   int ResultSessionAnotherDevice;
		
		public static   int BuildingsNone;
		
		public static   int BuildingsNoResources;
		
		public static   int BuildingsInvalidOperation;
		
		public static   int BuildingsInvalidDefinition;
		
		public static   int BuildingsMainBuildingMissing;
		
		public static   int BuildingsInvalidMainBuildingLevel;
		
		public static   int BuildingsMaxQuantityReached;
		
		public static   int BuildingsMaxLevelReached;
		
		public static   int BuildingsInvalidTemplateId;
		
		public static   int BuildingsNoProduction;
		
		public static   int BuildingsInvalidInstanceId;
		
		public static   int BuildingsInvalidId;
		
		public static   int BuildingUsedId;
		
		public static   int BuildingStateInvalid;
		
		public static   int BuildingsWorkerNotAvailable;
		
		public static   int BuildingsMaxWorkersUsed;
		
		public static   int BuildingsInvalidTime;
		
		public static   int ItemsNone;
		
		public static   int ItemsNotStackable;
		
		public static   int ItemsInvalidOperation;
		
		public static   int ItemsNoQuantity;
		
		public static   int ItemsUnknownError;
		
		public static   int ItemsInvalidTemplateId;
		
		public static   int ItemsInvalidInstanceId;
		
		public static   int ItemsInvalidTime;
		
		public static   int ItemsCraftingInsufficientItems;
		
		public static   int ItemsSourceItemNotFound;
		
		public static   int ItemsCraftingNotEnoughResources;
		
		public static   int ItemsNotUpgradable;
		
		public static   int SkillsNone;
		
		public static   int SkillsNotUpgradable;
		
		public static   int SkillsSourceItemNotFound;
		
		public static   int SkillResourceNoQuantity;
		
		public static   int UnableToLoadUser;
		
		public static   int InventoryNone;
		
		public static   int InventoryInvalidItem;
		
		public static   int InventoryFull;
		
		public static   int InventoryInvalidTemplateId;
		
		public static   int InventoryInvalidSlot;
		
		public static   int InventoryInvalidInstanceId;
		
		public static   int InventoryInvalidTime;
		
		public static   int CharacterNone;
		
		public static   int CharacterNoResources;
		
		public static   int CharacterNoFragments;
		
		public static   int CharacterInvalidDefinition;
		
		public static   int CharacterMaxLevelNeeded;
		
		public static   int CharacterMaxRarityReached;
		
		public static   int CharacterUnknownError;
		
		public static   int CharacterInvalidTemplateId;
		
		public static   int CharacterInvalidInstanceId;
		
		public static   int CharacterInvalidTime;
		
		public static   int GachaNotFound;
		
		public static   int GachaConfigurationNotFound;
		
		public static   int SpinsConfigurationNotFound;
		
		public static   int SpinNotFound;
		
		public static   int SpinNotEnoughResources;
		
		public static   int SpinNotActive;
		
		public static   int SpinInvalidDate;
		
		public static   int InAppNotFound;
		
		public static   int InGameNotFound;
		
		public static   int InGameInsufficientResources;
		
		public static   int InAppInvalidReceipt;
		
		public static   int UsedOrInvalidNick;
		
		public static   int UserAlreadyHasNick;
		
		public static   int UserUnknownResource;
		
		public static   int UserResourcePremiumNotFound;
		
		public static   int UserFillWarehouseInsufficientPremium;
		
		public static   int UserFillAlreadyMax;
		
		public static   int ResultBIErrorCreatePlayerError;
		
		public static   int QuestsNotFound;
		
		public static   int QuestsNotComplete;
		
		public static   int QuestsUnableToClaimUnknown;
		
		public static   int QuestsAlreadyClaimed;
		
		/// <summary>
		/// InBoxOk is declared with the failure codes; its value, not its position, marks it as the
		/// inbox success result.
		/// </summary>
		public static   int InBoxOk;
		
		public static   int InBoxMessageNotFound;
		
		public static   int InBoxMessageHasNoRewards;
		
		public static   int SaleTierNotFound;
		
		public static   int SaleNotFound;
		
		public static   int SaleIndexInvalid;
		
		public static   int IncrementalSaleNotFound;
		
		public static   int IncrementalSaleNotEnoughtResources;
		
		public static   int IncrementalSalePurchaseLimitReached;
		
		public static   int FriendsInvalidUser;
		
		public static   int FriendsMaxFriendsReached;
		
		public static   int FriendsUserAlreadyFriend;
		
		public static   int FriendsUserAlreadyPending;
		
		public static   int FriendsUserNotPending;
		
		public static   int FriendsOtherMaxFriendsReached;
		
		public static   int FriendsNotFriends;
		
		public static   int FriendsTodayMaxFriendsReached;
		
		public static   int CombatLogNone;
		
		public static   int CombatLogInvalidRevengeId;
		
		public static   int CombatLogCombatCannotBeAvenged;
		
		public static   int CombatLogRevengeInvalidOpponent;
		
		public static   int ClanNone;
		
		public static   int ClanCreateInvalidName;
		
		public static   int ClanCreateNameAlreadyUsed;
		
		public static   int ClanCreateNotEnoughLevel;
		
		public static   int ClanCreateNotEnoughResources;
		
		public static   int ClanUserAlreadyBelongsToAClan;
		
		public static   int ClanUserMustWaitAfterJoinOrBeExpelled;
		
		public static   int ClanNotInClan;
		
		public static   int ClanNotEnoughtPermissions;
		
		public static   int ClanDoesNotExists;
		
		public static   int ClanJoinMemberLimitReached;
		
		public static   int ChestsNone;
		
		public static   int ChestsNotEnoughResources;
		
		public static   int ChestsInvalidTemplateId;
		
		public static   int ChestsInvalidInstanceId;
		
		public static   int ChestsInvalidState;
		
		public static   int ChestsInvalidTime;
		
		public static   int SocialNetworkLinkNone;
		
		public static   int SocialNetworkLinkAlreadyExists;
		
		public static   int SocialNetworkLinkDoesNotExist;
		
		public static   int SkinNone;
		
		public static   int SkinInvalidOperation;
		
		public static   int SkinInvalidTemplateId;
		
		public static   int SkinInvalidTime;
		
		public static   int RingsLevelNotFound;
		
		public static   int RingsNotEnoughEnergy;
		
		public static   int RingsLevelNotStarted;
		
		public static   int RingsInvalidCharacterCount;
		
		public static   int RingsArenaTooManyCharacters;
		
		public static   int RingsArenaInvalidCharacter;
		
		public static   int RingsFatalMainCharacterNotFound;
		
		public static   int RingsArenaTooSoonToRefresh;
		
		public static   int RingsArenaRivalNotFound;
		
		public static   int RingsArenaRivalAlreadyDefeated;
		
		public static   int RingsArenaRivalVengeanceAlreadyDone;
		
		public static   int RingsArenaNotEnougTickets;
		
		public static   int RingsArenaNotPrepared;
		
		public static   int RingsMerchantAlreadyBought;
		
		public static   int RingsMerchantInsufficientResoruces;
		
		public static   int RingsMerchantNotFound;
		
		public static   int RingsDynamicMerchantNotFound;
		
		public static   int RingsMerchantItemNotFound;
		
		public static   int RingsUnableToProcessItemType;
		
		public static   int RignsItemTypeProcessorFailed;
		
		/// <summary>
		/// RingsBossesOk is the second base-slot success code, alongside InBoxOk; code that maps
		/// results to success needs to list both as well as ResultOK.
		/// </summary>
		public static   int RingsBossesOk;
		
		public static   int RingsBossesInsufficentResources;
		
		public static   int RingsBossesInvalidBoss;
		
		public static   int RingsBossesAlreadyInvoked;
		
		public static   int RingsExplorerNone;
		
		public static   int RingsExplorerAlreadySended;
		
		public static   int RingsExplorerInsufficentResources;
		
		public static   int RingsExplorerInvalidTime;
		
		public static   int RingsExplorerInvalidWatchVideo;
		
		public static   int RingsExplorerMaxLevelReached;
		
		public static   int RingsExplorerMaxVideosReached;
		
		public static   int ZombiesRoomNone;
		
		public static   int ZombiesRoomInvalidOperation;
		
		public static   int ZombiesRoomFull;
		
		public static   int ZombiesRoomInvalidTemplateId;
		
		public static   int ZombiesRoomInvalidSlot;
		
		public static   int ZombiesRoomInvalidInstanceId;
		
		public static   int ZombiesRoomInvalidLayoutNotPlaced;
		
		public static   int ZombiesRoomInvalidLayoutPlaceUsed;
		
		public static   int ZombiesRoomInvalidLayoutUnreachable;
		
		public static   int ZombiesRoomInvalidLayoutNeedsFoundations;
		
		public static   int ZombiesRoomInvalidLayoutOrchard;
		
		public static   int ZombiesRoomLevelNotDefined;
		
		public static   int ZombiesRoomIsBeingBuilt;
		
		public static   int ZombiesRoomInvalidTime;
		
		public static   int ZombiesImprovementNone;
		
		public static   int ZombiesImprovementInvalidTemplateId;
		
		public static   int ZombiesImprovementInvalidInstanceId;
		
		public static   int ZombiesImprovementInvalidRoom;
		
		public static   int ZombiesImprovementNotInitialized;
		
		public static   int ZombiesImprovementInvalidIndex;
		
		public static   int ZombiesImprovementDuplicatedIndex;
		
		public static   int ZombiesImprovementInvalidPosition;
		
		public static   int ZombiesImprovementWithoutRoom;
		
		public static   int ZombiesImprovementNotEnoughRoomLevel;
		
		public static   int ZombiesImprovementLevelNotDefined;
		
		public static   int ZombiesImprovementNotEnoughResources;
		
		public static   int ZombiesImprovementInvalidLayoutPlaceUsed;
		
		public static   int ZombiesImprovementInvalidLayoutPosition;
		
		public static   int ZombiesImprovementInvalidTime;
		
		public static   int ZombiesBattleNone;
		
		public static   int ZombiesBattleInvalidRival;
		
		public static   int ZombiesBattleAttackingHimself;
		
		public static   int ZombiesBattleEmptyBaseCamp;
		
		public static   int ZombiesBattleInvalidWarehouse;
		
		public static   int ZombiesBattleTooManyWarehouses;
		
		public static   int ZombiesBattleEnoughResources;
		
		public static   int ZombiesBattleNoPlunderingRule;
		
		public static   int ZombiesBattleNonPlunderableResource;
		
		public static   int ZombiesBattleInvalidRoom;
		
		public static   int ZombiesBattleInvalidVictoryData;
		
		public static   int ZombiesBattleInvalidBattleToken;
		
		public static   int ZombiesBattleInvalidTime;
		
		public static   int ZombiesSquadNone;
		
		public static   int ZombiesSquadMaxReached;
		
		public static   int ZombiesSquadTooBig;
		
		public static   int ZombiesPVENone;
		
		public static   int ZombiesPVEChapterOrLevelNotDefined;
		
		public static   int ZombiesPVEWrongProgress;
		
		public static   int ZombiesPVEInvalidTime;
		
		public static   int ZombiesNotEnoughEnergy;
		
		public static   int ZombiesFreeBuilderAlreadyClaimed;
		
		public static   int ZombiesEventNone;
		
		public static   int ZombiesEventNotEnoughResources;
		
		public static   int ZombiesEventInvalidToken;
		
		public static   int ZombiesEventDoesNotExist;
		
		public static   int ZombiesEventInvalidScore;
		
		public static   int ZombiesEventNotEnoughLevel;
		
		public static   int ZombiesEventNotStarted;
		
		public static   int ZombiesEventNotFinished;
		
		public static   int ZombiesEventAlreadyFinished;
		
		public static   int ZombiesItemNone;
		
		public static   int ZombiesItemMaxLevelReached;
		
		public static   int ZombiesItemNoFragments;
		
		public static   int ZombiesItemNoResources;
		
		public static   int KillshowCardsNone;
		
		public static   int KillshowCardsNotEnoughResources;
		
		public static   int KillshowCardsNotEnoughFragments;
		
		public static   int KillshowCardsMaxLevelReached;
		
		public static   int KillshowCardsUnknownError;
		
		public static   int KillshowCardsInvalidTemplateId;
		
		public static   int KillshowCardsInvalidInstanceId;
		
		public static   int KillshowCardsInvalidTime;
		
		/// <summary>
		/// These three fields differ from the Killshow card fields only by the case of the first
		/// letter, which C# treats as distinct identifiers.
		/// </summary>
		public static   int killshowMatchmakingInvalidUserId;
		
		public static   int killshowMatchmakingInvalidBattleId;
		
		/// <summary>
		/// This is the last code in the table; 30250 keeps the xx50 time suffix within the 30200
		/// sub-band.
		/// </summary>
		public static   int killshowMatchmakingInvalidTime;
	}
}
