/*
 * Plays a movie texture full screen. Close waits half a second of unscaled time, then calls the
 * caller's onClose and hides. While shown, the screen listens to any pointer press and any
 * joystick key, and with skipOnPress set either one triggers Close. Listeners are added in
 * OnShowBegin and removed in OnHideBegin, so each show has one matched pair.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using BRINOLIO.Gameplay.Modules.Input;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI.Other.FullscreenVideo
{
    public class FullscreenVideoScreen : FullscreenVideoScreenBase
    {
        public UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey keyCloseLabel;

        Parameters videoParameters;
        System.Action onClose;
        private ImageComponent image;

        public void OnParametersPass(Parameters parameters, System.Action onClose)
        {
            this.onClose = onClose;
            this.videoParameters = parameters;
        }

        public override void OnInit()
        {
            base.OnInit();

            GetLayoutComponent(out image, LayoutTag.Tag0);
        }

        public override void OnDeinit(System.Action callback)
        {
            base.OnDeinit(callback);
            // Cleared on deinit, so Close_YIELD has nothing to call afterwards.
            this.onClose = null;
        }

        /// <summary>
        /// Guards Close against running twice per show; it is reset in OnShowBegin.
        /// </summary>
        bool closed = false;
        public override void OnShowBegin()
        {
            base.OnShowBegin();
            this.closed = false;

            this.image.SetMovieTexture(this.videoParameters.resource, () => this.image.Play(false));
            WindowSystemInput.onAnyPointerDown.AddListener(OnKeyDown);
            JoystickInputModule.onAnyKeyPressed.AddListener(OnKeyDown);

            Close();

        }

        public override void OnHideBegin()
        {
            base.OnHideBegin();

            WindowSystemInput.onAnyPointerDown.RemoveListener(OnKeyDown);
            JoystickInputModule.onAnyKeyPressed.RemoveListener(OnKeyDown);
        }

        public void OnKeyDown()
        {
            if (videoParameters.skipOnPress == true)
            {
                Close();
            }
        }

        public void Close()
        {
            if (closed) return;
            // Close does nothing unless the window is fully active.
            if (this.GetActiveState() != ActiveState.Active) return;
            
            this.closed = true;

            // Audio is unmuted as soon as closing starts, before the delay.
            WindowSystem.AudioUnmute();
            this.StartCoroutine(Close_YIELD());
        }

        IEnumerator<byte> Close_YIELD()
        {
            // Unscaled time keeps the half-second delay running even when the time scale is zero
            // or slowed.
            float time = 0.5f;
            float timer = 0f;
            while (timer < time)
            {
                timer += Time.unscaledDeltaTime;
                yield return 0;
            }

            if (this.onClose != null) this.onClose();
            this.Hide();
        }
    }
}
