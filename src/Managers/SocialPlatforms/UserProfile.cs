/*
 * Holds one player's profile as the game shows it: identity, experience, league standing, heroes,
 * items and friend-list membership. SetInfo fills it from a server record, either a friend-list
 * item or a full profile response, and the static Create methods build arrays of such profiles
 * with an optional filter. Most setters notify listeners registered per CallbackEventType through
 * AddCallback; RaiseCallback hands each listener to Coroutines.AccumulateRunNextFrame rather than
 * calling it directly. Skin values and the selected hero are read through the heroes list, which
 * SetHeroes keeps in the order of HeroesManager.GetItems().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ME;
using BRINOLIO.Database;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace BRINOLIO.Managers.SocialPlatforms
{
    public class UserProfile : IUserProfile, BRINOLIO.Managers.SocialPlatforms.IProfile
    {
		public string id { get; private set; }
		public int avatarIndex { get; private set; }
		public int avatarBorderIndex { get; private set; }
		public Texture2D image { get; private set; }
		public FriendConnection friendConnectionType { get; private set; }
		public bool isFriend { get; private set; }
		public bool isFriendToMe { get; private set; }
		public bool isMeToFriend { get; private set; }
		public UserState state
		{
			get
			{
				// State isn't stored here; each read looks it up in FriendsManager by server user
				// id.
				return FriendsManager.GetState(this.serverUserId);
			}
			private set
			{
				throw new UnityException("UserState can't be set because of read-only property");
			}
		}
		public string userName { get; private set; }
		public bool isNew { get; private set; }
		public long serverUserId { get; private set; }

		/// <summary>
		/// Recomputed from experience on every read, so only SetExperience and AddExperience change
		/// it.
		/// </summary>
		public int level { get { return Math.GetLevelFromExperience(this.experience); } }
		public int experience { get; private set; }
		public int experiencePreviousValue { get; private set; }

		public int leagueIndex { get; private set; }
		public int leaguePreviousIndex { get; private set; }
		public int leaguePlace { get; private set; }
		public int leagueRating { get; private set; }
		
		public int bestLeagueIndex { get; private set; }
		public int bestLeaguePlace { get; private set; }
		public int bestLeagueRating { get; private set; }

		//Friendlist
		public FriendsListType listType { get; private set; }

		//HERO
		public int heroClientId { get; private set; }
		public List<ProfileHero> heroes { get; private set; }
		//HERO

		//STATISTIC
		public ProfileStatistic stat { get; private set; }

		//THINGS
		public ProfileThings things { get; private set; }

		//SOCIALS
		public ProfileSocials socials { get; private set; }

		public int skinIndex
		{
			// Goes through GetSelected, which returns null when heroClientId is -1 or heroes isn't
			// set, so heroes must be loaded first.
			get { return GetHeroItem().skinIndex; }
			private set
			{
				var item = GetHeroItem();
				var prev = item.skinIndex;
				// SkinChanged is raised only when the value actually changes; the same holds for
				// SkinBuildingChanged below.
				if (prev != value)
				{
					item.skinIndex = value;
					RaiseCallback(CallbackEventType.SkinChanged);
				}
			}
		}

		public int skinBuildingIndex
		{
			get { return GetHeroItem().skinBuildingIndex; }
			private set
			{
				var item = GetHeroItem();
				var prev = item.skinBuildingIndex;
				if (prev != value)
				{
					item.skinBuildingIndex = value;
					RaiseCallback(CallbackEventType.SkinBuildingChanged);
				}
			}
		}


		//Local var
		private Dictionary<int, Texture2D> avatarsByPlatform = new Dictionary<int, Texture2D>();
		/// <summary>
		/// One listener list per event type, created on the first AddCallback for that type;
		/// RemoveCallbacks empties the whole table.
		/// </summary>
		private Dictionary<CallbackEventType, List<Action<IProfile>>> events = new Dictionary<CallbackEventType, List<Action<IProfile>>>();

		//HERO METHODS
		public int GetSkinIndex(int heroClientId)
		{
			// Looks the hero up by client id, not by list position.
			return this.GetHeroItem(heroClientId).skinIndex;
		}

		public int GetSkinBuildingIndex(int heroClientId)
		{
			return this.GetHeroItem(heroClientId).skinBuildingIndex;
		}

		public void SetSkinIndex(int value)
		{
			this.skinIndex = value;
		}

		//Friendlist methods
		public void RemoveFromFriendList(FriendsListType listType)
		{
			// listType is a set of bit flags: clearing Steam from Common | Steam leaves Common.
			this.listType = this.listType & ~listType;
		}

		public void AddToFriendList(FriendsListType listType)
		{
			this.listType = this.listType | listType;
		}

		public bool IsInList(FriendsListType listType)
		{
			// True when any of the given flags is set; IsNotInList returns the opposite.
			return (this.listType & listType) != 0;
		}

		public bool IsNotInList(FriendsListType listType)
		{
			return (this.listType & listType) == 0;
		}

		public virtual void SetAvatarIndex(int avatarIndex)
		{
			this.avatarIndex = avatarIndex;
			// AvatarChanged fires on every call, even when the index is unchanged.
			this.RaiseCallback(CallbackEventType.AvatarChanged);
		}

		public virtual void SetAvatarBorderIndex(int avatarBorderIndex)
		{
			this.avatarBorderIndex = avatarBorderIndex;
			this.RaiseCallback(CallbackEventType.AvatarBorderChanged);
		}

		public Dictionary<int, Texture2D> GetAvatars()
		{
			// Returns the stored dictionary itself, so callers see later avatar updates.
			return this.avatarsByPlatform;
		}

		public void SetPlatformAvatar(IPlatform platform, Texture2D image)
		{
			// One texture per platform index; a second call for the same platform replaces the
			// first.
			if (this.avatarsByPlatform.ContainsKey(platform.platformIndex) == false)
			{
				this.avatarsByPlatform.Add(platform.platformIndex, image);
			} else
			{
				this.avatarsByPlatform[platform.platformIndex] = image;
			}
		}

		public void SetIsFriend(FriendConnection connectionType)
		{
			var yes = true;
			// Each direction is its own bit and isFriend needs both, so AtoB alone gives
			// isMeToFriend true and isFriend false.
			this.isMeToFriend = (connectionType & FriendConnection.AtoB) != 0;
			this.isFriendToMe = (connectionType & FriendConnection.BtoA) != 0;
			this.isFriend = this.isMeToFriend == yes && this.isFriendToMe == yes;

			this.friendConnectionType = connectionType;
		}

		public void SetUserID(string id)
		{
			this.id = id;
		}

		public void SetUserName(string name)
		{
			this.userName = name;
			// NameChanged fires on every call, even with the same name.
			this.RaiseCallback(CallbackEventType.NameChanged);
		}
		public void SetServerUserId(long value)
		{
			this.serverUserId = value;
		}

		public void SetIsNew(bool value)
		{
			this.isNew = value;
		}

		public void AddExperience(int value)
		{
			// Routed through SetExperience, so its previous-value and event rules apply.
			this.SetExperience(this.experience + value);
		}

		public void SetExperience(int value)
		{
			var diff = this.experience != value;
			var prev = this.experience;
			this.experience = value;
			this.experiencePreviousValue = prev;
			// No event when the value is unchanged or the old value was 0: 0→120 raises nothing,
			// then 120→150 raises ExperienceChanged with experiencePreviousValue 120.
			if (diff == true && this.experiencePreviousValue > 0) this.RaiseCallback(CallbackEventType.ExperienceChanged);
		}

		public void SetLeagueIndex(int value)
		{
			var diff = this.leagueIndex != value;
			var prev = this.leagueIndex;
			this.leagueIndex = value;
			this.leaguePreviousIndex = prev;
			// Same rule as experience: moving away from index 0 raises no LeagueChanged.
			if (diff == true && this.leaguePreviousIndex > 0) this.RaiseCallback(CallbackEventType.LeagueChanged);
		}

		public void SetLeaguePlace(int value)
		{
			this.leaguePlace = value;
			// Unlike SetLeagueIndex, this and the other league setters below raise LeagueChanged
			// on every call.
			this.RaiseCallback(CallbackEventType.LeagueChanged);
		}

		public void SetLeagueRating(int value)
		{
			this.leagueRating = value;
			this.RaiseCallback(CallbackEventType.LeagueChanged);
		}

		public void SetBestLeagueIndex(int value)
		{
			this.bestLeagueIndex = value;
			this.RaiseCallback(CallbackEventType.LeagueChanged);
		}

		public void SetBestLeaguePlace(int value)
		{
			this.bestLeaguePlace = value;
			this.RaiseCallback(CallbackEventType.LeagueChanged);
		}

		public void SetBestLeagueRating(int value)
		{
			this.bestLeagueRating = value;
			this.RaiseCallback(CallbackEventType.LeagueChanged);
		}

		public void SetHeroClientId(int value)
		{
			this.heroClientId = value;
			this.RaiseCallback(CallbackEventType.HeroChanged);
		}

		public void SetStatistic(ProfileResponseTO.StatisticTO stat)
		{
			// Statistics changes raise no event.
			this.stat = new ProfileStatistic(stat);
		}

		public virtual void SetThings(ThingsTO things)
		{
			this.things = new ProfileThings(things);
			this.RaiseCallback(CallbackEventType.ThingChanged);
		}

		public virtual void SetSocials(BRINOLIO.ServerApi.ProfileSocialsTO data)
		{
			this.socials = new ProfileSocials(data);
			this.RaiseCallback(CallbackEventType.SocialsChanged);
		}

		public void PutThingIntoSlot(int slotId, ProfileThings.ProfileThing thing)
		{
			// Needs things to have been set through SetThings first.
			this.things.PutThingIntoSlot(slotId, thing);
			this.RaiseCallback(CallbackEventType.ThingChanged);
		}

		public void SetHeroes(List<ProfileResponseTO.HeroClientTO> list)
		{
			var firstTime = false;
			// A missing or empty list is rebuilt by appending; otherwise entries are updated in
			// place by position.
			if (this.heroes == null || this.heroes.Count == 0)
			{
				firstTime = true;
				this.heroes = new List<ProfileHero>();
			}
			for (int i = 0, heroesListCount = HeroesManager.GetItems().Length; i < heroesListCount; ++i)
			{
				var heroId = HeroesManager.GetItems()[i].info.clientId;
				var level = 0;
				// Position i matches HeroesManager.GetItems()[i], and an existing item there is
				// reused instead of being recreated.
				var item = i < this.heroes.Count && this.heroes[i] != null ? this.heroes[i] : new ProfileHero();
				var heroResp = list.FirstOrDefault(x => x.clientId == heroId);
				if (heroResp != null) {
					item.SetInfo(heroResp);
				} else {
					// Heroes the server didn't send get default data at level 0.
					item.FillDefault(heroId, level);
				}
				if (firstTime) this.heroes.Add(item);
				else this.heroes[i] = item;
			}
			// All four events fire on every call, whatever changed.
			this.RaiseCallback(CallbackEventType.HeroCardsChanged);
			this.RaiseCallback(CallbackEventType.HeroSoulsChanged);
			this.RaiseCallback(CallbackEventType.HeroChargeChanged);
			this.RaiseCallback(CallbackEventType.HeroChargeTimeChanged);
		}

		public List<Action<IProfile>> GetEvents(CallbackEventType eventType)
		{
			List<Action<IProfile>> funcList;
			// Returns the stored list that RaiseCallback walks, or null when nothing was ever
			// registered for the type.
			if (this.events.TryGetValue(eventType, out funcList) == true)
			{
				return funcList;
			}

			return null;
		}

		public void AddCallback(CallbackEventType eventType, Action<IProfile> callback)
		{
			List<Action<IProfile>> funcList;
			if (this.events.TryGetValue(eventType, out funcList) == true)
			{
				// Duplicates are kept, so a callback added twice is scheduled twice per raise.
				funcList.Add(callback);
			} else
			{
				funcList = new List<Action<IProfile>>();
				funcList.Add(callback);
				this.events.Add(eventType, funcList);
			}
		}

		public void RemoveCallback(CallbackEventType eventType, Action<IProfile> callback)
		{
			List<Action<IProfile>> funcList;
			if (this.events.TryGetValue(eventType, out funcList) == true)
			{
				// Removes one occurrence; an unknown type or callback is ignored.
				funcList.Remove(callback);
			}
		}

		public void RaiseCallback(CallbackEventType eventType)
		{
			List<Action<IProfile>> funcList;
			if (this.events.TryGetValue(eventType, out funcList) == true)
			{
				for (int i = 0; i < funcList.Count; ++i)
				{
					var listener = funcList[i];
					if (listener != null)
					{
						// Each delegate of the listener is scheduled with this profile as its only
						// argument; null entries are skipped.
						Coroutines.AccumulateRunNextFrame(this, listener.GetInvocationList(), new object[] { this });
					}
				}
			}
		}

		public void RemoveCallbacks()
		{
			this.events.Clear();
		}

		public ProfileHero GetSelected()
		{
			// Fallback order: the hero matching heroClientId, then the first bought hero, then the
			// first hero in the list.
			if (this.heroClientId == -1) return null;
			if (this.heroes == null) return null;

			var profileHero = this.heroes.FirstOrDefault(element =>
			{
				return element.info != null && element.info.clientId == this.heroClientId;
			});
			if (profileHero == null)
			{
				profileHero = this.heroes.FirstOrDefault(element =>
				{
					var yes = true;
					return element.bought == yes;
				});
				if (profileHero == null) profileHero = this.heroes.First();
			}
			return profileHero;
		}

		public bool HeroLevelUp(BRINOLIO.Database.HeroInfo heroInfo)
		{
			var profileHero = this.GetHeroItem(heroInfo);
			// Returns false with no event when the hero isn't in the list; HeroLevelChanged fires
			// only when LevelUp succeeds.
			if (profileHero == null) return false;
			var upgradeSuccess = profileHero.LevelUp();
			if (upgradeSuccess == true) this.RaiseCallback(CallbackEventType.HeroLevelChanged);
			return upgradeSuccess;
		}

		public int GetHeroesUpgradeAvailableCount()
		{
			var count = 0;
			for (var i = 0; i < this.heroes.Count; ++i)
			{
				// Both counters walk heroes directly, so SetHeroes must have run first.
				if (this.heroes[i].IsUpgradeAvailable() == true) ++count;
			}
			return count;
		}

		public int GetHeroesOpenedCount()
		{
			var count = 0;
			for (var i = 0; i < this.heroes.Count; ++i)
			{
				// A hero counts as opened once its level is above 0.
				if (this.heroes[i].level > 0) ++count;
			}
			return count;
		}

		public HeroInfo GetHeroInfo()
		{
			var profileHero = this.GetSelected();
			if (profileHero == null) {
				// With no selected hero, a random hero's info is returned instead of null.
				return HeroesManager.GetRandomItem().info;
			}
			return profileHero.info;
		}

		public ProfileHero GetHeroItem()
		{
			return this.GetSelected();
		}

		public ProfileHero GetHeroItem(HeroInfo info)
		{
			return this.GetHeroItem(info.clientId);
		}

		public ProfileHero GetHeroItem(int heroId)
		{
			return this.heroes.FirstOrDefault(item => item.info != null && item.info.clientId == heroId);
		}
		//HERO METHODS

		public bool IsReadyToPlay()
		{
			var yes = true;
			// Ready only when the profile belongs to the Common friend list.
			return this.IsInList(FriendsListType.Common) == yes;
		}

		public void SetInfo(FriendListTO.FriendItem data)
		{
			// Lets the active platform fill data.platformId before the record's fields are read.
			SocialUtils.GetActive().SetupPlatformId(data);

			// Membership is OR-ed in, so a profile met in several friend lists keeps every flag.
			this.AddToFriendList((FriendsListType)data.listType);
			this.SetServerUserId(data.userId);
			this.SetUserName(data.name);
			this.SetExperience(data.exp);
			this.SetLeagueIndex(data.leagueIndex);
			this.SetLeaguePlace(data.leaguePlace);
			this.SetLeagueRating(data.leagueRating);
			this.SetBestLeagueIndex(data.bestLeagueIndex);
			this.SetBestLeaguePlace(data.bestLeaguePlace);
			this.SetBestLeagueRating(data.bestLeagueRating);
			this.SetAvatarIndex(data.avatarIndex);
			this.SetAvatarBorderIndex(data.avatarBorderIndex);
			// A friend item carries no items or social data, so both are built from null.
			this.SetThings(null);
			this.SetSocials(null);
			this.SetIsFriend((FriendConnection)data.connectionType);
		}

		public void SetInfo(UserProfileResponseTO data, System.Action callback)
		{
			SocialUtils.GetActive().SetupPlatformId(data);

			this.SetServerUserId(data.userId);
			this.SetUserName(data.name);
			this.SetExperience(data.exp);
			this.SetLeagueIndex(data.leagueIndex);
			this.SetLeaguePlace(data.leaguePlace);
			this.SetLeagueRating(data.leagueRating);
			this.SetBestLeagueIndex(data.bestLeagueIndex);
			this.SetBestLeaguePlace(data.bestLeaguePlace);
			this.SetBestLeagueRating(data.bestLeagueRating);
			this.SetAvatarIndex(data.avatarIndex);
			this.SetAvatarBorderIndex(data.avatarBorderIndex);

			// Besides the shared fields, this record sets the selected hero, heroes, statistics,
			// items and socials; friend-list membership and friend connection stay as they were.
			this.SetHeroClientId(data.heroClientId);
			this.SetHeroes(data.heroes);
			this.SetStatistic(data.stat);
			this.SetThings(data.things);
			this.SetSocials(data.socials);
			// callback is optional and runs right after every field is set.
			if (callback != null) callback.Invoke();
		}

		public static IProfile[] Create(UserProfileResponseTO[] data, Func<IProfile, bool> filter = null)
		{
			var list = new List<IProfile>();
			for (int i = 0; i < data.Length; i++)
			{
				var userProfile = new UserProfile();
				userProfile.SetInfo(data[i], null);

				// A null filter keeps every profile; a filter sees the profile already filled by
				// SetInfo.
				if (filter == null || filter.Invoke(userProfile) == true)
				{
					list.Add(userProfile);
				}
			}
			return list.ToArray();
		}

		public static IProfile[] Create(FriendListTO.FriendItem[] data, Func<IProfile, bool> filter = null)
		{
			var list = new List<IProfile>();
			for (int i = 0; i < data.Length; i++)
			{
				var userProfile = new UserProfile();
				userProfile.SetInfo(data[i]);

				// Same flow as the overload above, but friend items fill friend-list membership
				// and friend connection instead of heroes.
				if (filter == null || filter.Invoke(userProfile) == true)
				{
					list.Add(userProfile);
				}
			}
			return list.ToArray();
		}
    }
}
