/*
 * Carries an error's code, key, text and obj, and derives a localization key from them.
 */
namespace BRINOLIO.ServerApi
{
    using System;
    using UnityEngine.UI.Windows.Plugins.Localization;

    public class Error
    {
        public ErrorCode code;
        public string key;
        public string text;
        public string obj;

        /// <summary>
        /// Uses the key with its dots replaced by pipes when key is non-null, and otherwise the
        /// code's name. For example, key "shop.noGold" gives "Errors|shop|noGold".
        /// </summary>
        public LocalizationKey GetLocalizationKey()
        {
            return new LocalizationKey(string.Format("Errors|{0}", (object) ((this.key != null) ? this.key.Replace('.', '|') : this.code.ToString())));
        }
    }
}
