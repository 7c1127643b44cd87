/*
 * Translates the game's internal achievement names into the identifiers sent to the Android
 * achievement service. BadgesDispatcher reaches GetBadgeId through the IBadges binding made in
 * DIBadgesInstaller. It drops any report whose id comes back null or empty, so a new achievement
 * on the game side only takes effect once a matching case exists here. No per-call state is kept,
 * and each lookup is an independent string switch.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;

namespace zaltanix.idlecats
{
    class AndroidBadges : IBadges
    {
        static Dictionary<string, int> badgesDictionary;

        public AndroidBadges()
        {

        }

        /// <summary>
        /// Every listed case returns the name with ANDROID_ACHIEVEMENT_ID_ in front, so
        /// "FARM_TIER_3" yields "ANDROID_ACHIEVEMENT_ID_FARM_TIER_3". The 47 cases are written out
        /// one by one, so that prefix rule applies only to names that already have their own case.
        /// </summary>
        public string GetBadgeId(string name)
        {
            // String switch matching is ordinal and case-sensitive: "tomato_1" matches nothing,
            // and a null name also falls through every case to the final return null.
            switch(name)
            {
                // Tomato steps run 1 to 5, then 7, 9 and MAX; a name such as "TOMATO_6" has no
                // case and returns null.
                case "TOMATO_1":
                return "ANDROID_ACHIEVEMENT_ID_TOMATO_1";

                case "TOMATO_2":
                return "ANDROID_ACHIEVEMENT_ID_TOMATO_2";

                case "TOMATO_3":
                return "ANDROID_ACHIEVEMENT_ID_TOMATO_3";

                case "TOMATO_4":
                return "ANDROID_ACHIEVEMENT_ID_TOMATO_4";

                case "TOMATO_5":
                return "ANDROID_ACHIEVEMENT_ID_TOMATO_5";

                case "TOMATO_7":
                return "ANDROID_ACHIEVEMENT_ID_TOMATO_7";

                case "TOMATO_9":
                return "ANDROID_ACHIEVEMENT_ID_TOMATO_9";

                case "TOMATO_MAX":
                return "ANDROID_ACHIEVEMENT_ID_TOMATO_MAX";

                // Banana entries begin with BANANA_FARM and then steps 2, 4, 7, 10 and MAX;
                // callers must use exactly these suffixes.
                case "BANANA_FARM":
                return "ANDROID_ACHIEVEMENT_ID_BANANA_FARM";

                case "BANANA_2":
                return "ANDROID_ACHIEVEMENT_ID_BANANA_2";

                case "BANANA_4":
                return "ANDROID_ACHIEVEMENT_ID_BANANA_4";

                case "BANANA_7":
                return "ANDROID_ACHIEVEMENT_ID_BANANA_7";

                case "BANANA_10":
                return "ANDROID_ACHIEVEMENT_ID_BANANA_10";

                case "BANANA_MAX":
                return "ANDROID_ACHIEVEMENT_ID_BANANA_MAX";

                case "COCONUT_FARM":
                return "ANDROID_ACHIEVEMENT_ID_COCONUT_FARM";

                case "COCONUT_MAX":
                return "ANDROID_ACHIEVEMENT_ID_COCONUT_MAX";

                case "WATERMELON_FARM":
                return "ANDROID_ACHIEVEMENT_ID_WATERMELON_FARM";

                case "WATERMELON_MAX":
                return "ANDROID_ACHIEVEMENT_ID_WATERMELON_MAX";

                case "FRUITS_MAX":
                return "ANDROID_ACHIEVEMENT_ID_FRUITS_MAX";

                // CASH_MONEY covers 1 to 6 and FARM_PLANTS covers 1 to 7; a higher number such as
                // "CASH_MONEY_7" reaches return null.
                case "CASH_MONEY_1":
                return "ANDROID_ACHIEVEMENT_ID_CASH_MONEY_1";

                case "CASH_MONEY_2":
                return "ANDROID_ACHIEVEMENT_ID_CASH_MONEY_2";

                case "CASH_MONEY_3":
                return "ANDROID_ACHIEVEMENT_ID_CASH_MONEY_3";

                case "CASH_MONEY_4":
                return "ANDROID_ACHIEVEMENT_ID_CASH_MONEY_4";

                case "CASH_MONEY_5":
                return "ANDROID_ACHIEVEMENT_ID_CASH_MONEY_5";

                case "CASH_MONEY_6":
                return "ANDROID_ACHIEVEMENT_ID_CASH_MONEY_6";

                case "FARM_PLANTS_1":
                return "ANDROID_ACHIEVEMENT_ID_FARM_PLANTS_1";

                case "FARM_PLANTS_2":
                return "ANDROID_ACHIEVEMENT_ID_FARM_PLANTS_2";

                case "FARM_PLANTS_3":
                return "ANDROID_ACHIEVEMENT_ID_FARM_PLANTS_3";

                case "FARM_PLANTS_4":
                return "ANDROID_ACHIEVEMENT_ID_FARM_PLANTS_4";

                case "FARM_PLANTS_5":
                return "ANDROID_ACHIEVEMENT_ID_FARM_PLANTS_5";

                case "FARM_PLANTS_6":
                return "ANDROID_ACHIEVEMENT_ID_FARM_PLANTS_6";

                case "FARM_PLANTS_7":
                return "ANDROID_ACHIEVEMENT_ID_FARM_PLANTS_7";

                // Farm tiers cover 1 to 11 plus FARM_TIER_ALL, twelve cases in all, each following
                // the same prefix rule.
                case "FARM_TIER_1":
                return "ANDROID_ACHIEVEMENT_ID_FARM_TIER_1";

                case "FARM_TIER_2":
                return "ANDROID_ACHIEVEMENT_ID_FARM_TIER_2";

                case "FARM_TIER_3":
                return "ANDROID_ACHIEVEMENT_ID_FARM_TIER_3";

                case "FARM_TIER_4":
                return "ANDROID_ACHIEVEMENT_ID_FARM_TIER_4";

                case "FARM_TIER_5":
                return "ANDROID_ACHIEVEMENT_ID_FARM_TIER_5";

                case "FARM_TIER_6":
                return "ANDROID_ACHIEVEMENT_ID_FARM_TIER_6";

                case "FARM_TIER_7":
                return "ANDROID_ACHIEVEMENT_ID_FARM_TIER_7";

                case "FARM_TIER_8":
                return "ANDROID_ACHIEVEMENT_ID_FARM_TIER_8";

                case "FARM_TIER_9":
                return "ANDROID_ACHIEVEMENT_ID_FARM_TIER_9";

                case "FARM_TIER_10":
                return "ANDROID_ACHIEVEMENT_ID_FARM_TIER_10";

                case "FARM_TIER_11":
                return "ANDROID_ACHIEVEMENT_ID_FARM_TIER_11";

                case "FARM_TIER_ALL":
                return "ANDROID_ACHIEVEMENT_ID_FARM_TIER_ALL";

                case "RESEARCH_AMOUNT":
                return "ANDROID_ACHIEVEMENT_ID_RESEARCH_AMOUNT";

                case "INFINITY_SEEDS":
                return "ANDROID_ACHIEVEMENT_ID_INFINITY_SEEDS";

                case "BIRD_CATCH":
                return "ANDROID_ACHIEVEMENT_ID_BIRD_CATCH";
            }

            // BadgesDispatcher tests for this null with string.IsNullOrEmpty, so an unmatched name
            // makes both unlock and increment return without contacting the service.
            return null;
        }
    }
}
