/*
 * Database entry linking an input player index to a primary and a secondary active platform.
 */
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Managers.Input;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database.Input {
    public class InputPlayerInfo : DatabaseItem<InputPlayerInfo> {

        public InputPlayerIndex player;
        public Platform activePlatform;
        public Platform secondaryActivePlatform;

    }
}
