/*
 * Shows count buttons, one of which is picked at random as the winning index and re-rolled on each
 * show. Picking the winning button calls NetworkManager.OnVideoAdFinished and hides the screen
 * when it responds. Picking another button shows a video ad with one callback that disables that
 * button and two that re-roll the winner. If no ad can be shown, the screen hides.
 */
using UnityEngine;
using BRINOLIO.Managers;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins.Ads;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI.Other.ChestsForSpirit
{
    public class ChestsForSpiritScreen : ChestsForSpiritScreenBase
    {
        public int count = 3;
        private ListComponent list;
        private int spirit;

        public override void OnInit()
        {
            base.OnInit();
            
            this.GetLayoutComponent(out list, LayoutTag.Tag0);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            RefreshSpirits();

            this.list.SetItems<ButtonComponent>(count, (item, index) => { 
                item.SetCallback(() => { 
                    OnItemClick(index);
                });
            });
        }

        void RefreshSpirits() {
            // Range with ints excludes the maximum, so with count 3 the winner is 0, 1 or 2.
            spirit = UnityEngine.Random.Range(0, count);
        }

        void OnItemClick(int index)
        {
            if (spirit == index) {
                NetworkManager.OnVideoAdFinished((resp) => { 
                    this.Hide();
                });
            }
            else {
                if (Ads.CanShow()) {
                    Ads.Show("video", null, 
                    () => {
                        list.GetItem<ButtonComponent>(index).SetDisabled();
                    },
                    RefreshSpirits,
                    RefreshSpirits);
                } else {
                    Debug.Log("Can't show - no video, hide window");
                    this.Hide();
                }
            }
        }

    }
}
