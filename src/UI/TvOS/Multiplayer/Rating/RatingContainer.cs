/*
 * Declares two empty rating container types: RatingContainer derives from RatingContainerBase,
 * which derives from MultiplayerContainer.
 */
using BRINOLIO.UI.TvOS;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.TvOS.Multiplayer.Rating {
    public class RatingContainer : BRINOLIO.UI.TvOS.Multiplayer.Rating.RatingContainerBase {

    }

    public class RatingContainerBase : MultiplayerContainer {

    }

}
