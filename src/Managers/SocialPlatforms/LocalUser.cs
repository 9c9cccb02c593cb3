/*
 * Holds the signed-in player's profile state and keeps it in step with the server: resources,
 * energy, chests, shop, heroes, avatars, linked socials and saved client data. Most mutators
 * change local state and then raise a CallbackEventType through RaiseCallback so listeners can
 * refresh. Social links and avatar choices are applied before the server replies and rolled back
 * when NetworkManager reports an error. Purchases and chest openings change state only in the
 * success branch of the response. Timers advance only when frame deltas are passed to
 * SubtractEnergyTime, SubtractChests and TickHeroesCharge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace BRINOLIO.Managers.SocialPlatforms
{
	/// <summary>
	/// Collection of user Profile fields
	/// </summary>
	public class LocalUser : UserProfile, ILocalUser, ILocalProfile
	{
		public bool nameIsDefault { get; private set; }

		public User.UserFlags flags { get; private set; }

		public User.TestVariant testVariant { get; private set; }

		public bool authenticated { get; private set; }

		public IUserProfile[] friends { get; private set; }

		public bool underage { get; private set; }

		public IBinData binData { get; private set; }

		public int energy { get; private set; }

		public int maxEnergy { get; private set; }

		/// <summary>
		/// Время до следующего заряда
		/// </summary>
		public float energySec { get; private set; }

		/// <summary>
		/// Full recharge period in seconds; SubtractEnergy and SubtractEnergyTime restart energySec
		/// from this value.
		/// </summary>
		public int energyChargeTime { get; private set; }

		public int[] availableAvatars { get; private set; }

		public int[] availableAvatarBorders { get; private set; }

		public CostResources resources { get; private set; }

		public IProfileChests chests { get; private set; }

		public IProfileShop shop { get; private set; }

		public void SetAvailableAvatars(int[] list)
		{
			// A null list falls back to avatar ids 1 through 25.
			if (list == null)
			{
				list = new []{
					1,2,3,4,5,6,7,8,9,10,
					11,12,13,14,15,16,17,18,19,20,
					21,22,23,24,25
				};
			}
			availableAvatars = list;
		}

		public void SetAvailableAvatarBorders(int[] list)
		{
			if (list == null)
			{
				// A null list falls back to the single border id 1.
				list = new int[] {1};
			}
			availableAvatarBorders = list;
		}

		public void AddAvailableAvatar(int avatarId)
		{
			// Requires SetAvailableAvatars to have run first, because ToList throws on a null
			// array; duplicates are not filtered, and a new array replaces the old one.
			var list = availableAvatars.ToList();
			list.Add(avatarId);
			availableAvatars = list.ToArray();

			RaiseCallback(CallbackEventType.AvatarChanged);
		}

		public void AddAvailableAvatarBorder(int borderId)
		{
			var list = availableAvatarBorders.ToList();
			list.Add(borderId);
			availableAvatarBorders = list.ToArray();

			RaiseCallback(CallbackEventType.AvatarBorderChanged);
		}

		/// <summary>
		/// True when any bit of flag is set in flags, so a combined flag matches if even one of its
		/// bits is present.
		/// </summary>
		public bool HasFlag(User.UserFlags flag)
		{
			return (flags & flag) != 0;
		}

		public void AddThing(ThingTO thing)
		{
			things.Add(thing);
			RaiseCallback(CallbackEventType.ThingAdd);
		}

		public void AddSocial(int networkId, string accountId)
		{
			// The link is added and announced before the server replies; on an error response it
			// is removed again and SocialsChanged is raised a second time.
			socials.Add(networkId, accountId);
			RaiseCallback(CallbackEventType.SocialsChanged);
			NetworkManager.ProfileAddSocial(networkId, accountId, resp =>
			{
				// если была грохнута ошибка, то убираем соцсеть из списка
				if (resp.WithError())
				{
					socials.Remove(networkId);
					RaiseCallback(CallbackEventType.SocialsChanged);
				}
			});
		}

		public void RemoveSocial(int networkId)
		{
			// The account id is captured before removal so that an error response can restore the
			// same link.
			var accountId = socials.GetAccountByNetworkId(networkId);
			socials.Remove(networkId);
			RaiseCallback(CallbackEventType.SocialsChanged);
			NetworkManager.ProfileRemoveSocial(networkId, resp =>
			{
				// если была грохнута ошибка, то возвращаем соцсеть
				if (resp.WithError())
				{
					socials.Add(networkId, accountId);
					RaiseCallback(CallbackEventType.SocialsChanged);
				}
			});
		}

		public void SetBinData(ClientDataTO data)
		{
			IBinData binData = this.binData;
			// Load receives the current binData by reference together with an editable object
			// built from the server data, and may replace it; the result is written back to the
			// property.
			BinDataSerializer.Load(serverUserId, ref binData, new BinDataEditable(data));
			this.binData = binData;
			RaiseCallback(CallbackEventType.BinDataChanged);
		}

		/// <summary>
		/// Сохранить настройки игрока
		/// </summary>
		public void SaveBinData(System.Action<IResponse> callback = null)
		{
			// The callback is wrapped so that callers may pass null.
			BinDataSerializer.Save(binData, serverUserId, resp =>
			{
				if (callback != null)
				{
					callback(resp);
				}
			});
		}

		public void BuyHero(Database.HeroInfo info, Action onSuccess, Action<Error> onFail = null)
		{
			var id = info.clientId;
			NetworkManager.BuyHero(id, (response) =>
			{
				// On success the hero is added or updated from the response, selected as the
				// current hero, and gold and gems are replaced by the server's totals before
				// HeroBought and onSuccess fire.
				if (!response.WithError())
				{
					var item = AddHero(response.data.item);
					SetHeroClientId(item.info.clientId);
					SetResources(response.data.gold, response.data.gems);

					RaiseCallback(CallbackEventType.HeroBought);
					if (onSuccess != null)
					{
						onSuccess();
					}
				}
				else
				{
					// Errors go to onFail when one is given; otherwise GameManager.RaiseError
					// handles them.
					if (onFail != null)
					{
						onFail(response.error);
					}
					else
					{
						GameManager.RaiseError(response);
					}
				}
			});
		}

		public ProfileHero AddHero(ProfileResponseTO.HeroClientTO serverInfo)
		{
			// Matches on clientId: an existing hero is updated in place rather than added a second
			// time.
			var hero = heroes.FirstOrDefault(element => element.info.clientId == serverInfo.clientId);
			if (hero == null)
			{
				hero = new ProfileHero();
				hero.SetInfo(serverInfo);
				heroes.Add(hero);
			}
			else
			{
				hero.SetInfo(serverInfo);
			}
			return hero;
		}

		public override void SetAvatarIndex(int avatarIndex)
		{
			// An unchanged index skips the request. The new index is applied before the server
			// call, and on error the old one is restored through base.SetAvatarIndex, which does
			// not re-enter this override or send another request.
			if (avatarIndex != this.avatarIndex)
			{
				var oldIndex = this.avatarIndex;
				base.SetAvatarIndex(avatarIndex);

				NetworkManager.SaveAvatar(avatarIndex, resp =>
				{
					if (resp.WithError())
					{
						// если что-то пошло не так возвращаем старый аватар
						base.SetAvatarIndex(oldIndex);
					}
				});
			}
		}

		public override void SetAvatarBorderIndex(int avatarBorderIndex)
		{
			// Same apply-then-revert pattern as SetAvatarIndex, applied to the avatar border.
			if (avatarBorderIndex != this.avatarBorderIndex)
			{
				var oldIndex = this.avatarBorderIndex;
				base.SetAvatarBorderIndex(avatarBorderIndex);

				NetworkManager.SaveAvatarBorder(avatarBorderIndex, resp =>
				{
					if (resp.WithError())
					{
						// если что-то пошло не так возвращаем старый border
						base.SetAvatarBorderIndex(oldIndex);
					}
				});
			}
		}

		public void Authenticate(Action<bool> callback)
		{
			// Both overloads hand this user to whichever platform is installed in Social.Active.
			Social.Active.Authenticate(this, callback);
		}

		public virtual void Authenticate(Action<bool, string> callback)
		{
			Social.Active.Authenticate(this, callback);
		}

		public void LoadFriends(Action<bool> callback)
		{
			Social.Active.LoadFriends(this, callback);
		}

		public void SetAuthenticated(bool value)
		{
			authenticated = value;
		}

		public void SetFriends(IUserProfile[] friends)
		{
			// Each incoming profile is copied into a new Profile marked as a two-way friend; a
			// null array throws.
			this.friends = new Profile[friends.Length];
			for (var i = 0; i < this.friends.Length; i++)
			{
				var userProfile = friends[i];
				Profile profile = new Profile();
				profile.SetUserID(userProfile.id);
				profile.SetPlatformAvatar(SocialUtils.GetActive(), userProfile.image);
				profile.SetIsFriend(ServerApi.FriendConnection.Both);
				profile.SetUserName(userProfile.userName);
				this.friends[i] = profile;
			}
		}

		public void SetUnderage(bool value)
		{
			underage = value;
		}

		public void SetNameIsDefault(bool value)
		{
			nameIsDefault = value;
		}

		public void SetFlags(int value)
		{
			// The raw integer is cast without validation, so bits with no named flag are kept.
			flags = (User.UserFlags) value;
		}

		public void SetTestVariant(int value)
		{
			testVariant = (User.TestVariant) value;
			RaiseCallback(CallbackEventType.TestVariantChanged);
		}

		public void SetState(UnityEngine.SocialPlatforms.UserState state)
		{
			// The state is forwarded to ChatManager as a byte and is not stored on this object.
			ChatManager.instance.SetState((byte)state);
		}

		public void SetShop(FairDataTO data)
		{
			// The shop is replaced as a whole rather than merged.
			var profileShop = new ProfileShop();
			profileShop.SetInfo(data);
			shop = profileShop;
			RaiseCallback(CallbackEventType.ShopChanged);
		}

		public void BuyCard(ProfileShop.CardItem card, int count, System.Action<bool> onResult)
		{
			// The price is read before the request and before Buy updates the card, so the gold
			// deducted is the price at call time.
			var cost = card.GetPrice(count);
			Debug.Log(string.Format("Price: {0}, stepIndex: {1}, count: {2}", cost, card.stepIndex, count));
			NetworkManager.BuyShopFair(card.id, count, res =>
			{
				if (!res.WithError())
				{
					// On success, gold is deducted locally, the shop records the purchase and the
					// cards are credited; onResult is called on both branches, so it must not be
					// null.
					SubtractResources(new CostResources {gold = cost});
					var profileShop = shop as ProfileShop;
					profileShop.Buy(card, count);

					AddCards(new ChestDropResponseTO.CardTO[]{ new ChestDropResponseTO.CardTO { heroId = card.heroId, skillId = card.skillId, count = count } });
					onResult(true);
					RaiseCallback(CallbackEventType.ShopChanged);
				}
				else
				{
					onResult(false);
				}
			});
		}

		public void AddResources(CostResources other)
		{
			resources += other;
			RaiseCallback(CallbackEventType.ResourcesChanged);
		}

		public void SubtractResources(CostResources other)
		{
			resources -= other;
			RaiseCallback(CallbackEventType.ResourcesChanged);
		}

		public void SetResources(CostResources data)
		{
			// Stores a new CostResources built from data, not the instance passed in.
			resources = new CostResources(data);
			RaiseCallback(CallbackEventType.ResourcesChanged);
		}

		public void SetResources(int gold, int gems)
		{
			resources = new CostResources(gold, gems);
			RaiseCallback(CallbackEventType.ResourcesChanged);
		}

		public void StartChest(int slotId, Action<IResponse> callback)
		{
			NetworkManager.StartChest(slotId, res =>
			{
				// The callback receives the response whether or not it failed; ChestsChanged fires
				// only when OnStart returns true.
				if (!res.WithError())
				{
					var profileChests = chests as ProfileChests;
					var isChested = profileChests.OnStart(slotId);
					if (isChested)
					{
						RaiseCallback(CallbackEventType.ChestsChanged);
					}
				}
				if (callback != null)
				{
					callback(res);
				}
			});
		}

		public void OpenChestCustom(ChestDropResponseTO chestData)
		{
			// Shared by OpenChest and OpenCampaignChest: grants gold, gems and cards, grants souls
			// only when present, then raises ChestsChanged.
			AddResources(new CostResources(chestData.gold, chestData.gems));
			AddCards(chestData.cards);
			if (chestData.souls != null)
			{
				AddSouls(chestData.souls.heroId, chestData.souls.count);
			}

			RaiseCallback(CallbackEventType.ChestsChanged);
		}

		public void OpenChest(int slotId, bool byGems, Action<ResponseData<ChestDropResponseTO>> callback)
		{
			NetworkManager.OpenChest(slotId, byGems, res =>
			{
				if (!res.WithError())
				{
					var profileChests = chests as ProfileChests;
					// If OnOpen returns false, no rewards are granted locally and an error is
					// logged, but the callback still receives the successful response.
					var isChested = profileChests.OnOpen(slotId);
					if (isChested)
					{
						OpenChestCustom(res.data);
					}
					else
					{
						Debug.LogError("Err: Out of sync");
					}
				}
				else
				{
					Debug.LogError(string.Format("Err: {0}", res.error.text));
				}
				if (callback != null)
				{
					callback(res);
				}
			});
		}

		public void OpenCampaignChest(int seasonId, int chestId, Action<ResponseData<ChestDropResponseTO>> callback)
		{
			NetworkManager.OpenCampaignChest(seasonId, chestId, res =>
			{
				if (!res.WithError())
				{
					// The chest is removed from its campaign season in binData before its rewards
					// are granted.
					var season = binData.campaign.GetSeason(seasonId);
					season.RemoveChest(chestId);
					OpenChestCustom(res.data);
				}
				else
				{
					Debug.LogError(string.Format("Err: {0}", res.error.text));
				}
				if (callback != null)
				{
					callback(res);
				}
			});
		}

		public void AddSouls(int heroId, int count)
		{
			var any = false;
			// Every hero whose clientId matches receives the souls; HeroSoulsChanged fires only
			// when at least one hero matched.
			for (var i = 0; i < heroes.Count; i++)
			{
				if (heroes[i].info.clientId == heroId)
				{
					heroes[i].souls += count;
					any = true;
				}
			}
			if (any)
			{
				RaiseCallback(CallbackEventType.HeroSoulsChanged);
			}
		}

		public void AddCards(ChestDropResponseTO.CardTO[] cards)
		{
			for (var i = 0; i < cards.Length; i++)
			{
				var card = cards[i];
				var hero = GetHeroItem(card.heroId);
				// skillId is passed reduced by one, so skillId 3 reaches the hero as 2.
				hero.AddCards(card.skillId - 1, card.count);
			}
			// Raised once after the loop, even for an empty array.
			RaiseCallback(CallbackEventType.HeroCardsChanged);
		}

		public void SetChests(ChestsTO data)
		{
			chests = new ProfileChests(data);
			RaiseCallback(CallbackEventType.ChestsChanged);
		}

		public void SubtractChests(float deltaTime)
		{
			var profileChests = chests as ProfileChests;
			// Does nothing until SetChests has installed a ProfileChests; ChestsTimeChanged fires
			// only when SubtractTime returns true.
			if (profileChests != null)
			{
				if (profileChests.SubtractTime(deltaTime))
				{
					RaiseCallback(CallbackEventType.ChestsTimeChanged);
				}
			}
		}

		public void FillEnergy()
		{
			energy = maxEnergy;
			// Setting energySec to zero stops the recharge timer.
			energySec = 0;
			RaiseCallback(CallbackEventType.EnergyChanged);
		}

		public void AddEnergy(int value = 1)
		{
			// The amount is clamped into 1..maxEnergy, so with maxEnergy 5 AddEnergy(0) adds 1 and
			// AddEnergy(10) adds 5; energy itself is not capped here.
			value = Mathf.Clamp(value, 1, maxEnergy);
			energy += value;
			RaiseCallback(CallbackEventType.EnergyChanged);
		}

		public void SetEnergy(int current, int max, int secondsTillCharge, int energyChargeTime)
		{
			energy = current;
			maxEnergy = max;
			energySec = secondsTillCharge;
			this.energyChargeTime = energyChargeTime;
			RaiseCallback(CallbackEventType.EnergyChanged);
		}

		public void SubtractEnergy(int value)
		{
			// Nothing happens when energy is already zero.
			if (energy <= 0)
			{
				return;
			}
			energy -= value;
			// With maxEnergy 5 and energyChargeTime 300: subtracting 1 from 5 with the timer idle
			// gives energy 4 and starts the timer at 300; subtracting 6 from 4 clamps energy to 0
			// and restarts the timer at 300.
			if (energy <= 0)
			{
				energy = 0;
				energySec = energyChargeTime;
			}
			else if (energySec <= 0 && energy < maxEnergy)
			{
				energySec = energyChargeTime;
			}
			RaiseCallback(CallbackEventType.EnergyChanged);
		}

		public void SubtractEnergyTime(float deltaTime)
		{
			// An energySec at or below zero means no recharge is pending.
			if (energySec <= 0)
			{
				return;
			}
			energySec -= deltaTime;
			// Expiry adds one unit and restarts the full period without carrying any overshoot:
			// energySec 0.5 with deltaTime 2 gives energy plus 1 and energySec 300, not 298.5.
			if (energySec <= 0)
			{
				energy += 1;
				energySec = energyChargeTime;
			}
			// At exactly maxEnergy the timer keeps running; the next expiry pushes energy above
			// the maximum, and this branch then caps it and stops the timer.
			if (energy > maxEnergy)
			{
				energy = maxEnergy;
				energySec = 0;
			}
			RaiseCallback(CallbackEventType.EnergyChanged);
		}

		public void SetHeroesChargeMax(int heroId)
		{
			var hero = GetHeroItem(heroId);
			hero.charges.SetMax();
			RaiseCallback(CallbackEventType.HeroChargeChanged);
		}

		public void AddHeroesCharge(int heroId, int value)
		{
			var hero = GetHeroItem(heroId);
			hero.charges.AddCount(value);
			RaiseCallback(CallbackEventType.HeroChargeChanged);
		}

		public void SubtractHeroesCharge(int heroId, int value)
		{
			var hero = GetHeroItem(heroId);
			hero.charges.SubtractCount(value);
			RaiseCallback(CallbackEventType.HeroChargeChanged);
		}

		/// <summary>
		/// These overloads act on the currently selected hero, heroClientId.
		/// </summary>
		public void AddHeroesCharge(int value)
		{
			AddHeroesCharge(heroClientId, value);
		}

		public void SubtractHeroesCharge(int value)
		{
			SubtractHeroesCharge(heroClientId, value);
		}

		public void TickHeroesCharge(float deltaTime)
		{
			bool anyTimeChanged = false;
			for (int i = 0; i < heroes.Count; i++)
			{
				bool chargeUpdated;
				// HeroChargeChanged can fire once for each hero whose charge changed, while
				// HeroChargeTimeChanged fires at most once per tick.
				if (heroes[i].SubtractChargeTime(deltaTime, out chargeUpdated))
				{
					anyTimeChanged = true;
				}
				if (chargeUpdated)
				{
					RaiseCallback(CallbackEventType.HeroChargeChanged);
				}
			}
			if (anyTimeChanged)
			{
				RaiseCallback(CallbackEventType.HeroChargeTimeChanged);
			}
		}

		public string[] GetFriendsArrayIDs()
		{
			// Requires SetFriends to have run, since friends is assigned nowhere else and is null
			// until then.
			var result = new string[friends.Length];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = friends[i].id;
			}
			return result;
		}
	}
}
