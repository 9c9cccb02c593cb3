/*
 * Declares the switch-side screen classes for the library, profile, campaign and multiplayer
 * areas, plus the typed navigation between them. Each area has a container derived from
 * SwitchContainer (ProfileContainer comes from ProfileContainerBase), and each screen is a Base
 * class holding any navigation plus an empty subclass that the Flow methods return. Navigation
 * runs from Profile to Leagues, from CampaignEpisodeSelection to CampaignMap or CampaignVideo,
 * from CampaignMap to CampaignMapInfo, and from MultiplayerModeSelection to
 * MultiplayerMapSelection to MultiplayerMatching. Every Flow method ends in one private
 * INTERNAL_Flow method per target, which forwards its flags to WindowSystemFlow.DoFlow.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Modules.Input;
using UnityEngine.UI.Windows.Modules.SystemConsole;
using UnityEngine.UI.Windows.Modules.UserAccounts;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI.Switch.Common
{
    /// <summary>
    /// Empty link between SwitchContainer and CommonContainer. Common screens therefore sit in the
    /// switch hierarchy, unlike the social containers, which derive from Container.
    /// </summary>
    [WindowPath(generateInspectorShortcut = false)]
    public class CommonContainerBase : BRINOLIO.UI.Switch.SwitchContainer
    {
    }

}
namespace BRINOLIO.UI.Switch.Common {

    /// <summary>
    /// Parent of LibraryScreenBase. Behaviour added here applies to every common-area screen.
    /// </summary>
    public class CommonContainer : CommonContainerBase {

    }

}
namespace BRINOLIO.UI.Switch.Common.Library
{

    #region Local Components
    
    #endregion
    
    #region Remote Window
    /// <summary>
    /// Has no Flow methods. Among the navigation declared in these files, LibraryScreen is reached
    /// only through MainSwitchScreenBase.FlowLibrary.
    /// </summary>
    [WindowPath(generateInspectorShortcut = false)]
	public class LibraryScreenBase : BRINOLIO.UI.Switch.Common.CommonContainer {

        #region Indigo Workspace
        /* This is generated code. DO NOT MODIFY
         * Generated at: 4/18/2018 5:10:36 PM
        */
        
        #endregion
        
	}
	#endregion

}
namespace BRINOLIO.UI.Switch.Common.Library
{

	// Custom scripts
	public class LibraryScreen : LibraryScreenBase
    {
    }

}
namespace BRINOLIO.UI.Switch.Profile {

    /// <summary>
    /// Both ProfileScreenBase and LeaguesScreenBase derive from this class, so a change here
    /// affects both ends of the FlowLeagues transition.
    /// </summary>
    public class ProfileContainer : ProfileContainerBase {

    }

}
namespace BRINOLIO.UI.Switch.Profile.Profile
{

    // Containers
    [WindowPath(generateInspectorShortcut = false)]
	public class ProfileScreenBase : BRINOLIO.UI.Switch.Profile.ProfileContainer {

        #region Indigo Workspace
        /* This is generated code. DO NOT MODIFY
         * Generated at: 4/18/2018 5:10:36 PM
        */
        
        // Flow (Pass and go to window)
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Profile.Leagues.LeaguesScreen FlowLeagues () { return this.INTERNAL_FlowLeagues(false, false, false, null, null); }
        /// <summary>
        /// Same target as FlowLeagues, but with hide set. hideWait and async stay false.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Profile.Leagues.LeaguesScreen FlowHideLeagues () { return this.INTERNAL_FlowLeagues(true, false, false, null, null); }
        /// <summary>
        /// Sets hide as well as hideWait. None of the wrappers passes hideWait true with hide
        /// false.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Profile.Leagues.LeaguesScreen FlowWaitHideLeagues () { return this.INTERNAL_FlowLeagues(true, true, false, null, null); }
        /// <summary>
        /// Only async is set here. This is the asynchronous twin of FlowLeagues.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Profile.Leagues.LeaguesScreen FlowAsyncLeagues () { return this.INTERNAL_FlowLeagues(false, false, true, null, null); }
        /// <summary>
        /// Sets hide and async but not hideWait: INTERNAL_FlowLeagues(true, false, true).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Profile.Leagues.LeaguesScreen FlowAsyncHideLeagues () { return this.INTERNAL_FlowLeagues(true, false, true, null, null); }
        /// <summary>
        /// All three flags are true. This is the one wrapper that sets every option.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Profile.Leagues.LeaguesScreen FlowAsyncWaitHideLeagues () { return this.INTERNAL_FlowLeagues(true, true, true, null, null); }
        /// <summary>
        /// Private, so these six wrappers are its only callers. Each passes null for
        /// onParametersPassCall and onInstance, so DoFlow never gets a callback from this class,
        /// and LeaguesScreen cannot receive parameters through these wrappers.
        /// </summary>
        private BRINOLIO.UI.Switch.Profile.Leagues.LeaguesScreen INTERNAL_FlowLeagues (bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Switch.Profile.Leagues.LeaguesScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Switch.Profile.Leagues.LeaguesScreen> onInstance = null) {
        
        	
        	
            // Reorders the flags: async is third in this method but is passed last to DoFlow,
            // after the callbacks. All three are bool, so passing them in the wrong order would
            // still compile and silently swap options. The integer pair is passed unchanged.
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Switch.Profile.Leagues.LeaguesScreen>(this, 262, 263, hide, hideWait, onParametersPassCall, onInstance, async);
        }
        #endregion
        
	}

}
namespace BRINOLIO.UI.Switch.Profile.Profile
{

	// Custom scripts
	public class ProfileScreen : ProfileScreenBase
    {
    }

}
namespace BRINOLIO.UI.Switch.Profile.Leagues
{

    #region Local Components
    
    #endregion
    
    #region Remote Window
    /// <summary>
    /// Leaf screen with no Flow methods. It shares ProfileContainer with the profile screen it is
    /// reached from.
    /// </summary>
    [WindowPath(generateInspectorShortcut = false)]
	public class LeaguesScreenBase : BRINOLIO.UI.Switch.Profile.ProfileContainer {

        #region Indigo Workspace
        /* This is generated code. DO NOT MODIFY
         * Generated at: 4/18/2018 5:10:36 PM
        */
        
        #endregion
        
	}
	#endregion

}
namespace BRINOLIO.UI.Switch.Profile.Leagues
{

	// Custom scripts
	public class LeaguesScreen : LeaguesScreenBase
    {
    }

}
namespace BRINOLIO.UI.Switch.Campaign
{

    // Containers
    [WindowPath(generateInspectorShortcut = false)]
	public class CampaignContainerBase : BRINOLIO.UI.Switch.SwitchContainer {
    }

}
namespace BRINOLIO.UI.Switch.Campaign {

    /// <summary>
    /// Parent of all four campaign screen bases: episode selection, map, map info and video.
    /// </summary>
    public class CampaignContainer : CampaignContainerBase {

    }

}
namespace BRINOLIO.UI.Switch.Campaign.CampaignEpisodeSelection
{

    // Containers
    [WindowPath(generateInspectorShortcut = false)]
	public class CampaignEpisodeSelectionScreenBase : BRINOLIO.UI.Switch.Campaign.CampaignContainer {

        #region Indigo Workspace
        /* This is generated code. DO NOT MODIFY
         * Generated at: 4/18/2018 5:10:36 PM
        */
        
        // Flow (Pass and go to window)
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignMap.CampaignMapScreen FlowCampaignMap () { return this.INTERNAL_FlowCampaignMap(false, false, false, null, null); }
        /// <summary>
        /// Same CampaignMap target with hide set. For example, this wrapper yields DoFlow(this,
        /// 257, 258, true, false, null, null, false).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignMap.CampaignMapScreen FlowHideCampaignMap () { return this.INTERNAL_FlowCampaignMap(true, false, false, null, null); }
        /// <summary>
        /// Sets hide and hideWait with async off. This is the synchronous form of
        /// FlowAsyncWaitHideCampaignMap.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignMap.CampaignMapScreen FlowWaitHideCampaignMap () { return this.INTERNAL_FlowCampaignMap(true, true, false, null, null); }
        /// <summary>
        /// Only async is true. Window handling is otherwise as in FlowCampaignMap.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignMap.CampaignMapScreen FlowAsyncCampaignMap () { return this.INTERNAL_FlowCampaignMap(false, false, true, null, null); }
        /// <summary>
        /// Traced: INTERNAL_FlowCampaignMap(true, false, true) becomes DoFlow(this, 257, 258, true,
        /// false, null, null, true).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignMap.CampaignMapScreen FlowAsyncHideCampaignMap () { return this.INTERNAL_FlowCampaignMap(true, false, true, null, null); }
        /// <summary>
        /// All flags set. Like every wrapper here, it passes no callbacks.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignMap.CampaignMapScreen FlowAsyncWaitHideCampaignMap () { return this.INTERNAL_FlowCampaignMap(true, true, true, null, null); }
        /// <summary>
        /// Single funnel for the six CampaignMap wrappers. Changing a default or an argument here
        /// changes all of them at once.
        /// </summary>
        private BRINOLIO.UI.Switch.Campaign.CampaignMap.CampaignMapScreen INTERNAL_FlowCampaignMap (bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Switch.Campaign.CampaignMap.CampaignMapScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Switch.Campaign.CampaignMap.CampaignMapScreen> onInstance = null) {
        
        	
        	
            // The integer pair 257, 258 belongs to this transition. The CampaignVideo flow below
            // shares the first value but not the second, so copying one call into the other would
            // change which flow DoFlow is asked for.
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Switch.Campaign.CampaignMap.CampaignMapScreen>(this, 257, 258, hide, hideWait, onParametersPassCall, onInstance, async);
        }
        
        // Flow (Pass and go to window)
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignVideo.CampaignVideoScreen FlowCampaignVideo () { return this.INTERNAL_FlowCampaignVideo(false, false, false, null, null); }
        /// <summary>
        /// Hide variant for the video target. Its flags match FlowHideCampaignMap, and only the
        /// target type and integers differ.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignVideo.CampaignVideoScreen FlowHideCampaignVideo () { return this.INTERNAL_FlowCampaignVideo(true, false, false, null, null); }
        /// <summary>
        /// hide and hideWait are true, async is false.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignVideo.CampaignVideoScreen FlowWaitHideCampaignVideo () { return this.INTERNAL_FlowCampaignVideo(true, true, false, null, null); }
        /// <summary>
        /// Async without hiding the episode selection screen.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignVideo.CampaignVideoScreen FlowAsyncCampaignVideo () { return this.INTERNAL_FlowCampaignVideo(false, false, true, null, null); }
        /// <summary>
        /// Async with hide, without hideWait.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignVideo.CampaignVideoScreen FlowAsyncHideCampaignVideo () { return this.INTERNAL_FlowCampaignVideo(true, false, true, null, null); }
        /// <summary>
        /// Async with both hide flags set.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignVideo.CampaignVideoScreen FlowAsyncWaitHideCampaignVideo () { return this.INTERNAL_FlowCampaignVideo(true, true, true, null, null); }
        /// <summary>
        /// Same shape as INTERNAL_FlowCampaignMap. The callback parameters are typed to
        /// CampaignVideoScreen, so a callback written for the map screen cannot be reused here.
        /// </summary>
        private BRINOLIO.UI.Switch.Campaign.CampaignVideo.CampaignVideoScreen INTERNAL_FlowCampaignVideo (bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Switch.Campaign.CampaignVideo.CampaignVideoScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Switch.Campaign.CampaignVideo.CampaignVideoScreen> onInstance = null) {
        
        	
        	
            // Passes 257, 260 unchanged. The bool flags go in the positions DoFlow expects: hide,
            // hideWait, the callbacks, then async.
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Switch.Campaign.CampaignVideo.CampaignVideoScreen>(this, 257, 260, hide, hideWait, onParametersPassCall, onInstance, async);
        }
        #endregion
        
	}

}
namespace BRINOLIO.UI.Switch.Campaign.CampaignEpisodeSelection
{

	// Custom scripts
	public class CampaignEpisodeSelectionScreen : CampaignEpisodeSelectionScreenBase
    {
    }

}
namespace BRINOLIO.UI.Switch.Campaign.CampaignMap
{

    // Containers
    [WindowPath(generateInspectorShortcut = false)]
	public class CampaignMapScreenBase : BRINOLIO.UI.Switch.Campaign.CampaignContainer {

        #region Indigo Workspace
        /* This is generated code. DO NOT MODIFY
         * Generated at: 4/18/2018 5:10:36 PM
        */
        
        // Flow (Pass and go to window)
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignMapInfo.CampaignMapInfoScreen FlowCampaignMapInfo () { return this.INTERNAL_FlowCampaignMapInfo(false, false, false, null, null); }
        /// <summary>
        /// Hide variant for the map-info target: (true, false, false).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignMapInfo.CampaignMapInfoScreen FlowHideCampaignMapInfo () { return this.INTERNAL_FlowCampaignMapInfo(true, false, false, null, null); }
        /// <summary>
        /// Wait-hide variant: (true, true, false).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignMapInfo.CampaignMapInfoScreen FlowWaitHideCampaignMapInfo () { return this.INTERNAL_FlowCampaignMapInfo(true, true, false, null, null); }
        /// <summary>
        /// Async-only variant: (false, false, true).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncCampaignMapInfo () { return this.INTERNAL_FlowCampaignMapInfo(false, false, true, null, null); }
        /// <summary>
        /// Async hide variant: (true, false, true).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncHideCampaignMapInfo () { return this.INTERNAL_FlowCampaignMapInfo(true, false, true, null, null); }
        /// <summary>
        /// Every flag true: (true, true, true).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Campaign.CampaignMapInfo.CampaignMapInfoScreen FlowAsyncWaitHideCampaignMapInfo () { return this.INTERNAL_FlowCampaignMapInfo(true, true, true, null, null); }
        /// <summary>
        /// Only this class calls it, and always with null callbacks. DoFlow's result is returned
        /// typed as CampaignMapInfoScreen.
        /// </summary>
        private BRINOLIO.UI.Switch.Campaign.CampaignMapInfo.CampaignMapInfoScreen INTERNAL_FlowCampaignMapInfo (bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Switch.Campaign.CampaignMapInfo.CampaignMapInfoScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Switch.Campaign.CampaignMapInfo.CampaignMapInfoScreen> onInstance = null) {
        
        	
        	
            // Uses the pair 258, 259. 258 also appears as the second value in the
            // CampaignEpisodeSelection-to-CampaignMap call.
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Switch.Campaign.CampaignMapInfo.CampaignMapInfoScreen>(this, 258, 259, hide, hideWait, onParametersPassCall, onInstance, async);
        }
        #endregion
        
	}

}
namespace BRINOLIO.UI.Switch.Campaign.CampaignMap
{

	// Custom scripts
	public class CampaignMapScreen : CampaignMapScreenBase
    {
    }

}
namespace BRINOLIO.UI.Switch.Campaign.CampaignMapInfo
{

    #region Local Components
    
    #endregion
    
    #region Remote Window
    /// <summary>
    /// Leaf screen in the campaign area, reachable only through the CampaignMapScreenBase flows
    /// declared here.
    /// </summary>
    [WindowPath(generateInspectorShortcut = false)]
	public class CampaignMapInfoScreenBase : BRINOLIO.UI.Switch.Campaign.CampaignContainer {

        #region Indigo Workspace
        /* This is generated code. DO NOT MODIFY
         * Generated at: 4/18/2018 5:10:36 PM
        */
        
        #endregion
        
	}
	#endregion

}
namespace BRINOLIO.UI.Switch.Campaign.CampaignMapInfo
{

	// Custom scripts
	public class CampaignMapInfoScreen : CampaignMapInfoScreenBase
    {
    }

}
namespace BRINOLIO.UI.Switch.Campaign.CampaignVideo
{

    #region Local Components
    
    #endregion
    
    #region Remote Window
    /// <summary>
    /// Leaf screen, reached from CampaignEpisodeSelectionScreenBase. It declares no onward flow.
    /// </summary>
    [WindowPath(generateInspectorShortcut = false)]
	public class CampaignVideoScreenBase : BRINOLIO.UI.Switch.Campaign.CampaignContainer {

        #region Indigo Workspace
        /* This is generated code. DO NOT MODIFY
         * Generated at: 4/18/2018 5:10:36 PM
        */
        
        #endregion
        
	}
	#endregion

}
namespace BRINOLIO.UI.Switch.Campaign.CampaignVideo
{

	// Custom scripts
	public class CampaignVideoScreen : CampaignVideoScreenBase
    {
    }

}
namespace BRINOLIO.UI.Switch.Multiplayer
{

    // Containers
    [WindowPath(generateInspectorShortcut = false)]
	public class MultiplayerContainerBase : BRINOLIO.UI.Switch.SwitchContainer {
    }

}
namespace BRINOLIO.UI.Switch.Multiplayer {

    /// <summary>
    /// Parent of the three multiplayer screen bases, so all steps of the multiplayer chain share
    /// it.
    /// </summary>
    public class MultiplayerContainer : MultiplayerContainerBase {

    }

}
namespace BRINOLIO.UI.Switch.Multiplayer.MultiplayerModeSelection
{

    // Containers
    [WindowPath(generateInspectorShortcut = false)]
	public class MultiplayerModeSelectionScreenBase : BRINOLIO.UI.Switch.Multiplayer.MultiplayerContainer {

        #region Indigo Workspace
        /* This is generated code. DO NOT MODIFY
         * Generated at: 4/18/2018 5:10:36 PM
        */
        
        // Flow (Pass and go to window)
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerMapSelection.MultiplayerMapSelectionScreen FlowMultiplayerMapSelection () { return this.INTERNAL_FlowMultiplayerMapSelection(false, false, false, null, null); }
        /// <summary>
        /// Hide variant toward map selection, with hideWait and async false.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerMapSelection.MultiplayerMapSelectionScreen FlowHideMultiplayerMapSelection () { return this.INTERNAL_FlowMultiplayerMapSelection(true, false, false, null, null); }
        /// <summary>
        /// hideWait is only ever passed together with hide in these wrappers.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerMapSelection.MultiplayerMapSelectionScreen FlowWaitHideMultiplayerMapSelection () { return this.INTERNAL_FlowMultiplayerMapSelection(true, true, false, null, null); }
        /// <summary>
        /// Async-only variant toward map selection.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerMapSelection.MultiplayerMapSelectionScreen FlowAsyncMultiplayerMapSelection () { return this.INTERNAL_FlowMultiplayerMapSelection(false, false, true, null, null); }
        /// <summary>
        /// Async with hide, not hideWait.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerMapSelection.MultiplayerMapSelectionScreen FlowAsyncHideMultiplayerMapSelection () { return this.INTERNAL_FlowMultiplayerMapSelection(true, false, true, null, null); }
        /// <summary>
        /// Async with both hide flags.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerMapSelection.MultiplayerMapSelectionScreen FlowAsyncWaitHideMultiplayerMapSelection () { return this.INTERNAL_FlowMultiplayerMapSelection(true, true, true, null, null); }
        /// <summary>
        /// The two callback parameters default to null, and every wrapper also passes null
        /// explicitly, so they stay unused on this path.
        /// </summary>
        private BRINOLIO.UI.Switch.Multiplayer.MultiplayerMapSelection.MultiplayerMapSelectionScreen INTERNAL_FlowMultiplayerMapSelection (bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Switch.Multiplayer.MultiplayerMapSelection.MultiplayerMapSelectionScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Switch.Multiplayer.MultiplayerMapSelection.MultiplayerMapSelectionScreen> onInstance = null) {
        
        	
        	
            // Forwards 264, 265 and the flags to DoFlow, with async moved to the last position.
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Switch.Multiplayer.MultiplayerMapSelection.MultiplayerMapSelectionScreen>(this, 264, 265, hide, hideWait, onParametersPassCall, onInstance, async);
        }
        #endregion
        
	}

}
namespace BRINOLIO.UI.Switch.Multiplayer.MultiplayerModeSelection
{

	// Custom scripts
	public class MultiplayerModeSelectionScreen : MultiplayerModeSelectionScreenBase
    {
    }

}
namespace BRINOLIO.UI.Switch.Multiplayer.MultiplayerMapSelection
{

    // Containers
    [WindowPath(generateInspectorShortcut = false)]
	public class MultiplayerMapSelectionScreenBase : BRINOLIO.UI.Switch.Multiplayer.MultiplayerContainer {

        #region Indigo Workspace
        /* This is generated code. DO NOT MODIFY
         * Generated at: 4/18/2018 5:10:36 PM
        */
        
        // Flow (Pass and go to window)
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerMatching.MultiplayerMatchingScreen FlowMultiplayerMatching () { return this.INTERNAL_FlowMultiplayerMatching(false, false, false, null, null); }
        /// <summary>
        /// Hide variant toward the matching screen, the last step of the multiplayer chain.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerMatching.MultiplayerMatchingScreen FlowHideMultiplayerMatching () { return this.INTERNAL_FlowMultiplayerMatching(true, false, false, null, null); }
        /// <summary>
        /// Wait-hide variant: hide and hideWait true, async false.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerMatching.MultiplayerMatchingScreen FlowWaitHideMultiplayerMatching () { return this.INTERNAL_FlowMultiplayerMatching(true, true, false, null, null); }
        /// <summary>
        /// Async-only variant.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerMatching.MultiplayerMatchingScreen FlowAsyncMultiplayerMatching () { return this.INTERNAL_FlowMultiplayerMatching(false, false, true, null, null); }
        /// <summary>
        /// Async plus hide.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerMatching.MultiplayerMatchingScreen FlowAsyncHideMultiplayerMatching () { return this.INTERNAL_FlowMultiplayerMatching(true, false, true, null, null); }
        /// <summary>
        /// All three flags set.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Expected names")]
        public virtual BRINOLIO.UI.Switch.Multiplayer.MultiplayerMatching.MultiplayerMatchingScreen FlowAsyncWaitHideMultiplayerMatching () { return this.INTERNAL_FlowMultiplayerMatching(true, true, true, null, null); }
        /// <summary>
        /// The funnel for the six matching wrappers, typed to MultiplayerMatchingScreen for both
        /// the return value and the callbacks.
        /// </summary>
        private BRINOLIO.UI.Switch.Multiplayer.MultiplayerMatching.MultiplayerMatchingScreen INTERNAL_FlowMultiplayerMatching (bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Switch.Multiplayer.MultiplayerMatching.MultiplayerMatchingScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Switch.Multiplayer.MultiplayerMatching.MultiplayerMatchingScreen> onInstance = null) {
        
        	
        	
            // Passes 265, 266. 265 is also the second value of the mode-to-map call above.
            return UnityEngine.UI.Windows.WindowSystemFlow.DoFlow<BRINOLIO.UI.Switch.Multiplayer.MultiplayerMatching.MultiplayerMatchingScreen>(this, 265, 266, hide, hideWait, onParametersPassCall, onInstance, async);
        }
        #endregion
        
	}

}
namespace BRINOLIO.UI.Switch.Multiplayer.MultiplayerMapSelection
{

	// Custom scripts
	public class MultiplayerMapSelectionScreen : MultiplayerMapSelectionScreenBase
    {
    }

}
namespace BRINOLIO.UI.Switch.Multiplayer.MultiplayerMatching
{

    #region Local Components
    
    #endregion
    
    #region Remote Window
    /// <summary>
    /// End of the multiplayer chain. It has no Flow methods of its own.
    /// </summary>
    [WindowPath(generateInspectorShortcut = false)]
	public class MultiplayerMatchingScreenBase : BRINOLIO.UI.Switch.Multiplayer.MultiplayerContainer {

        #region Indigo Workspace
        /* This is generated code. DO NOT MODIFY
         * Generated at: 4/18/2018 5:10:36 PM
        */
        
        #endregion
        
	}
	#endregion

}
namespace BRINOLIO.UI.Switch.Multiplayer.MultiplayerMatching
{

	// Custom scripts
	public class MultiplayerMatchingScreen : MultiplayerMatchingScreenBase
    {
    }

}
