/*
 * Loads every chest definition once at late initialization and resolves chests by client id or by
 * profile slot. It also drives the opening flow through windows. OpenChest either shows
 * StartChestScreen for a slot chest that is not ready, offering start, gems or video, or goes
 * straight to OpenChest_INTERNAL. That method shows OpenChestScreen and then asks the profile to
 * open the chest, filling the screen on success. OpenChestCustom and OpenChestCampaign show the
 * same screen for drops that already have data and for campaign chests.
 */
using System;
using System.Collections;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Mobile.Craft.OpenChest;
using BRINOLIO.UI.Mobile.Craft.StartChest;
using UnityEngine;
using UnityEngine.Serialization;
using Math = BRINOLIO.Math;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Ads;

namespace BRINOLIO.Managers
{
	public class ChestsManager : BaseManager<ChestsManager>
	{
		#region BASE
		/// <summary>
		/// The service must exist before any static accessor runs, because those accessors read
		/// instance.service.
		/// </summary>
		public override IEnumerator InitializeLate(Action callback = null)
		{
			this.service = new Service();
			this.service.Init();

			return base.InitializeLate(callback);
		}
		#endregion

		#region SERVICE

		[Serializable]
		public class Service
		{
			/// <summary>
			/// Snapshot of the filtered database taken in Init; GetItems returns this same array.
			/// </summary>
			private ChestInfo[] items;

			public void Init()
			{
				this.items = DatabaseManager.GetFiltered<ChestInfo>();
			}

			public ChestInfo[] GetItems()
			{
				return this.items;
			}

			public ChestInfo GetItem(int id)
			{
				// Null when no chest has this client id; with duplicate ids the first in array
				// order wins.
				return this.items.FirstOrDefault(x => x.clientId == id);
			}
		}
		#endregion

		public ChestsManager.Service service;

		public static ChestInfo[] GetItems()
		{
			return BaseManager<ChestsManager>.instance.service.GetItems();
		}

		public static ChestInfo GetItem(int id)
		{
			return BaseManager<ChestsManager>.instance.service.GetItem(id);
		}

		public static ChestInfo GetItemBySlotId(int slotId)
		{
			// Negative ids are used directly as chest client ids, with no profile slot lookup.
			if (slotId < 0)
			{
				return GetItem(slotId);
			}

			// For a slot id of 0 or more, the profile's slot chest supplies the client id used for
			// the lookup.
			var localProfile = SocialUtils.GetActive().GetLocalProfile();
			var profileChest = localProfile.chests.GetSlotChest(slotId);

			return GetItem(profileChest.clientId);
		}

		/// <summary>
		/// A negative slot id skips the readiness check and opens directly, not by gems.
		/// </summary>
		public static void OpenChest(int slotId, Action<bool> onResult)
		{
			var profile = SocialUtils.GetActive().GetLocalProfileForEdit();

			if (slotId >= 0)
			{
				var profileChest = ((IProfileChests)profile.chests).GetSlotChest(slotId);

				// not ready -> show chest_info dialog:
				if (!profileChest.ready)
				{
					// Declared first so the callbacks can capture it; they read the variable when
					// a button triggers them, after Show has assigned it.
					StartChestScreen startChestScreen = null;
					startChestScreen = WindowSystem.Show<StartChestScreen>(x =>
					{
						x.OnParametersPass
						(
							profileChest,
							// onOpen:
							() =>
							{
                                Debug.Log("onOpen");
								// The screen stays disabled; if the chest was already started,
								// this path neither re-enables it nor calls onResult.
								startChestScreen.SetDisabled();
								if (!profileChest.started)
								{
									profile.StartChest(slotId,
									(res) =>
										{
											// On success the caller hears true before the screen
											// hides; on error the screen is re-enabled so the
											// player can retry.
											if (!res.WithError())
											{
												if (onResult != null)
												{
													onResult(true);
												}

												startChestScreen.Hide();
											}
											else
											{
												startChestScreen.SetEnabled();

												if (onResult != null)
												{
													onResult(false);
												}
											}
										}
									);
								}
							},
							//onOpenByGems:
							() =>
							{
								startChestScreen.SetDisabled();
                                
								// Cost is computed from the time left when the button is pressed,
								// so it shrinks as the timer runs.
								var seconds = profileChest.GetSeconds();
								var cost = Math.SecondsToGems(seconds);
                                Debug.Log(string.Format("onOpenByGems: {0}", cost));
								if (profile.resources.gems >= cost)
								{
									startChestScreen.Hide();
									// The start screen hides before opening, and gems are
									// subtracted locally only if the open result is true.
									BaseManager<ChestsManager>.instance.OpenChest_INTERNAL(slotId, true,
									(result) =>
										{
											if (result)
											{
												profile.SubtractResources(new CostResources(gems: cost));
											}
                                            
											if (onResult != null)
											{
												onResult(result);
											}
										}
									);
								}
								else
								{
									// Not enough gems: the player is offered the shop and onResult
									// is not called.
									startChestScreen.Hide();
									PurchasesManager.ShowGoToShopRequest();
								}
							},
							//onOpenByVideo:
							() =>
							{
								startChestScreen.SetDisabled();

								// Only the third callback grants time; the other two just
								// re-enable the screen.
								Ads.Show("video",
										 null,
										 () =>
										 {
                                             NetworkManager.OnVideoAdFinished(
                                                 resp =>
                                                 {
                                                     // After the server acknowledges the ad, the opening
                                                     // chest's time drops by the video seconds and
                                                     // listeners are notified of the change.
                                                     profile.chests.SubtractOpeningChestTime(CraftManager.GetVideoSeconds());
                                                     profile.RaiseCallback(CallbackEventType.ChestsTimeChanged);

                                                     startChestScreen.SetEnabled();
                                                 }
                                             );
										 }, () =>
										 {
											 startChestScreen.SetEnabled();
										 }, () =>
										 {
											 startChestScreen.SetEnabled();
										 });
							}
						);
					}
					);

					return;
				}
			}

			// Reached for ready chests or negative slot ids.
			BaseManager<ChestsManager>.instance.OpenChest_INTERNAL(slotId, false, onResult);
		}

		private void OpenChest_INTERNAL(int slotId, bool byGems, Action<bool> onResult)
		{
			var profile = SocialUtils.GetActive().GetLocalProfileForEdit();

			var chestInfo = ChestsManager.GetItemBySlotId(slotId);

			// A missing chest is only logged; the screen still receives the null info.
			if (chestInfo == null)
			{
				Debug.LogError("No Chest found in slot: " + slotId);
			}

			var chestScreen = WindowSystem.Show<OpenChestScreen>(
                    x =>
                    {
                        x.OnParametersPass(chestInfo);
                    }
                );

			// If the screen failed to show, no open request is sent and onResult is never called.
			if (chestScreen != null)
			{
				profile.OpenChest(slotId, byGems,
				    res =>
				    {
					    if (!res.WithError())
					    {
						    chestScreen.SetData(res.data);
						    if (onResult != null)
						    {
							    onResult(true);
						    }
					    }
					    else
					    {
                            chestScreen.Hide();
							if (onResult != null)
							{
								onResult(false);
							}
                        }
				    }
				);
			}
		}

		/// <summary>
		/// Uses drop data the caller already has, so the screen is filled at once and no server
		/// response is awaited.
		/// </summary>
		public static void OpenChestCustom(int chestClientId, ChestDropResponseTO chestData)
		{
			var profile = SocialUtils.GetActive().GetLocalProfileForEdit();

			var chestInfo = ChestsManager.GetItem(chestClientId);
			var chestScreen = WindowSystem.Show<OpenChestScreen>(
                    x =>
                    {
                        x.OnParametersPass(chestInfo);
                    }
                );
			chestScreen.SetData(chestData);
			profile.OpenChestCustom(chestData);
		}

		public static void OpenChestCampaign(int seasonId, int chestId, ChestInfo chestInfo, Action<bool> callback)
		{
			var profile = SocialUtils.GetActive().GetLocalProfileForEdit();

			var chestScreen = WindowSystem.Show<OpenChestScreen>(
				x =>
				{
					x.OnParametersPass(chestInfo);
				});

			// The screen is shown before the request; an error hides it and reports false.
			profile.OpenCampaignChest(
									seasonId,
									chestId,
									response =>
									{
										if (!response.WithError())
										{
											chestScreen.SetData(response.data);

											if (callback != null)
											{
												callback.Invoke(true);
											}
										}
										else
										{
											chestScreen.Hide();

											if (callback != null)
											{
												callback.Invoke(false);
											}
										}
									}
									);
		}
	}
}
