/*
 * Runs a spinning wheel whose outcome comes from the server. SetInfo picks the layout that fits
 * the given heroes, fills it and starts the first spin with DoSpin. DoSpin asks NetworkManager for
 * a result, charges gems, may credit gold, and then calls DoSpin(heroId, gold) to aim the wheel at
 * a sector of the winning hero. LateUpdate drives Arrange, which eases the rotation each frame
 * and, when the animation ends, passes the item under the container's up direction to
 * OnSpinCompleted. That handler offers a respin and the close button; DoRespin repeats the server
 * spin and DoClose calls the callback given to SetInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UI = UnityEngine.UI;
using UI_W = UnityEngine.UI.Windows;
using UI_WP = UnityEngine.UI.Windows.Plugins;
using UI_WT = UnityEngine.UI.Windows.Types;
using UI_WC = UnityEngine.UI.Windows.Components;
using UI_WE = UnityEngine.UI.Windows.Extensions;
using UI_A = UnityEngine.Animations;
using UnityEngine;

namespace BRINOLIO.UI.Mobile.Multiplayer.Roulette.Components
{
    using UI_WP_L = UI_WP.Localization;
    using BRINOLIO.Database;
    using BRINOLIO.Managers;
    using System.Linq;
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.UI.Mobile.Components;
    using ME;

    public class RouletteComponent : UI_W.WindowComponent
    {
		// Serializable
		[System.Serializable]
        public class Layout
        {

            public int items;
            public int groupCount;
            public RouletteLayoutComponent container;

        }

        /// <summary>
        /// Length of one spin animation in seconds; Arrange advances angleTimer by deltaTime
        /// divided by this value.
        /// </summary>
        public float spinTime = 3.0f;
        /// <summary>
        /// Whole turns added to each target angle; with 3, a landing sector of 30 to 60 degrees
        /// becomes a target between 1110 and 1140.
        /// </summary>
        public int circleSpinVisualCount = 3;
        public Layout[] layouts;
        /// <summary>
        /// Transform rotated about the Z axis by angle; its up vector decides which item the wheel
        /// landed on.
        /// </summary>
        public UnityEngine.Transform container;
        public float angle;
        public float fromAngle;
        public float toAngle;
        /// <summary>
        /// Animation progress from 0 to 1; a value of 1 or more means no spin is running, which
        /// both Arrange and DoSpin(heroId, gold) test.
        /// </summary>
        public float angleTimer;
        /// <summary>
        /// Set from the server's step after each spin and then incremented in DoSpin(heroId, gold).
        /// </summary>
        public int spinCount;

        public UnityEngine.Sprite goldIcon;

        public UI_WC.LinkerComponent loaderLinker;

        public UI_WC.LinkerComponent respinButtonLinker;
	    private BRINOLIO.UI.Mobile.Components.CostButtonComponent respinButton;

        public UI_WC.LinkerComponent closeButtonLinker;
        private UI_WC.ButtonComponent closeButton;

        private RouletteLayoutComponent currentLayout;
        private System.Action<RouletteItemComponent> onElementSelected;
        private System.Action callback;
        /// <summary>
        /// Gem cost of the next respin, taken from the server's nextGems and reset to 0 by SetInfo.
        /// </summary>
        private int nextCost;
        /// <summary>
        /// Winning client id of the current spin, or 0 when no item in the layout carries it.
        /// </summary>
        private int resultClientId;
        private int resultGold;

        public override void OnInit()
        {
            base.OnInit();

            this.respinButtonLinker.Get(ref this.respinButton);
            this.respinButton.SetCallback(this.DoRespin);
            // Both buttons and the loader stay hidden when the component first shows; later steps
            // of a spin show them.
            this.respinButtonLinker.showOnStart = false;

            this.closeButtonLinker.Get(ref this.closeButton);
            this.closeButton.SetCallback(this.DoClose);
            this.closeButtonLinker.showOnStart = false;

            this.loaderLinker.showOnStart = false;
        }

        public void SetInfo(HeroInfo[] heroInfos, System.Action callback)
        {
            this.callback = callback;
            this.nextCost = 0;
            this.spinCount = 0;

            // Counts distinct client ids; a layout is chosen only if its groupCount equals this
            // count.
            var distinct = heroInfos.Select(x => x.clientId).Distinct();
            var distinctCount = distinct.Count();

            for (int i = 0; i < this.layouts.Length; ++i)
            {
                // Every layout is hidden first, so at most the chosen one is visible afterwards.
                this.layouts[i].container.Hide();
            }

            for (int i = 0; i < this.layouts.Length; ++i)
            {
                var layout = this.layouts[i];
                // Takes the first layout that accepts this many heroes, or any count when items is
                // 0, and has a matching groupCount; if none matches, currentLayout keeps its
                // previous value.
                if (layout.items == 0 || layout.items == heroInfos.Length)
                {
                    if (layout.groupCount == distinctCount)
                    {
                        this.currentLayout = layout.container;
                        // Heroes are ordered by how often their client id appears, most frequent
                        // first with ties in input order, and then only one is kept per client id.
                        // For client ids 5, 7, 5, 9, 5, 7 this gives 5, 7, 9.
                        // RouletteLayoutComponent.SetInfo indexes this array by its own item
                        // index, so the layout must have no more items than there are distinct
                        // client ids.
                        this.currentLayout.SetInfo(heroInfos.OrderByDescending(x =>
                         {
                             return heroInfos.Count(y => {
                                 return y.clientId == x.clientId;
                             });
                         }).Distinct(new HeroInfoComparer()).ToArray(), this.goldIcon);
                        this.currentLayout.Show();

                        break;
                    }
                }
            }

            // The first spin starts right away, and the response subtracts whatever gem amount the
            // server reports.
            this.DoSpin();
        }

        public void SetCallback(System.Action<RouletteItemComponent> onElementSelected)
        {
            this.onElementSelected = onElementSelected;
        }

        /// <summary>
        /// Called every frame from LateUpdate; it does nothing without a layout or when no spin is
        /// running.
        /// </summary>
        public void Arrange()
        {
            if (this.currentLayout == null) return;

            if (this.angleTimer >= 1.0f) return;
            // With spinTime 3 at 60 frames per second, each frame adds about 0.0056, so a spin
            // lasts about 180 frames.
            this.angleTimer += Time.deltaTime / this.spinTime;
            // Eases from fromAngle over the full change, toAngle minus fromAngle, with angleTimer
            // as the progress.
            this.angle = ME.Ease.InOutElastic.interpolate(this.fromAngle, this.toAngle - this.fromAngle, angleTimer);
            this.container.rotation = Quaternion.AngleAxis(this.angle, Vector3.forward);

            // This is true only on the frame that crosses 1, because the next call returns at the
            // check above, so the selection callback fires once per spin.
            if (this.angleTimer >= 1.0f)
            {
                // The item is null if no sector contains the up direction; OnSpinCompleted does
                // not use its argument.
                var item = this.currentLayout.GetItemByDirection(this.container.up);
                if (this.onElementSelected != null) this.onElementSelected.Invoke(item);
            }
        }

        public void LateUpdate()
        {
            this.Arrange();
        }

        /// <summary>
        /// The respin offer appears only when resultClientId is 0 or less, which DoSpin(heroId,
        /// gold) sets when the layout has no item for the winning id, and only if the local profile
        /// holds at least nextCost gems; the close button is shown in every case.
        /// </summary>
        public void OnSpinCompleted(RouletteItemComponent component)
        {
            var localProfile = SocialUtils.GetActive().GetLocalProfile();
            if (this.resultClientId <= 0)
            {
                if (localProfile.resources.gems >= this.GetCost())
                {
                    this.respinButton.SetInfo(this.GetCost());
                    this.respinButtonLinker.Show();
                }
            }

            this.closeButtonLinker.Show();
        }

    	public int GetCost()
        {
            return this.nextCost;
        }

        /// <summary>
        /// Treats heroes as equal when their client ids match, so Distinct keeps one hero per
        /// client id.
        /// </summary>
        public class HeroInfoComparer : IEqualityComparer<HeroInfo>
        {
            public bool Equals(HeroInfo x, HeroInfo y)
            {
                return x.clientId == y.clientId;
            }

            public int GetHashCode(HeroInfo obj)
            {
                return obj.clientId;
            }
        }

        /// <summary>
        /// Reports completion to the owner that passed the callback to SetInfo; with no callback
        /// nothing happens.
        /// </summary>
        public void DoClose()
        {
            if (this.callback != null) this.callback.Invoke();
        }

        public void DoSpin()
        {
            // The editable profile is fetched before the request and captured by the response
            // handler, which changes its resources.
            var profile = SocialUtils.GetActive().GetLocalProfileForEdit();

            // The loader covers the wait for the server and is hidden first thing in the response.
            this.loaderLinker.Show();

            NetworkManager.RouletteSpin((result) =>
            {
                this.loaderLinker.Hide();

                if (result.WithError() == false)
                {
                    // Subtracts the gems the server reports for this spin.
                    profile.SubtractResources(new CostResources() {
                        gems = result.data.gems,
                    });
                    var hero = profile.GetHeroItem(result.data.heroId);
                    // Gold is credited only when the won hero exists in the profile and its souls
                    // are already at maximum; in every other case no gold is added here.
                    if (hero != null && hero.IsSoulsMax() == true)
                    {
                        profile.AddResources(new CostResources() {
                            gold = result.data.gold,
                        });
                    }

                    // spinCount takes the server's step and DoSpin(heroId, gold) then adds one, so
                    // a step of 2 leaves spinCount at 3.
                    this.nextCost = result.data.nextGems;
                    this.spinCount = result.data.step;

                    // Forcing the timer to 1 lets the guard in DoSpin(heroId, gold) accept this
                    // result even if an earlier animation has not finished.
                    this.angleTimer = 1f;
                    this.DoSpin(result.data.heroId, result.data.gold);

                    for (int i = 0; i < this.layouts.Length; ++i)
                    {
                        // Every layout receives the gold amount; only items marked as gold display
                        // it.
                        this.layouts[i].container.SetGold(result.data.gold);
                    }
                }
                else
                {
                    Debug.LogError("Respin failed: " + result.error.text);
                    // On failure the error is logged and the whole window is hidden.
                    this.GetWindow().Hide();
                }
            });
        }

        public void DoSpin(int clientIdResult, int gold)
        {
            // New results are ignored while an animation is running.
            if (this.angleTimer < 1.0f) return;

            Debug.Log("DoSpin: " + clientIdResult);

            this.closeButtonLinker.Hide();
            this.respinButtonLinker.Hide();
            // Routes the end of this spin to OnSpinCompleted.
            this.SetCallback(this.OnSpinCompleted);

            var isResultExists = false;
            var dict = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<RouletteItemComponent>>();
            // Gathers every item of the current layout that shows the winning client id; the
            // dictionary only ever holds that one key.
            for (int i = 0; i < this.currentLayout.items.Length; ++i)
            {
                var item = this.currentLayout.items[i];
                if (item.heroInfo.clientId == clientIdResult)
                {
                    System.Collections.Generic.List<RouletteItemComponent> list;
                    if (dict.TryGetValue(clientIdResult, out list) == false)
                    {
                        list = new System.Collections.Generic.List<RouletteItemComponent>();
                        list.Add(item);
                        dict.Add(clientIdResult, list);
                    }
                    else
                    {
                        list.Add(item);
                    }
                    isResultExists = true;
                }
            }

            if (isResultExists == true)
            {
                var list = dict[clientIdResult];
                // When several sectors show the same hero, one of them is chosen at random.
                var value = list[UnityEngine.Random.Range(0, list.Count)];
                
                this.resultClientId = clientIdResult;
                this.resultGold = gold;
                this.angleTimer = 0f;
                // Starts from the current angle wrapped into the range 0 to 360, so the angle does
                // not keep growing across spins. For example, an angle of 1125 gives a fromAngle
                // of 45; with a sector from 30 to 60 and circleSpinVisualCount 3, the target falls
                // between 1110 and 1140.
                this.fromAngle = Mathf.Repeat(this.angle, 360f);
                this.toAngle = UnityEngine.Random.Range(value.angleFrom, value.angleTo) + (360f * this.circleSpinVisualCount);
            }
            else
            {
                // With no matching item the result is cleared to 0, and the wheel lands on a
                // random angle between 45 and 315 degrees plus the whole turns.
                this.resultClientId = 0;
                this.resultGold = 0;
                this.angleTimer = 0f;
                this.fromAngle = Mathf.Repeat(this.angle, 360f);
                this.toAngle = UnityEngine.Random.Range(45f, 315f) + (360f * this.circleSpinVisualCount);
            }

            ++this.spinCount;
        }

        /// <summary>
        /// Repeats the server spin if the profile has at least nextCost gems; otherwise it only
        /// logs, and no spin starts.
        /// </summary>
        public void DoRespin()
        {
            Debug.Log("DoRespin");

            var cost = this.GetCost();
            var localProfile = SocialUtils.GetActive().GetLocalProfile();
            if (localProfile.resources.gems >= cost)
            {
                this.DoSpin();
            }
            else
            {
                Debug.Log("Open shop");
            }
        }
    }
}
