/*
 * Two empty classes that link tutorial screens to the window system's Container.
 * TutorialScreenBase and CatchNeutralScreenBase derive from GameplayTutorialContainer, so members
 * added here reach them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.UI.GameplayTutorial
{
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.Managers.Multiplayer;
    using BRINOLIO.Gameplay;
    using ASU = BRINOLIO.Managers.SocialUtils;
    public class GameplayTutorialContainer : GameplayTutorialContainerBase
    {


    }

    public class GameplayTutorialContainerBase : Container
    {

    }

}
