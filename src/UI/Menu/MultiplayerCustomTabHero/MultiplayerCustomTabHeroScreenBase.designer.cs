namespace BRINOLIO.UI.Menu.MultiplayerCustomTabHero
{
	public partial class MultiplayerCustomTabHeroScreenBase
	{
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting()
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: false);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting()
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: false);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting()
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: false);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting()
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: true);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting()
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: true);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting()
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: true);
		}
		
		private BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen INTERNAL_FlowWaiting(System.Boolean hide,
			System.Boolean hideWait,
			System.Boolean async,
			System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onParametersPassCall = null,
			System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance = null)
		{
			return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen>(
				buttonFrom: this,
				pageModelLinkId: 127,
				pageViewLinkId: 28,
				hide: hide,
				hideWait: hideWait,
				onParametersPassCall: onParametersPassCall,
				onInstance: onInstance,
				async: async);
		}
		

		#region For Flow System. WaitingScreen with Waiting.
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					historyItem: historyItem);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					historyItem: historyItem);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					historyItem: historyItem);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					historyItem: historyItem);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					historyItem: historyItem);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					historyItem: historyItem);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					historyItem: historyItem);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					historyItem: historyItem);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					historyItem: historyItem);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					historyItem: historyItem);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					historyItem: historyItem);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					historyItem: historyItem);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters);
				},
				onInstance: onInstance
			);
		}
		
		#endregion

		#region For Flow System. WaitingScreen with Waiting.
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult);
				},
				onInstance: onInstance
			);
		}
		
		#endregion

		#region For Flow System. WaitingScreen with Waiting.
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, System.Boolean restart)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult,
					restart: restart);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, System.Boolean restart)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult,
					restart: restart);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, System.Boolean restart)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult,
					restart: restart);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, System.Boolean restart)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult,
					restart: restart);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, System.Boolean restart)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult,
					restart: restart);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, System.Boolean restart)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: false,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult,
					restart: restart);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, System.Boolean restart)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult,
					restart: restart);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, System.Boolean restart)
		{
			return this.INTERNAL_FlowWaiting(
				hide: false,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult,
					restart: restart);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, System.Boolean restart)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult,
					restart: restart);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, System.Boolean restart)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: false,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult,
					restart: restart);
				},
				onInstance: onInstance
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, System.Boolean restart)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult,
					restart: restart);
				}
			);
		}
		
		public virtual BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen FlowAsyncWaitHideWaiting(System.Action<BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen> onInstance, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters matchParameters, BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result matchResult, System.Boolean restart)
		{
			return this.INTERNAL_FlowWaiting(
				hide: true,
				hideWait: true,
				async: true,
				onParametersPassCall: (BRINOLIO.UI.BattlePreparing.Waiting.WaitingScreen w) => { w.OnParametersPass(
					matchParameters: matchParameters,
					matchResult: matchResult,
					restart: restart);
				},
				onInstance: onInstance
			);
		}
		
		#endregion
		
		#region For Flow System. AreYouSureScreen with ModalWindow.
		
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: false,
				hideWait: false,
				onFunctionEnds: onFunctionEnds
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: false,
				onFunctionEnds: onFunctionEnds
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: true,
				onFunctionEnds: onFunctionEnds
			);
		}
		
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction()
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: false,
				hideWait: false
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction()
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: false
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction()
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: true
			);
		}
		
		private BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen INTERNAL_FlowFunctionAreYouSureFunction(System.Boolean hide,
			System.Boolean hideWait,
			System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds = null,
			System.Action<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen> onParametersPassCall = null)
		{
			BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen newWindow = null;
			var item                                                                  = UnityEngine.UI.Windows.Plugins.Flow.FlowSystem.GetAttachItem(127, 128);
			if (hide == true && hideWait == true)
			{
				this.Hide(() =>
				{
					if (onFunctionEnds != null)
					{
						newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>(w =>
						{
							UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, index =>
							{
								onFunctionEnds(new FlowFunctionAreYouSureFunctionRoutes(w, index));
							});
						}, item, onParametersPassCall);
					}
					else
					{
						newWindow = UnityEngine.UI.Windows.WindowSystem.Show(default(System.Action<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>), item, onParametersPassCall);
					}
					UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 127, 128, hide);
				}, item);
			}
			else
			{
				if (onFunctionEnds != null)
				{
					newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>(w =>
					{
						UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, index =>
						{
							onFunctionEnds(new FlowFunctionAreYouSureFunctionRoutes(w, index));
						});
					}, item, onParametersPassCall);
				}
				else
				{
					newWindow = UnityEngine.UI.Windows.WindowSystem.Show(default(System.Action<BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen>), item, onParametersPassCall);
				}
				UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 127, 128, hide);
				if (hide == true)
				{
					this.Hide(item);
				}
			}
			return newWindow;
		}

		#region By text

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: false,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					text: text);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					text: text);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: true,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					text: text);
				}
			);
		}
		
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: false,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					text: text);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					text: text);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: true,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					text: text);
				}
			);
		}
		
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: false,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					text: text,
					yes: yes,
					no: no);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					text: text,
					yes: yes,
					no: no);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: true,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					text: text,
					yes: yes,
					no: no);
				}
			);
		}
		
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: false,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					text: text,
					yes: yes,
					no: no);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					text: text,
					yes: yes,
					no: no);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: true,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					text: text,
					yes: yes,
					no: no);
				}
			);
		}
		
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: false,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					header: header,
					text: text);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					header: header,
					text: text);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: true,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					header: header,
					text: text);
				}
			);
		}
		
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: false,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					header: header,
					text: text);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					header: header,
					text: text);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: true,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					header: header,
					text: text);
				}
			);
		}
		
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: false,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					header: header,
					text: text,
					yes: yes,
					no: no);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					header: header,
					text: text,
					yes: yes,
					no: no);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: true,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					header: header,
					text: text,
					yes: yes,
					no: no);
				}
			);
		}
		
		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: false,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					header: header,
					text: text,
					yes: yes,
					no: no);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					header: header,
					text: text,
					yes: yes,
					no: no);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
		{
			return this.INTERNAL_FlowFunctionAreYouSureFunction(
				hide: true,
				hideWait: true,
				onParametersPassCall: (BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure.AreYouSureScreen w) => { w.OnParametersPass(
					header: header,
					text: text,
					yes: yes,
					no: no);
				}
			);
		}
		

		#endregion
		#endregion
		
		#region For Flow System. InfoScreen with ModalWindow.
		
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: false,
				hideWait: false,
				onFunctionEnds: onFunctionEnds
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: false,
				onFunctionEnds: onFunctionEnds
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: true,
				onFunctionEnds: onFunctionEnds
			);
		}
		
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction()
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: false,
				hideWait: false
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction()
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: false
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction()
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: true
			);
		}
		
		private BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen INTERNAL_FlowFunctionInfoFunction(System.Boolean hide,
			System.Boolean hideWait,
			System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds = null,
			System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen> onParametersPassCall = null)
		{
			BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen newWindow = null;
			var item                                                = UnityEngine.UI.Windows.Plugins.Flow.FlowSystem.GetAttachItem(127, 129);
			if (hide == true && hideWait == true)
			{
				this.Hide(() =>
				{
					if (onFunctionEnds != null)
					{
						newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>(w =>
						{
							UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, index =>
							{
								onFunctionEnds(new FlowFunctionInfoFunctionRoutes(w, index));
							});
						}, item, onParametersPassCall);
					}
					else
					{
						newWindow = UnityEngine.UI.Windows.WindowSystem.Show(default(System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>), item, onParametersPassCall);
					}
					UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 127, 129, hide);
				}, item);
			}
			else
			{
				if (onFunctionEnds != null)
				{
					newWindow = UnityEngine.UI.Windows.WindowSystem.Show<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>(w =>
					{
						UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, index =>
						{
							onFunctionEnds(new FlowFunctionInfoFunctionRoutes(w, index));
						});
					}, item, onParametersPassCall);
				}
				else
				{
					newWindow = UnityEngine.UI.Windows.WindowSystem.Show(default(System.Action<BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen>), item, onParametersPassCall);
				}
				UnityEngine.UI.Windows.WindowSystem.OnDoTransition(item.index, 127, 129, hide);
				if (hide == true)
				{
					this.Hide(item);
				}
			}
			return newWindow;
		}

		#region By text

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: false,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: true,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					text: text,
					textParameters: textParameters);
				}
			);
		}
		
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: false,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: true,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					text: text,
					textParameters: textParameters);
				}
			);
		}
		
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: false,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: true,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}
		
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: false,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: true,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}
		
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Boolean closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: false,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					closeable: closeable,
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Boolean closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					closeable: closeable,
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, System.Boolean closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: true,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					closeable: closeable,
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}
		
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Boolean closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: false,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					closeable: closeable,
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Boolean closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					closeable: closeable,
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Boolean closeable, UnityEngine.UI.Windows.MessageType messageType, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: true,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					closeable: closeable,
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}
		
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, System.String text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: false,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, System.String text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: false,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(System.Action<FlowFunctionInfoFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.MessageType messageType, System.String text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: true,
				onFunctionEnds: onFunctionEnds,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}
		
		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, System.String text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: false,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, System.String text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: false,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}

		public virtual BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen FlowWaitHideFunctionInfoFunction(UnityEngine.UI.Windows.MessageType messageType, System.String text, params System.Object[] textParameters)
		{
			return this.INTERNAL_FlowFunctionInfoFunction(
				hide: true,
				hideWait: true,
				onParametersPassCall: (BRINOLIO.UI.Functions.InfoFunction.Info.InfoScreen w) => { w.OnParametersPass(
					messageType: messageType,
					text: text,
					textParameters: textParameters);
				}
			);
		}
		
		#endregion
		#endregion
	}
}
