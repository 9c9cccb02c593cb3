/*
 * Shows one battle player's hero avatar, avatar border and king points, and lets the local human
 * player send emotions from a pop-up panel. SetInfo binds the component to a player and must run
 * before points or clicks matter. King-point events only store a floored value, and LateUpdate
 * pushes it to the text when it differs from the last shown value. Clicking the avatar opens the
 * emotions panel, and picking an emotion sends it through the player and closes the panel.
 * PlayEmotion separately loads and plays one emotion view at a time.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.HUD;
using BRINOLIO.Managers;
using BRINOLIO.UI.Gameplay.HUD;
using BRINOLIO.UI.Menu.Components;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Character.Chooser
{
    public class HeroInfoComponent : PlayerInfoComponent
    {
        [Header("Hero Info")]
        public ButtonComponent image;
        public ImageComponent dialogIcon;

        public LinkerComponent emotionsPanelLinker;
        /// <summary>
        /// Fetched from its linker in OnInit, so OnInit must run before any avatar click.
        /// </summary>
        private EmotionsComponent emotionsPanel;

        public LinkerComponent emotionLinker;
        public TextComponent value;

        public ImageComponent imageBorder;

        /// <summary>
        /// Both point fields start at -1, and LateUpdate redraws the text only when they differ.
        /// </summary>
        private int pointsValue = -1;

        private int oldPointsValue = -1;
        /// <summary>
        /// Passed to EmotionView.Play when an emotion is shown.
        /// </summary>
        private int cornerIndex;

        private HeroInfo heroInfo;

        public Player player;

        public override void OnInit()
        {
            base.OnInit();

            this.emotionsPanelLinker.Get(out this.emotionsPanel);
            // Both linkers start hidden, so nothing appears until the avatar is clicked or an
            // emotion is played.
            this.emotionsPanelLinker.Hide(AppearanceParameters.Default().ReplaceImmediately());
            this.emotionLinker.Hide(AppearanceParameters.Default().ReplaceImmediately());
        }

        public override void OnDeinit(Action callback)
        {
            base.OnDeinit(callback);

            // Unsubscribing keeps the player's event from calling into this component after
            // deinit.
            this.player.onKingPointsChanged.RemoveListener( this.OnKingPointsChanged );
        }

        public void SetInfo( HeroInfo heroInfo, Player player, int cornerIndex )
        {
            this.cornerIndex = cornerIndex;
            this.heroInfo = heroInfo;

            // The previous player's listener is removed before the swap, so reusing this component
            // never leaves two players driving the points text.
            if (this.player != null) this.player.onKingPointsChanged.RemoveListener( this.OnKingPointsChanged );
            this.player = player;

            AvatarsManager.SetImage( this.imageBorder, AvatarsManager.Type.Border, player.userInfo.avatarBorderIndex );

            this.image.SetImage(heroInfo.GetIcon(IconSize.Small));
            this.image.GetImageSource().enabled = true;

            // Only a local, non-bot player outside a replay gets a clickable avatar and the dialog
            // icon.
            if (this.player.isLocal && !this.player.isBot && !Battle.current.HasMode(Battle.Mode.Replay))
            {
                this.dialogIcon.Show(AppearanceParameters.Default().ReplaceImmediately());
                this.image.SetCallback(this.OnAvatarClick);
            } else
            {
                this.dialogIcon.Hide(AppearanceParameters.Default().ReplaceImmediately());
                // The click callback is removed as well, so a component reused from a local slot
                // stops opening the panel.
                this.image.RemoveCallback(this.OnAvatarClick);
            }

            this.SetPlayer(player);
            
            this.player.onKingPointsChanged.AddListener( this.OnKingPointsChanged );
            // Resets the shown points to 0 until the player raises its first event.
            this.OnKingPointsChanged( 0 );
        }

        private void OnKingPointsChanged( float points )
        {
            // Floors the value, so 3.7 points is stored as 3.
            this.pointsValue = Mathf.FloorToInt(points);
        }

        private void OnAvatarClick()
        {
            if ( this.player.dead ) return;
            // Clicks are ignored while the player is dead or while an emotion is still playing.
            if ( this.emotionLinker.IsVisible() ) return;

            this.emotionsPanel.SetInfo(player.heroInfo, false);
            this.emotionsPanel.SetCallbacks(this.OnEmotionClick, this.OnEmotionClose);

            this.emotionsPanelLinker.Show(AppearanceParameters.Default().ReplaceForced().ReplaceResetAnimation().ReplaceManual());
        }

        private void OnEmotionClose()
        {
            this.emotionsPanelLinker.Hide(AppearanceParameters.Default().ReplaceForced().ReplaceManual());
        }

        private void OnEmotionClick(int index)
        {
            this.player.SendEmotion(index);
            // The panel closes right after the chosen emotion is sent.
            this.OnEmotionClose();
        }

        public void PlayEmotion(int index)
        {
            // An emotion that arrives while another is visible is dropped, not queued.
            if (this.emotionLinker.IsVisible()) return;

            // The previous view is unloaded before prefabNoResource is swapped and
            // Get<EmotionView>() fetches the view for this emotion.
            this.emotionLinker.Unload();

            // The index must be valid for the emotions of the hero stored by SetInfo.
            EmotionInfo emotionInfo = this.heroInfo.emotions[index];
            this.emotionLinker.prefabNoResource = emotionInfo.GetView();
            var view = this.emotionLinker.Get<EmotionView>();

            this.emotionLinker.Show();

            // Hiding the linker on completion makes IsVisible false again, which re-enables both
            // PlayEmotion and avatar clicks.
            view.Play(this.cornerIndex, emotionInfo, () => 
            {
                this.emotionLinker.Hide();
            });
        }

        public override void LateUpdate()
        {
            base.LateUpdate();
            
            if (this.pointsValue != this.oldPointsValue)
            {
                this.oldPointsValue = this.pointsValue;
                this.value.SetValue(this.pointsValue);
            }
        }
    }
}
