/*
 * Defines generic database item bases that add a localized title and three icon slots to
 * DatabaseItem<T>, plus a subclass that adds a description key. Each GetIcon picks the slot for
 * the requested size and falls back to the normal slot, so an item with only a normal icon still
 * shows one at every size. The resource-backed variant does the same selection over ResourceAuto
 * fields instead of sprites.
 */
using System.Xml.Serialization;
using BRINOLIO.Gameplay.Modules.Mods;
using ME;
using BRINOLIO.Database.Managers;
using BRINOLIO.MapEditor;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Managers;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.Gameplay.Scene.Shadows;

namespace BRINOLIO.Database {
    public class DatabaseItemBaseInfo<T> : DatabaseItem<T> where T : ScriptableObject {

        [Header("Info")]
        public LocalizationKey title;

        [Header("Icons")]
        [SerializeField] private Sprite iconSmall;
        [SerializeField] private Sprite icon;
        [SerializeField] private Sprite iconLarge;

        /// <summary>
        /// A size outside the three cases leaves icon null and so also ends in the fallback below.
        /// Example: Large with iconLarge unassigned returns the normal icon.
        /// </summary>
        public Sprite GetIcon(IconSize size) {
            
            var icon = (Sprite)null;
            switch (size) {
                
                case IconSize.Small: {
                    
                    icon = this.iconSmall;
                    break;
                    
                }
                
                case IconSize.Normal: {
                    
                    icon = this.icon;
                    break;

                }

                case IconSize.Large: {
                    
                    icon = this.iconLarge;
                    break;
                    
                }

            }

            // For a Sprite this is Unity's null check, so a missing asset reference also falls
            // back; the result is still null when the normal slot is empty too.
            if (icon == null) {

                icon = this.icon;

            }
            return icon;

        }

    }

    public class DatabaseItemResourceBaseInfo<T> : DatabaseItem<T> where T : ScriptableObject {

        [Header("Info")]
        public LocalizationKey title;

        [Header("Icons")]
        [SerializeField] private ResourceAuto iconSmall;
        [SerializeField] private ResourceAuto icon;
        [SerializeField] private ResourceAuto iconLarge;

        /// <summary>
        /// Same size selection and fallback to the normal slot as the Sprite version above.
        /// </summary>
        public ResourceAuto GetIcon(IconSize size) {
            
            var icon = (ResourceAuto)null;
            switch (size) {
                
                case IconSize.Small: {
                    
                    icon = this.iconSmall;
                    break;
                    
                }
                
                case IconSize.Normal: {
                    
                    icon = this.icon;
                    break;

                }

                case IconSize.Large: {
                    
                    icon = this.iconLarge;
                    break;
                    
                }

            }

            if (icon == null) {

                icon = this.icon;

            }
            return icon;

        }

    }

    public class DatabaseItemInfo<T> : DatabaseItemBaseInfo<T> where T : ScriptableObject {

        [Header("Description")]
        public LocalizationKey description;

    }

}
// Holoville/Game/Plugins/Database.cs
