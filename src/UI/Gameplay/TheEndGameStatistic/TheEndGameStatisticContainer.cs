/*
 * Two empty classes that chain end-of-game statistic screens onto GameplayContainer.
 * TheEndScreenBase derives from TheEndGameStatisticContainer, so members added to either class
 * reach it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Flow;
using BRINOLIO.UI.Gameplay;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using ASU = BRINOLIO.Managers.SocialUtils;

namespace BRINOLIO.UI.Gameplay.TheEndGameStatistic
{
    public class TheEndGameStatisticContainer : TheEndGameStatisticContainerBase
    {


    }

    public class TheEndGameStatisticContainerBase : GameplayContainer
    {

    }

}
