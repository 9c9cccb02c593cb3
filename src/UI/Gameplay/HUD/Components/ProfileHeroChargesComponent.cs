/*
 * In-battle HUD piece showing the local hero's remaining charges and a gem-paid recharge button.
 * While shown, it listens to profile charge and resource changes and redraws both from the hero's
 * charge data. It raises a charge event once on show to draw the first state. Skill use and revert
 * callbacks adjust the local profile's charges by one. DoRecharge asks the server to craft charges
 * and, on success, deducts gems and fills the charges locally.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Gameplay.HUD.Components;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Gameplay.HUD.Components
{
    public class ProfileHeroChargesComponent : WindowComponent
    {
        public TextComponent currentCharges;
        public ButtonComponent rechargeButton;

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            ILocalProfile localProfile = SocialUtils.GetActive().GetLocalProfile();

            // Resource changes are routed to the same handler because the button's visibility
            // depends on the gem balance.
            localProfile.AddCallback(CallbackEventType.HeroChargeChanged, OnHeroChargeChanged);
            localProfile.AddCallback(CallbackEventType.ResourcesChanged, OnHeroChargeChanged);
            // Raising the event right away fills the text and button without waiting for a real
            // change.
            localProfile.RaiseCallback(CallbackEventType.HeroChargeChanged);

            MultiplayerManager.SetSkillCallbacks(OnSkillUsed, OnSkillReverted);

            rechargeButton.SetCallback(this.DoRecharge);
        }

        public override void OnHideEnd()
        {
            base.OnHideEnd();

            ILocalProfile localProfile = SocialUtils.GetActive().GetLocalProfile();

            // These removals pair with the adds in OnShowBegin, so the profile stops calling into
            // this component once it is hidden.
            localProfile.RemoveCallback(CallbackEventType.HeroChargeChanged, OnHeroChargeChanged);
            localProfile.RemoveCallback(CallbackEventType.ResourcesChanged, OnHeroChargeChanged);
        }

        private void OnHeroChargeChanged( IProfile profile )
        {
            // Nothing is drawn outside a battle, because the visibility rules read the current
            // battle's matching parameters.
            if ( Battle.current == null )
                return;
            
            ILocalProfile localProfile = profile as ILocalProfile;

            ProfileHero hero = profile.GetHeroItem();

            this.currentCharges.SetValue( hero.charges.count );
            // The count shows only in a real match and only when secUnlim is 0 or less.
            this.currentCharges.ShowHide( Battle.current.matchingParameters.real && hero.charges.secUnlim <= 0 );


            // The cost scales with GetRemaining: at 10 gems per charge and 3 remaining, the button
            // shows 30.
            int rechargeCost = CraftManager.GetGemsPerCharge() * hero.charges.GetRemaining();
            rechargeButton.SetValue( rechargeCost );
            // The button appears only in a real match, for non-unlimited charges, when the gems
            // cover the cost and the count is 5 or less.
            rechargeButton.ShowHide( Battle.current.matchingParameters.real && !hero.charges.IsUnlimited() && localProfile.resources.gems >= rechargeCost && hero.charges.count <= 5 );
        }

        public void OnSkillUsed(Player player)
        {
            LocalProfile localProfile = SocialUtils.GetActive().GetLocalProfileForEdit();

            // Skill events for other players are ignored, and only the local user's charges
            // change.
            if ( player.userInfo.id == localProfile.serverUserId )
                localProfile.SubtractHeroesCharge(1);
        }

        public void OnSkillReverted(Player player)
        {
            LocalProfile localProfile = SocialUtils.GetActive().GetLocalProfileForEdit();

            if ( player.userInfo.id == localProfile.serverUserId )
                localProfile.AddHeroesCharge(1);
        }

        public void DoRecharge()
        {
            Debug.Log( "DoRecharge" );

            LocalProfile profile = SocialUtils.GetActive().GetLocalProfileForEdit();
            ProfileHero profileHero = profile.GetHeroItem();
            int remaining = profileHero.charges.GetRemaining();
            // The cost is fixed at click time and captured by the callback, so the gems deducted
            // later match what was shown.
            int rechargeCost = CraftManager.GetGemsPerCharge() * remaining;

            // The button is hidden while the request is pending so it can't be pressed twice.
            rechargeButton.Hide();

            NetworkManager.CraftCharge( response => 
            {
                if ( !response.WithError() )  
                {
                    profile.SubtractResources( new CostResources { gems = rechargeCost } );
                    // After a successful craft, the gems are deducted locally and the hero's
                    // charges are set to their maximum.
                    profile.SetHeroesChargeMax( profileHero.info.clientId );
                }
                else
                {
                    Debug.LogError( "Error: " + response.error.text );
                    // On failure the error is logged and the button comes back, so the player can
                    // try again.
                    rechargeButton.Show();
                }
            } );
        }
    }
}
