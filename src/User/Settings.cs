/*
 * Holds user settings that are compared, copied and applied to the engine, plus the shared list of
 * selectable screen resolutions. Initialize fills that list from the display, or builds scaled
 * sizes when the display reports none; resolutionIndex then points into it. IsEqualsTo and
 * CopyFrom cover the persisted fields, so a working copy can be edited and checked against the
 * saved one. Apply pushes the values to audio, localization, quality and the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Audio;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.User {
    using Database.Managers;

    [Serializable]
    public class Settings {

        /// <summary>
        /// Serializable copy of a screen mode's width, height and refresh rate, so it can be
        /// stored, compared and copied.
        /// </summary>
        [Serializable]
        public class Resolution {

            public int width;
            public int height;
            public int refreshRate;

            public Resolution() {

            }

            public Resolution(UnityEngine.Resolution resolution) {

                this.width = resolution.width;
                this.height = resolution.height;
                this.refreshRate = resolution.refreshRate;

            }

            public Resolution(Resolution other) {

                this.CopyFrom(other);

            }

            public bool IsEqualsTo(Resolution other) {

                return (
                    this.width == other.width &&
                    this.height == other.height &&
                    this.refreshRate == other.refreshRate
                    );

            }

            public void CopyFrom(Resolution other) {

                this.width = other.width;
                this.height = other.height;
                this.refreshRate = other.refreshRate;

            }

        }

        /// <summary>
        /// Shared by all Settings instances and replaced on each Initialize; resolutionIndex and
        /// GetResolutionList both rely on its order.
        /// </summary>
        public static List<Resolution> resolutions = new List<Resolution>();

        [Serializable]
        public class Broadcasting {

            public bool enableCamera = true;
            public bool enableMicrophone = true;

            public bool IsEquals(Broadcasting other) {

                return (
                    this.enableCamera == other.enableCamera &&
                    this.enableMicrophone == other.enableMicrophone
                );

            }

            public void CopyFrom(Broadcasting other) {

                this.enableCamera = other.enableCamera;
                this.enableMicrophone = other.enableMicrophone;

            }

        }

        public int languageIndex;
        public int qualityIndex;
        /// <summary>
        /// Position in the army percent list: 0 to 3 map to 100%, 75%, 50% and 25%.
        /// </summary>
        public int armyPercentIndex;
        public int resolutionIndex;
        public bool fullscreen = true;

        public float musicVolume = 0.5f;
        public float sfxVolume = 0.75f;

        public Broadcasting broadcasting = new Broadcasting();

        public bool drawTerritories = false;

        public Settings() {



        }

        public Settings(Settings other) {

            this.CopyFrom(other);

        }

        public Settings Initialize() {

            resolutions = new List<Resolution>();
            // Fullscreen is taken from the current screen state only when the display reports
            // modes.
            if (Screen.resolutions != null && Screen.resolutions.Length > 0) {
                fullscreen = Screen.fullScreen;

                for (int i = 0; i < Screen.resolutions.Length; i++) {
                    var res = Screen.resolutions[i];
                    var resolution = new Resolution(res);
                    resolutions.Add(resolution);
                }
            } else {
                float aspectRatio = Screen.width/Screen.height;
                // Fallback sizes as fractions of the current screen size.
                List<float> scaleTo = new List<float> {0.5f, 0.75f, 1};
                if (Screen.width > 1920) {

                    float scaleToFullHd = 1920f / Screen.width;
                    // List.Find returns 0 when nothing matches, so 0 means no existing factor is
                    // within 0.01. For example, width 2560 gives 0.75, which matches; width 2400
                    // gives 0.8, which is added and sorted into 0.5, 0.75, 0.8, 1.
                    var fullHD = scaleTo.Find(scale => Mathf.Abs(scale - scaleToFullHd) < 0.01f);
                    if (fullHD == 0) {
                        scaleTo.Add(scaleToFullHd);
                        scaleTo.Sort();
                    }

                }
                for (int i = 0; i < scaleTo.Count; i++) {
                    // Sizes are truncated to int and use a fixed refresh rate of 30; on a
                    // 2400x1350 screen the 0.8 entry becomes 1920x1080.
                    resolutions.Add(new Resolution {
                        width = (int) (Screen.width * scaleTo[i]),
                        height = (int) (Screen.height * scaleTo[i]),
                        refreshRate = 30,
                    });
                }

            }
            
            return this;            
        }

        /// <summary>
        /// Takes quality and language from what the engine currently uses; the other fields are
        /// left as they are.
        /// </summary>
        public Settings Default() {

            this.qualityIndex = QualitySettings.GetQualityLevel();
            this.languageIndex = LocalizationSystem.GetCurrentLanguageIndex();
            this.fullscreen = true;
            return this;

        }

        private Resolution GetCurrentResolution() {
            // Clamps a stale index into the list, so index 7 with 4 entries selects entry 3.
            // Initialize must fill the list before this runs.
            int resIndex = Mathf.Clamp(resolutionIndex, 0, resolutions.Count - 1);
            return resolutions[resIndex];
        }

        /// <summary>
        /// Compares every field that CopyFrom copies; volumes use exact float equality, so any
        /// slider change counts as a difference.
        /// </summary>
        public bool IsEqualsTo(Settings other) {

            return (
                this.musicVolume == other.musicVolume &&
                this.sfxVolume == other.sfxVolume &&
                this.fullscreen == other.fullscreen &&
                this.qualityIndex == other.qualityIndex &&
                this.resolutionIndex == other.resolutionIndex &&
                this.languageIndex == other.languageIndex &&
                this.armyPercentIndex == other.armyPercentIndex &&
                this.drawTerritories == other.drawTerritories &&
                this.broadcasting.IsEquals(other.broadcasting)
            );

        }

        public void CopyFrom(Settings other) {

            this.qualityIndex = other.qualityIndex;
            this.resolutionIndex = other.resolutionIndex;
            this.fullscreen = other.fullscreen;
            this.musicVolume = other.musicVolume;
            this.sfxVolume = other.sfxVolume;
            this.languageIndex = other.languageIndex;
            this.armyPercentIndex = other.armyPercentIndex;
            this.drawTerritories = other.drawTerritories;

            // Copies into this instance's own Broadcasting object, so the two Settings objects do
            // not share it.
            this.broadcasting.CopyFrom(other.broadcasting);

        }

        /// <summary>
        /// An index outside 0 to 3 yields 0.
        /// </summary>
        public float GetArmyPercent() {

            var percent = 0f;
            switch (this.armyPercentIndex) {

                case 0:
                    percent = 1f;
                    break;
                case 1:
                    percent = 0.75f;
                    break;
                case 2:
                    percent = 0.5f;
                    break;
                case 3:
                    percent = 0.25f;
                    break;
            }

            return percent;

        }

        public static string[] GetArmyPercentList() {

            var output = new[] { "100%", "75%", "50%", "25%" };
            return output;

        }

        public static string[] GetUISizes() {
            var result = new List<string>();
            // Localization keys come from the database map and are translated in order.
            var list = DatabaseManager.GetSource<LocalizationKey[]>((BRINOLIO.Database.DatabaseMap x) => x.keyUISizesMobile);
            for (var i = 0; i < list.Length; ++i) {
                result.Add(LocalizationSystem.Get(list[i]));
            }
            return result.ToArray();
        }

        public static string[] GetQualityList() {

            var output = new List<string>();
            // Quality names are listed in engine order, so a list position equals qualityIndex.
            var qualityNames = QualitySettings.names;
            foreach (var name in qualityNames) {

                output.Add(string.Format("{0}", name));

            }
            return output.ToArray();

        }

        public static string[] GetResolutionList() {

            var output = resolutions;
            // Formats each entry as width x height, in list order, so a list position equals
            // resolutionIndex.
            return output.Select(resolution => string.Format("{0}x{1}", resolution.width, resolution.height)).ToArray();
        }

        public void Apply() {
            var blurShader = Shader.Find("UI/Sprite Blur");
            if (blurShader != null) {
                // A higher quality allows a higher shader LOD: quality 2 gives 400 + 2*100 = 600.
                blurShader.maximumLOD = 400 + qualityIndex*100;
            }

            WindowSystem.SetVolume(ClipType.Music, this.musicVolume);
            WindowSystem.SetVolume(ClipType.SFX, this.sfxVolume);
            LocalizationSystem.SetLanguageIndex(this.languageIndex);
            // Passing false leaves expensive quality changes, such as antialiasing, unapplied.
            QualitySettings.SetQualityLevel(this.qualityIndex, false);
            var res = GetCurrentResolution();
            Screen.SetResolution(res.width, res.height, fullscreen, res.refreshRate);
        }

    }

}
