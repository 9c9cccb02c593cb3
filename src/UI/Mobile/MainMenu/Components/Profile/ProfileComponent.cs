/*
 * Shows a player profile card in the main menu carousel and routes its buttons to other screens.
 * OnInit resolves the linked avatar, buttons and social widgets once. SetInfo stores the profile
 * and whether it is editable, and UpdateAll pushes every part of it into the child components.
 * While the card is shown, it subscribes to the profile's change events, so avatar, name,
 * experience, league and thing changes redraw only their own part; hiding removes those
 * subscriptions. A profile must be set before the component is shown, since RegisterEvents and
 * UpdateAll read it without a null check.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Mobile.Common.News;
using BRINOLIO.UI.Mobile.Profile.Replays;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.UI.Social.Username;
using BRINOLIO.UI.Mobile.Profile.Avatars;
using BRINOLIO.UI.Mobile.Profile.Statistics;
using BRINOLIO.UI.Mobile.Common.Leagues;
using BRINOLIO.UI.Mobile.Profile.Things;
using UnityEngine.UI.Windows.Plugins.Conveyor;
using BRINOLIO.UI.Mobile.Common.Settings;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.UI.Menu.ProfilePopup;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.Profile
{
    public class ProfileComponent : CarouselItemComponentBase
    {
        // PARAMETERS
        public LinkerComponent avatarLinker;
        // PRIVATE MEMBERS
        ProfileAvatarComponent avatar;
        public TextComponent username;
        public ButtonComponent usernameEditButton;
        public ProfileExperienceComponent experience;

        public LinkerComponent friendsButtonLinker;
        ButtonComponent friendsButton;
        public LinkerComponent addFriendButtonLinker;
        ButtonComponent addFriendButton;
        public LinkerComponent matchesHistoryButtonLinker;
        ButtonComponent matchesHistoryButton;
        public LinkerComponent newsButtonLinker;
        ButtonComponent newsButton;
        /// <summary>
        /// Proxy whose button callback is set in UpdateAll rather than in OnInit.
        /// </summary>
        public LinkerComponentProxy settingsButton;

        public ProfileStatisticComponent statistic;
        public ProfileLeagueComponent league;
        public ProfileThingsComponent things;
        public LinkerComponent socialsLinker;
        SocialButtonsComponent socials;

        protected IProfile profile;
        /// <summary>
        /// Turns on the friends button, the avatar picker callback and, while the name is still
        /// default, the name edit button; it is also passed on to the avatar and social widgets.
        /// </summary>
        protected bool editable;

        public override void OnInit()
        {
            base.OnInit();
            newsButtonLinker.Get(ref newsButton);
            newsButton.SetCallback(DoShowNews);
            avatarLinker.Get(ref avatar);
            friendsButtonLinker.Get(ref friendsButton);
            addFriendButtonLinker.Get(ref addFriendButton);
            matchesHistoryButtonLinker.Get(ref matchesHistoryButton);
            // Not shown on start; UpdateAll decides its visibility and shows it only when no
            // battle is current.
            matchesHistoryButtonLinker.showOnStart = false;
            socialsLinker.Get(ref socials);
            friendsButton.SetCallback(DoShowFriends);
            addFriendButton.SetCallback(DoFriendAdd);
            matchesHistoryButton.SetCallback(DoShowMatchesHistory);
            usernameEditButton.SetCallback(DoChangeName);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();
            RegisterEvents();
            UpdateAll();
        }

        public override void OnHideBegin()
        {
            base.OnHideBegin();
            UnregisterEvents();
        }

        public void RegisterEvents()
        {
            // Removing first keeps a repeated call from adding each handler twice.
            UnregisterEvents();
            var p = profile;
            p.AddCallback(CallbackEventType.AvatarChanged, UpdateAvatar);
            // Border changes reuse UpdateAvatar, which redraws the whole avatar.
            p.AddCallback(CallbackEventType.AvatarBorderChanged, UpdateAvatar);
            p.AddCallback(CallbackEventType.NameChanged, UpdateUsername);
            p.AddCallback(CallbackEventType.ExperienceChanged, UpdateExperience);
            p.AddCallback(CallbackEventType.LeagueChanged, UpdateLeague);
            p.AddCallback(CallbackEventType.ThingChanged, UpdateThings);
        }

        public void UnregisterEvents()
        {
            var p = profile;
            // There is nothing to remove when no profile has been set yet.
            if (p == null) return;
            p.RemoveCallback(CallbackEventType.AvatarChanged, UpdateAvatar);
            p.RemoveCallback(CallbackEventType.AvatarBorderChanged, UpdateAvatar);
            p.RemoveCallback(CallbackEventType.NameChanged, UpdateUsername);
            p.RemoveCallback(CallbackEventType.ExperienceChanged, UpdateExperience);
            p.RemoveCallback(CallbackEventType.LeagueChanged, UpdateLeague);
            p.RemoveCallback(CallbackEventType.ThingChanged, UpdateThings);
        }

        public void SetInfo(IProfile profile, bool editable)
        {
            this.profile = profile;
            this.editable = editable;
            UpdateAll();
        }




        // UPDATERS
        public void UpdateAll()
        {
            var p = profile;
            // The profile counts as the player's own when its server id matches that of local
            // profile 0 of the active social platform. Own profiles get news and settings; other
            // profiles can get the add-friend button.
            var self = profile.serverUserId == SocialUtils.GetActive().GetLocalProfile(0).serverUserId;
            friendsButtonLinker.ShowHide(this.editable);
            // Shown only for another player who is not yet a friend.
            addFriendButtonLinker.ShowHide(!self && !FriendsManager.IsMyFriend(profile.serverUserId));
            matchesHistoryButtonLinker.ShowHide(BRINOLIO.Gameplay.Battle.current == null);
            newsButtonLinker.ShowHide(self);
            settingsButton.component.ShowHide(self);
            // The callback is assigned again on every update, not once in OnInit.
            settingsButton.Get<ButtonComponent>().SetCallback(DoShowSettings);
            UpdateSocials(p);
            UpdateAvatar(p);
            UpdateUsername(p);
            UpdateExperience(p);
            UpdateStatistic(p);
            UpdateLeague(p);
            UpdateThings(p);
            // Editable profiles are read as ILocalProfile. The edit button appears only while the
            // name is still the default, and DoChangeName hides it after a successful rename.
            var showButton = this.editable && (profile as ILocalProfile).nameIsDefault;
            usernameEditButton.ShowHide(showButton);
        }

        public void UpdateSocials(IProfile profile)
        {
            // The socials widget stays hidden until the profile's social data reports ready, but
            // it is filled either way.
            socials.ShowHide(profile.socials.IsReady());
            socials.SetInfo(profile, this.editable);
        }

        public void UpdateThings(IProfile profile)
        {
            things.SetInfo(profile);
            things.SetCallback(DoShowAllThings);
        }

        public void UpdateAvatar(IProfile profile)
        {
            avatar.SetInfo(profile, editable);
            // Only editable avatars open the avatar picker.
            if (editable) avatar.SetCallback(DoChangeAvatar);
        }

        public void UpdateUsername(IProfile profile)
        {
            username.SetText(profile.userName);
        }

        public void UpdateExperience(IProfile profile)
        {
            experience.SetInfo(profile);
        }

        public void UpdateStatistic(IProfile profile)
        {
            statistic.SetInfo(profile);
            statistic.SetCallback(DoShowStatistic);
        }

        public void UpdateLeague(IProfile profile)
        {
            league.SetInfo(profile);
            league.SetCallback(DoShowLeague);
        }





        // EVENTS CALLBACKS
        public void DoShowSettings()
        {
            Debug.Log("DoShowSettings");
            WindowSystem.Show<SettingsScreen>();
        }

        public void DoShowNews()
        {
            Debug.Log("DoShowNews");
            WindowSystem.Show<NewsScreen>();
        }

        public void DoFriendAdd()
        {
            Debug.Log("DoFriendAdd");
            // Hidden before the request so it can't be pressed again while the add is pending;
            // success leaves it hidden.
            addFriendButton.Hide();
            FriendsManager.Add(profile.serverUserId, onSuccess: () =>
            {
                // do nothing
            }, onFailed: (err) =>
            {
                // On failure the button comes back, unless the component was destroyed in the
                // meantime, which Unity's overloaded null comparison on this detects.
                if (this != null) addFriendButton.Show();
            });
        }

        public void DoShowFriends()
        {
            Debug.Log("DoShowFriends");
            WindowSystem.Show<UI.Mobile.Common.Friends.FriendsScreen>();
        }

        public void DoShowMatchesHistory()
        {
            Debug.Log("DoShowMatchesHistory");
            WindowSystem.Show<ReplaysScreen>(x => x.OnParametersPass(profile));
        }

        public void DoChangeName()
        {
            Debug.Log("DoChangeName");
            var userInfo = profile as LocalProfile;
            // Allow to input
            if (userInfo.nameIsDefault)
            {
                // Declared first so the save callback can refer to the window that Show returns.
                UsernameScreen usernameWindow = null;
                usernameWindow = WindowSystem.Show<UsernameScreen>(x => x.OnParametersPass((string newName) => {
                    NetworkManager.SaveName(newName, false, (result) => {
                        if (result.WithError())
                        {
                            // On error the window stays open and shows a localized message, so the
                            // user can try another name.
                            usernameWindow.ShowError(result.error.GetLocalizationKey());
                        }
                        else
                        {
                            // Stores the name from the server response, not the typed one, and
                            // clears the default flag so UpdateAll no longer offers the edit
                            // button.
                            userInfo.SetUserName(result.data.name);
                            userInfo.SetNameIsDefault(false);
                            usernameWindow.Hide();
                            usernameEditButton.Hide();
                        }
                    });
                }));
            }
        }

        public void DoChangeAvatar()
        {
            Debug.Log("DoChangeAvatar");
            WindowSystem.Show<AvatarsScreen>();
        }

        public void DoShowStatistic()
        {
            Debug.Log("DoShowStatistic");
            WindowSystem.Show<StatisticsScreen>(x => x.OnParametersPass(profile));
        }

        public void DoShowLeague()
        {
            Debug.Log("DoShowLeague");
            // The leagues screen gets only the server user id, unlike the statistics, things and
            // history screens, which get the whole profile.
            WindowSystem.Show<LeaguesScreen>(x => x.OnParametersPass(profile.serverUserId));
        }

        public void DoShowAllThings()
        {
            Debug.Log("DoShowAllThings");
            WindowSystem.Show<ThingsScreen>(x => x.OnParametersPass(profile));
        }
    }
}
