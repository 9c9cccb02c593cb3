/*
 * Builds the hero roster by merging the local hero database with the server's hero list, then
 * serves lookups over that roster. InitializeLate waits for the server response, keeps only heroes
 * the server knows, and sorts them by order index. Database heroes with negative client ids are
 * appended at the end, unlocked and without souls. The static getters read items, so they give
 * meaningful results only after InitializeLate has finished.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.ServerApi;
using Serialization;
using UnityEngine;

#endregion

namespace BRINOLIO.Managers
{
    /// <summary>
    ///     Manager works with online database
    /// </summary>
    public class HeroesManager : BaseManager<HeroesManager>
    {
        #region Variables

        /// <summary>
        ///     Heroes local Database
        /// </summary>
        public HeroInfo[] heroes;

        /// <summary>
        /// Only filled in once InitializeLate has finished.
        /// </summary>
        public HeroItem[] items;

        #endregion

        #region Methods

        #region Override

        public override IEnumerator InitializeLate(Action callback)
        {
            heroes = DatabaseManager.GetFiltered<HeroInfo>();
            var loaded = false;


            // The response arrives asynchronously, so the coroutine polls the loaded flag every
            // frame below. On error the flag stays false and GameManager.RaiseError is called.
            NetworkManager.GetHeroesList(response =>
            {
                if (!response.WithError())
                {
                    items = new HeroItem[heroes.Length];
                    for (var i = 0; i < items.Length; i++)
                    {
                        var heroDbInfo = heroes[i];
                        var heroOnlineInfo =
                            response.data.heroes.FirstOrDefault(item => item.clientId == heroDbInfo.clientId);
                        if (heroOnlineInfo != null)
                        {
                            items[i] = new HeroItem(heroDbInfo, heroOnlineInfo.unlocked, heroOnlineInfo.souls);
                        }
                        else
                        {
                            // Heroes that the server did not return get an empty item, whose null
                            // info gets it dropped by the filter below.
                            items[i] = new HeroItem();
                        }
                    }
                    items = items.Where(item => item.info != null).ToArray();
                    loaded = true;
                }
                else
                {
                    Debug.LogError(response.error.text);
                    GameManager.RaiseError(response);
                }
            });

            while (!loaded)
            {
                yield return 0;
            }

            var result = items.OrderBy(x => x.info.orderIndex).ToList();

            // Heroes with negative client ids come from the database alone and are added after
            // sorting, so they always sit at the end of the list.
            var neutralHeroes = heroes.Where(x => x.clientId < 0);
            foreach (var neutralHero in neutralHeroes)
            {
                result.Add(new HeroItem(neutralHero, true, null));
            }

            items = result.ToArray();
            yield return base.InitializeLate(callback);
        }

        #endregion

        public static HeroItem GetRandomItem()
        {
            // Picks only items that have info and at least one skill.
            var heroItems = GetItems(x => x.info != null && x.info.skills.Length > 0);
            return heroItems[UnityEngine.Random.Range(0, heroItems.Length)];
        }

        /// <summary>
        /// Follows the nextLevel chain level minus one steps; for level 3 that is two steps. If the
        /// chain is shorter, it stops at the last level and returns that. Levels of one or below
        /// return the base info, and an unknown clientId returns null.
        /// </summary>
        public static HeroInfo GetInfo(int clientId, int level)
        {
            var item = GetItem(clientId);
            if (item == null)
            {
                return null;
            }

            var target = level - 1;
            var info = item.info;
            var currentLevel = 0;
            while (currentLevel < target && info.nextLevel != null)
            {
                info = info.nextLevel;
                currentLevel++;
            }

            if (currentLevel == target)
            {
                return info;
            }

            return info;
        }

        /// <summary>
        /// Returns the first item with a matching clientId, or null.
        /// </summary>
        public static HeroItem GetItem(int clientId)
        {
            return instance.items.FirstOrDefault(item => item.info.clientId == clientId);
        }

        /// <summary>
        /// Locked means not free to play; neutral heroes are therefore never included.
        /// </summary>
        public static HeroItem[] GetLockedItems()
        {
            return GetItems(x => !x.canPlayForFree).ToArray();
        }

        public static HeroItem[] GetItems()
        {
            return instance.items;
        }

        public static HeroItem[] GetItems(Func<HeroItem, bool> predicate)
        {
            return instance.items.Where(predicate).ToArray();
        }

        #endregion

        #region Types

        [Serializable]
        public class HeroItem
        {
            #region Variables

            [SerializationLink] public HeroInfo info;

            public bool canPlayForFree;
            public int[] souls;

            #endregion

            #region Methods

            public HeroItem()
            {
            }

            public HeroItem(HeroInfo info, bool canPlayForFree = false, int[] souls = null)
            {
                this.info = info;
                this.canPlayForFree = canPlayForFree;
                this.souls = souls;
            }

            /// <summary>
            /// Uses level directly as the array index. For example, with three entries, levels 0 to
            /// 2 return values and level 3 returns -1. Null souls also return -1.
            /// </summary>
            public int GetSoulsByLevel(int level)
            {
                var index = level;
                if (souls != null && index >= 0 && index < souls.Length)
                {
                    return souls[index];
                }

                return -1;
            }

            #endregion
        }

        #endregion
    }
}
