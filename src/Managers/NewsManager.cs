/*
 * Loads the news list once after authentication and keeps only the items meant for the current UI
 * language. It then decides whether the first item is new by comparing its seenIndex with the
 * value stored in PlayerPrefs. Listeners added through RegisterForNew get that flag when loading
 * finishes, and get false when SetRead is called. The static accessors read from the singleton
 * instance.
 */
using System;
using System.Collections;
using System.Linq;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers {
    public class NewsManager : BaseManager<NewsManager> {
        public NewsResponseTO news;
        public bool hasNew = false;
        Action<bool> onNewChangedEvent;

        public override IEnumerator InitializeAfterAuth(Action callback) {
			// Set in the response callback even when the request fails, so the wait loop below
			// always ends and base initialization still runs.
			bool loaded = false;
            NetworkManager.GetNews(delegate (ResponseData<NewsResponseTO> data) {
                if (!data.WithError()) {
                    this.news = data.data;
                    FilterByLocalizations(this.news);
                    bool newHasNew = false;
                    // Example: the stored value is -1 when nothing was saved yet, so a first item
                    // with seenIndex 7 makes newHasNew true.
                    var seenIndex = PlayerPrefs.GetInt("News.SeenIndex", -1);
                    var firstItem = this.news.items.FirstOrDefault();
                    if (firstItem != null) {
                        newHasNew = seenIndex != firstItem.seenIndex;
                        // The stored index is updated as soon as news loads, so the next session
                        // reports nothing new unless a different first item arrives, even if
                        // SetRead was never called.
                        PlayerPrefs.SetInt("News.SeenIndex", firstItem.seenIndex);
                        Debug.Log("NewsManager: " + newHasNew + ", " + firstItem.seenIndex + ", " + seenIndex);
                        hasNew = newHasNew;
                    }

                    // When the filtered list is empty, listeners receive false while hasNew keeps
                    // its previous value.
                    if (onNewChangedEvent != null) {
                        onNewChangedEvent.Invoke(newHasNew);
                    }
                }
                loaded = true;
            });
            
			while (!loaded) {
				yield return false;
            }
            yield return base.InitializeAfterAuth(callback);
		}

        /// <summary>
        /// An include list takes priority: an item with includeLocalizations shows only for the
        /// listed languages, and its exclude list is ignored. An item without one is hidden only if
        /// its exclude list names the language. The language is compared as the lower-cased enum
        /// name.
        /// </summary>
        public static void FilterByLocalizations(NewsResponseTO data) {
            var lang = LocalizationSystem.GetCurrentLanguage().ToString().ToLower();
            data.items = data.items.Where(x => {
                if (x.includeLocalizations != null) {
                    if (x.includeLocalizations.Contains(lang)) {
                        return true;
                    }
                    return false;
                } else if (x.excludeLocalizations != null && x.excludeLocalizations.Contains(lang)) {
                    return false;
                }
                return true;
            }).ToArray();
        }

        public static void RegisterForNew(Action<bool> onNewChanged) {
            BaseManager<NewsManager>.instance.onNewChangedEvent += onNewChanged;
        }

        public static void UnregisterForNew(Action<bool> onNewChanged) {
            BaseManager<NewsManager>.instance.onNewChangedEvent -= onNewChanged;
        }

        public static NewsResponseTO GetNews() {
            return instance.news;
        }

        public static NewsResponseItemTO GetFirst() {
            // Returns null when filtering left no items.
            return instance.news.items.FirstOrDefault();
        }

        public static void SetRead() {
            instance.hasNew = false;
            if (BaseManager<NewsManager>.instance.onNewChangedEvent != null) {
                BaseManager<NewsManager>.instance.onNewChangedEvent.Invoke(false);
            }
        }

        public static bool HasNew() {
            return instance.hasNew;
        }
    }
}
