/*
 * Server-backed database entry for a player side, recording whether it is neutral, its colour and
 * its flag sprite.
 */
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database {
    public class PlayerInfo : DatabaseServerItem<PlayerInfo> {

        [Header("Base properties")]
        public bool isNeutral;
        public RaceInfo.PlayerColor color;

        public Sprite flag;

    }
}
