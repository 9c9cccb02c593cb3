/*
 * Tutorial step that completes when a point finishes converting. OnInit fetches the point at
 * houseIndex and sets the expected types: fromType becomes that point's base module type, or Tower
 * when no point is found, and type is always House. The values given to OnParametersPass for these
 * two types are therefore replaced. The screen listens to the point-convert-end event from show
 * begin to hide end.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Gameplay;
using ASU = BRINOLIO.Managers.SocialUtils;
using ASP = BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Managers;
using BRINOLIO.GameplayTutorial.Components;

namespace BRINOLIO.UI.GameplayTutorial.ConvertToHouse
{
    public class ConvertToHouseScreen : TutorialScreenBase
    {

        private Point point;

        private PointInfo.Type fromType;
        private PointInfo.Type type;

        private int houseIndex = -1;

        public void OnParametersPass(int houseIndex,
            PointInfo.Type fromType = PointInfo.Type.None,
            PointInfo.Type type = PointInfo.Type.None)
        {

            this.houseIndex = houseIndex;
            this.fromType = fromType;
            this.type = type;

        }

        public override void OnInit()
        {

            base.OnInit();

            this.point = Battle.current.gameplay.GetPoint(this.houseIndex);

            if (this.point != null)
            {

                this.fromType = ((this.point.info) as PointInfo).baseModule.type;

            }
            else
            {

                this.fromType = PointInfo.Type.Tower;

            }

            this.type = PointInfo.Type.House;

        }

        public override void OnDeinit(System.Action callback)
        {

            base.OnDeinit(callback);

            this.point = null;

        }

        public override void OnShowBegin()
        {

            base.OnShowBegin();

            Battle.current.gameplay.onPointConvertEnd.AddListener(OnConvert);

        }

        public override void OnHideEnd()
        {

            base.OnHideEnd();

            // The battle may be gone by the time hiding ends, so the listener is removed only when
            // a battle exists.
            if (Battle.current != null)
            {

                Battle.current.gameplay.onPointConvertEnd.RemoveListener(OnConvert);

            }

        }

        /// <summary>
        /// Each filter accepts any value when it is unset: a null point matches every point, and
        /// None matches every type. For example, with no point at houseIndex the filters are Tower
        /// and House, so converting any Tower into a House completes the step.
        /// </summary>
        private void OnConvert(Point point, PointInfo.Type fromType, PointInfo.Type type)
        {

            if (this.point == null || this.point == point)
            {

                if (this.fromType == PointInfo.Type.None || this.fromType == fromType)
                {

                    if (this.type == PointInfo.Type.None || this.type == type)
                    {

                        this.Complete();

                    }

                }

            }

        }

    }

    public class ConvertToHouseScreenBase : GameplayTutorialContainer
    {

    }
}
