/*
 * Turns a tournament Condition into one readable, localized sentence. Each set field of the
 * condition adds a formatted phrase from its own localization key. Mod flags are named through the
 * database's mod type list. The joined text is then normalized to lower case with only its first
 * letter capitalized.
 */
using System.Collections.Generic;
using BRINOLIO;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Gameplay.Modules.Mods;
using ME;
using BRINOLIO.Managers.Tournaments;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Database.Tournaments {

    public class TournamentSettingsInfo : DatabaseItem<TournamentSettingsInfo> {

        public const string SEPARATOR_COMMA = ",";
        public const string SEPARATOR_SPACE = " ";

        public LocalizationKey keyConditionGameTime; // {0} - directly to the minutes
        public LocalizationKey keyConditionBreakTime; // {0} - directly to the minutes
        public LocalizationKey keyConditionBreakEvery; // {0} - directly to the number
        public LocalizationKey keyConditionMods; // {0}-- types with format: Conquest, Crazy, Hm. described by conditions
        public LocalizationKey keyConditionModsAny;
        public LocalizationKey keyConditionModsOne; // {0} - for one mode
        public LocalizationKey keyConditionWins; // {0} - directly to the number

        /// <summary>
        /// Fields at zero, or mods at no flags, add nothing, so a default Condition yields an empty
        /// string.
        /// </summary>
        public string GetStringFromCondition(Condition condition) {
            List<string> result = new List<string>();
            if (condition.gameTime > 0) {
                // A comma goes in only when something is already in the list, so the first phrase
                // never starts with one.
                if (result.Count > 0) {
                    result.Add(SEPARATOR_COMMA);
                }
                // Seconds become whole minutes by integer division, so 300 gives 5 and 90 gives 1.
                result.Add(SEPARATOR_SPACE + LocalizationSystem.Get(this.keyConditionGameTime, condition.gameTime / 60));
            }
            if (condition.breakTime > 0) {
                if (result.Count > 0) {
                    result.Add(SEPARATOR_COMMA);
                }
                result.Add(SEPARATOR_SPACE + LocalizationSystem.Get(this.keyConditionBreakTime, condition.breakTime / 60));
            }
            if (condition.breakEvery > 0) {
                // Unlike the other phrases, this one is added without a preceding comma entry.
                result.Add(SEPARATOR_SPACE + LocalizationSystem.Get(this.keyConditionBreakEvery, condition.breakEvery));
            }
            if (condition.mods != 0) {
                // A single set bit means exactly one mod, which gets the one-mod phrase instead of
                // a list.
                if (global::EnumBitmaskExtensions.CountBits((byte)condition.mods) == 1) {
                    string modName = null;
                    var modTypes = DatabaseManager.GetSource(d => d.modTypes);
                    // modName ends up as the name of the last listed mod type that shares a bit
                    // with condition.mods, or null if none does.
                    foreach (var mod in modTypes) {
                        if ((condition.mods & mod) != 0) {
                            modName = LocalizationSystem.Get(DatabaseManager.GetSource(db => db.GetModTypeLocalization(mod)));
                        }
                    }
                    if (result.Count > 0) {
                        result.Add(SEPARATOR_COMMA);
                    }
                    result.Add(SEPARATOR_SPACE + LocalizationSystem.Get(this.keyConditionModsOne, modName));
                } else if (condition.mods != ModType.Any) {
                    List<string> modNames = new List<string>();
                    var modTypes = DatabaseManager.GetSource(d => d.modTypes);
                    foreach (var mod in modTypes) {
                        if ((condition.mods & mod) != 0)
                            modNames.Add(LocalizationSystem.Get(DatabaseManager.GetSource(db => db.GetModTypeLocalization(mod))));
                    }
                    if (result.Count > 0) {
                        result.Add(SEPARATOR_COMMA);
                    }
                    // Names are joined with ", ", so two mods render as something like "Conquest,
                    // Crazy" inside the mods phrase.
                    result.Add(SEPARATOR_SPACE + LocalizationSystem.Get(this.keyConditionMods, string.Join(SEPARATOR_COMMA + SEPARATOR_SPACE, modNames.ToArray())));
                } else {
                    if (result.Count > 0) {
                        result.Add(SEPARATOR_COMMA);
                    }
                    result.Add(SEPARATOR_SPACE + LocalizationSystem.Get(this.keyConditionModsAny));
                }
            }
            if (condition.wins > 0) {
                if (result.Count > 0) {
                    result.Add(SEPARATOR_COMMA);
                }
                result.Add(SEPARATOR_SPACE + LocalizationSystem.Get(this.keyConditionWins, condition.wins));
            }
            // Trim drops the leading space of the first phrase. ToLower also lowercases any
            // capitals inside localized text, mod names included. For example, parts " Game 5
            // min", ",", " Break 1 min" become "Game 5 min, break 1 min".
            return StringUtilities.UppercaseFirst((string.Join("", result.ToArray())).Trim().ToLower());
        }


    }

    
}
