/*
 * A tutorial screen that completes when a point's upgrade begins or ends, as chosen by onBegin,
 * optionally only for one point and only at a required level. The point index is resolved at init.
 * The same onBegin flag decides which event is subscribed on show and which is unsubscribed on
 * hide.
 */
namespace BRINOLIO.UI.GameplayTutorial.UpgradeHouse
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Database;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using BRINOLIO.Gameplay.Scene;
    using BRINOLIO.UI.GameplayTutorial.SkillsEnergy;
    using BRINOLIO.UI.GameplayTutorial;

    public class UpgradeHouseScreen : TutorialScreenBase
    {
        private Point point;
        private int houseIndex = -1;
        /// <summary>
        /// This flag must not change between show and hide, or the unsubscribe will target the
        /// wrong event.
        /// </summary>
        private bool onBegin = true;
        
        public bool levelIsRequired;

        /// <summary>
        /// It is compared only when levelIsRequired is true.
        /// </summary>
        [ReadOnly("levelIsRequired", false)]
        public int requiredLevel;

        public void OnParametersPass(int houseIndex, bool onBegin = true)
        {
            this.houseIndex = houseIndex;
            this.onBegin = onBegin;
        }

        public override void OnInit()
        {
            base.OnInit();

            this.point = Battle.current.gameplay.GetPoint(this.houseIndex);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            if (this.onBegin)
            {
                Battle.current.gameplay.onPointUpgradeBegin.AddListener(this.OnUpgrade);
            }
            else
            {
                Battle.current.gameplay.onPointUpgradeEnd.AddListener(this.OnUpgrade);
            }
        }

        public override void OnHideEnd()
        {
            base.OnHideEnd();

            if (Battle.current != null)
            {
                if (this.onBegin)
                {
                    Battle.current.gameplay.onPointUpgradeBegin.RemoveListener(this.OnUpgrade);
                }
                else
                {
                    Battle.current.gameplay.onPointUpgradeEnd.RemoveListener(this.OnUpgrade);
                }
            }
        }

        private void OnUpgrade(Point point, bool interrupted)
        {
            if (this.levelIsRequired)
            {
                var pointInfo = point.info as PointInfo;

                // The level check runs before the point check and casts the event's point info to
                // PointInfo. For example, requiredLevel 2 ignores an upgrade event at level 1.
                if (pointInfo.baseModule.level != this.requiredLevel)
                    return;

            }

            if (this.point == null || this.point == point)
            {
                this.Complete();
            }

        }

        /// <summary>
        /// This overload handles events that pass only a point and forwards false for interrupted,
        /// which OnUpgrade does not read.
        /// </summary>
        private void OnUpgrade(Point point)
        {
            this.OnUpgrade(point, false);
        }
        }
    }
