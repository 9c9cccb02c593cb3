/*
 * Shows whichever of three child objects matches a point type, on top of a progress bar, and in
 * the smithy case hides the bar itself.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.UI.Gameplay;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Random = UnityEngine.Random;

namespace BRINOLIO.UI.EditorTools.Components
{
    public class StartLevelComponent : ProgressComponent
    {
        public GameObject houses;
        public GameObject smithy;
        public GameObject towers;

        public void SetType(PointInfo.Type type)
        {
            // All three objects are switched off first, so only the matching one stays on. Types
            // without a case here (None, Cave, Graveyard) leave all three off while the component
            // stays shown.
            houses.SetActive(false);
            smithy.SetActive(false);
            towers.SetActive(false);
            
            Show();
            switch (type)
            {
                case PointInfo.Type.House:
                {
                    houses.SetActive(true);
                    break;
                }
                case PointInfo.Type.Smithy:
                {
                    smithy.SetActive(true);
                    // Only the smithy case hides the component again right after the Show above.
                    Hide();
                    break;
                }
                case PointInfo.Type.Tower:
                {
                    towers.SetActive(true);
                    break;
                }
            }
        }
    }
}
