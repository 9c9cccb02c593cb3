/*
 * Settings for a fullscreen video: the video resource to play, and whether a press skips it.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Video.Resource;

namespace BRINOLIO.UI.Other.FullscreenVideo {
    using UnityEngine.UI.Windows.Plugins.Video;

    public struct Parameters {

        public ResourceAuto resource;
        public bool skipOnPress;

    } // Parameters

}
