/*
 * Maps the game's achievement names to SIC_AC_ identifiers through the same IBadges lookup that
 * BadgesDispatcher uses. It covers the same 47 names as AndroidBadges, and an unmatched name
 * yields null, so the dispatcher sends nothing. DIBadgesInstaller binds AndroidBadges rather than
 * this class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.idlecats
{
    class IOSBadges : IBadges
    {
        static Dictionary<string, int> badgesDictionary;

        public IOSBadges()
        {

        }

        /// <summary>
        /// Each name returns a different SIC_AC_ string, numbered 1 to 47 with no repeats. The
        /// numbers do not follow case order, so each pair must be edited on its own rather than
        /// renumbered in sequence.
        /// </summary>
        public string GetBadgeId(string name)
        {
            // Matching is ordinal and case-sensitive, and a null name matches no case.
            switch (name)
            {
                case "TOMATO_1":
                    return "SIC_AC_29";

                case "TOMATO_2":
                    return "SIC_AC_30";

                case "TOMATO_3":
                    return "SIC_AC_31";

                case "TOMATO_4":
                    return "SIC_AC_32";

                case "TOMATO_5":
                    return "SIC_AC_33";

                case "TOMATO_7":
                    return "SIC_AC_34";

                case "TOMATO_9":
                    return "SIC_AC_35";

                // TOMATO_MAX and the banana, coconut and watermelon entries jump between numbers:
                // BANANA_FARM returns SIC_AC_40 while BANANA_2 returns SIC_AC_36.
                case "TOMATO_MAX":
                    return "SIC_AC_43";

                case "BANANA_FARM":
                    return "SIC_AC_40";

                case "BANANA_2":
                    return "SIC_AC_36";

                case "BANANA_4":
                    return "SIC_AC_37";

                case "BANANA_7":
                    return "SIC_AC_38";

                case "BANANA_10":
                    return "SIC_AC_39";

                case "BANANA_MAX":
                    return "SIC_AC_44";

                case "COCONUT_FARM":
                    return "SIC_AC_41";

                case "COCONUT_MAX":
                    return "SIC_AC_45";

                case "WATERMELON_FARM":
                    return "SIC_AC_42";

                case "WATERMELON_MAX":
                    return "SIC_AC_46";

                case "FRUITS_MAX":
                    return "SIC_AC_47";

                case "CASH_MONEY_1":
                    return "SIC_AC_23";

                case "CASH_MONEY_2":
                    return "SIC_AC_24";

                case "CASH_MONEY_3":
                    return "SIC_AC_25";

                case "CASH_MONEY_4":
                    return "SIC_AC_26";

                case "CASH_MONEY_5":
                    return "SIC_AC_27";

                case "CASH_MONEY_6":
                    return "SIC_AC_28";

                // FARM_PLANTS_1 pairs with SIC_AC_1, yet FARM_PLANTS_2 onward continue at
                // SIC_AC_17.
                case "FARM_PLANTS_1":
                    return "SIC_AC_1";

                case "FARM_PLANTS_2":
                    return "SIC_AC_17";

                case "FARM_PLANTS_3":
                    return "SIC_AC_18";

                case "FARM_PLANTS_4":
                    return "SIC_AC_19";

                case "FARM_PLANTS_5":
                    return "SIC_AC_20";

                case "FARM_PLANTS_6":
                    return "SIC_AC_21";

                case "FARM_PLANTS_7":
                    return "SIC_AC_22";

                // The twelve farm tier cases take the consecutive run SIC_AC_5 to SIC_AC_16.
                case "FARM_TIER_1":
                    return "SIC_AC_5";

                case "FARM_TIER_2":
                    return "SIC_AC_6";

                case "FARM_TIER_3":
                    return "SIC_AC_7";

                case "FARM_TIER_4":
                    return "SIC_AC_8";

                case "FARM_TIER_5":
                    return "SIC_AC_9";

                case "FARM_TIER_6":
                    return "SIC_AC_10";

                case "FARM_TIER_7":
                    return "SIC_AC_11";

                case "FARM_TIER_8":
                    return "SIC_AC_12";

                case "FARM_TIER_9":
                    return "SIC_AC_13";

                case "FARM_TIER_10":
                    return "SIC_AC_14";

                case "FARM_TIER_11":
                    return "SIC_AC_15";

                case "FARM_TIER_ALL":
                    return "SIC_AC_16";

                case "RESEARCH_AMOUNT":
                    return "SIC_AC_2";

                case "INFINITY_SEEDS":
                    return "SIC_AC_4";

                case "BIRD_CATCH":
                    return "SIC_AC_3";
            }

            // Null tells BadgesDispatcher to skip the report.
            return null;
        }
    }
}
