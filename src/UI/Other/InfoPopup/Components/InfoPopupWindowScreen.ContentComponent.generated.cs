/*
 * Window component exposing a text and an image reference, with no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using BRINOLIO.UI.Other.InfoPopup.Components;

namespace BRINOLIO.UI.Other.InfoPopup.Components
{
    public class ContentComponent : UnityEngine.UI.Windows.WindowComponent
    {
        public UnityEngine.UI.Windows.Components.TextComponent text;
        public UnityEngine.UI.Windows.Components.ImageComponent image;
    }
}
