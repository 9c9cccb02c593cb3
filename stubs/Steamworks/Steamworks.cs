// Stand-in for Steamworks.NET (Steam client API): written from the game's calls; not the library's code.
// It stands for a Steam client that is not running: SteamAPI.Init() answers false,
// every query answers empty, tickets and remote storage are refused, and no callback is ever raised.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Steamworks {

    [AttributeUsage(AttributeTargets.Struct)]
    public sealed class CallbackIdentityAttribute : Attribute {
        public int Identity { get; set; }
        public CallbackIdentityAttribute(int callbackNum) { this.Identity = callbackNum; }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct CSteamID : IEquatable<CSteamID>, IComparable<CSteamID> {
        public static readonly CSteamID Nil = new CSteamID();
        public ulong m_SteamID;

        public CSteamID(ulong ulSteamID) { this.m_SteamID = ulSteamID; }

        public static explicit operator CSteamID(ulong value) { return new CSteamID(value); }
        public static explicit operator ulong(CSteamID that) { return that.m_SteamID; }
        public static bool operator ==(CSteamID x, CSteamID y) { return x.m_SteamID == y.m_SteamID; }
        public static bool operator !=(CSteamID x, CSteamID y) { return !(x == y); }
        public bool Equals(CSteamID other) { return this.m_SteamID == other.m_SteamID; }
        public override bool Equals(object other) { return other is CSteamID && this == (CSteamID)other; }
        public override int GetHashCode() { return this.m_SteamID.GetHashCode(); }
        public int CompareTo(CSteamID other) { return this.m_SteamID.CompareTo(other.m_SteamID); }
        public override string ToString() { return this.m_SteamID.ToString(); }
    }

    [Serializable]
    public struct AppId_t : IEquatable<AppId_t> {
        public static readonly AppId_t Invalid = new AppId_t(0x0);
        public uint m_AppId;
        public AppId_t(uint value) { this.m_AppId = value; }
        public static explicit operator AppId_t(uint value) { return new AppId_t(value); }
        public static explicit operator uint(AppId_t that) { return that.m_AppId; }
        public bool Equals(AppId_t other) { return this.m_AppId == other.m_AppId; }
        public override string ToString() { return this.m_AppId.ToString(); }
    }

    [Serializable]
    public struct SteamAPICall_t : IEquatable<SteamAPICall_t> {
        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0x0);
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { this.m_SteamAPICall = value; }
        public static bool operator ==(SteamAPICall_t x, SteamAPICall_t y) { return x.m_SteamAPICall == y.m_SteamAPICall; }
        public static bool operator !=(SteamAPICall_t x, SteamAPICall_t y) { return !(x == y); }
        public bool Equals(SteamAPICall_t other) { return this.m_SteamAPICall == other.m_SteamAPICall; }
        public override bool Equals(object other) { return other is SteamAPICall_t && this == (SteamAPICall_t)other; }
        public override int GetHashCode() { return this.m_SteamAPICall.GetHashCode(); }
        public override string ToString() { return this.m_SteamAPICall.ToString(); }
    }

    [Serializable]
    public struct HHTMLBrowser : IEquatable<HHTMLBrowser> {
        public static readonly HHTMLBrowser Invalid = new HHTMLBrowser(0);
        public uint m_HHTMLBrowser;
        public HHTMLBrowser(uint value) { this.m_HHTMLBrowser = value; }
        public static bool operator ==(HHTMLBrowser x, HHTMLBrowser y) { return x.m_HHTMLBrowser == y.m_HHTMLBrowser; }
        public static bool operator !=(HHTMLBrowser x, HHTMLBrowser y) { return !(x == y); }
        public bool Equals(HHTMLBrowser other) { return this.m_HHTMLBrowser == other.m_HHTMLBrowser; }
        public override bool Equals(object other) { return other is HHTMLBrowser && this == (HHTMLBrowser)other; }
        public override int GetHashCode() { return this.m_HHTMLBrowser.GetHashCode(); }
        public override string ToString() { return this.m_HHTMLBrowser.ToString(); }
    }

    public enum EResult {
        k_EResultOK = 1,
        k_EResultFail = 2,
        k_EResultNoConnection = 3,
        k_EResultAccessDenied = 15,
        k_EResultLimitExceeded = 25,
    }

    [Flags]
    public enum EFriendFlags {
        k_EFriendFlagNone = 0x00,
        k_EFriendFlagBlocked = 0x01,
        k_EFriendFlagFriendshipRequested = 0x02,
        k_EFriendFlagImmediate = 0x04,
        k_EFriendFlagAll = 0xFFFF,
    }

    public enum EFriendRelationship {
        k_EFriendRelationshipNone = 0,
        k_EFriendRelationshipBlocked = 1,
        k_EFriendRelationshipRequestRecipient = 2,
        k_EFriendRelationshipFriend = 3,
        k_EFriendRelationshipRequestInitiator = 4,
        k_EFriendRelationshipIgnored = 5,
    }

    public enum EPersonaState {
        k_EPersonaStateOffline = 0,
        k_EPersonaStateOnline = 1,
        k_EPersonaStateBusy = 2,
        k_EPersonaStateAway = 3,
    }

    public enum EHTMLMouseButton {
        eHTMLMouseButton_Left = 0,
        eHTMLMouseButton_Right = 1,
        eHTMLMouseButton_Middle = 2,
    }

    public enum ECheckFileSignature {
        k_ECheckFileSignatureInvalidSignature = 0,
        k_ECheckFileSignatureValidSignature = 1,
    }

    public enum EBroadcastUploadResult {
        k_EBroadcastUploadResultNone = 0,
        k_EBroadcastUploadResultOK = 1,
    }

    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

    [StructLayout(LayoutKind.Sequential, Pack = 4)] [CallbackIdentity(304)]
    public struct PersonaStateChange_t { public const int k_iCallback = 304; public ulong m_ulSteamID; public int m_nChangeFlags; }

    [StructLayout(LayoutKind.Sequential, Pack = 4)] [CallbackIdentity(337)]
    public struct GameRichPresenceJoinRequested_t { public const int k_iCallback = 337; public CSteamID m_steamIDFriend; public string m_rgchConnect; }

    [StructLayout(LayoutKind.Sequential, Pack = 4)] [CallbackIdentity(154)]
    public struct EncryptedAppTicketResponse_t { public const int k_iCallback = 154; public EResult m_eResult; }

    [CallbackIdentity(4501)] public struct HTML_BrowserReady_t { public HHTMLBrowser unBrowserHandle; public EResult m_eResult; public ulong m_ulSteamID; }
    [CallbackIdentity(4502)] public struct HTML_NeedsPaint_t { public HHTMLBrowser unBrowserHandle; public IntPtr pBGRA; public uint unWide; public uint unTall; public uint unUpdateX; public uint unUpdateY; public uint unUpdateWide; public uint unUpdateTall; public uint unScrollX; public uint unScrollY; public float flPageScale; public uint unPageSerial; }
    [CallbackIdentity(4503)] public struct HTML_StartRequest_t { public HHTMLBrowser unBrowserHandle; public string pchURL; public string pchTarget; public string pchPostData; public bool bIsRedirect; }
    [CallbackIdentity(4504)] public struct HTML_CloseBrowser_t { public HHTMLBrowser unBrowserHandle; }
    [CallbackIdentity(4505)] public struct HTML_URLChanged_t { public HHTMLBrowser unBrowserHandle; public string pchURL; public string pchPostData; public bool bIsRedirect; public string pchPageTitle; public bool bNewNavigation; }
    [CallbackIdentity(4506)] public struct HTML_FinishedRequest_t { public HHTMLBrowser unBrowserHandle; public string pchURL; public string pchPageTitle; }
    [CallbackIdentity(4507)] public struct HTML_OpenLinkInNewTab_t { public HHTMLBrowser unBrowserHandle; public string pchURL; }
    [CallbackIdentity(4508)] public struct HTML_ChangedTitle_t { public HHTMLBrowser unBrowserHandle; public string pchTitle; }
    [CallbackIdentity(4509)] public struct HTML_SearchResults_t { public HHTMLBrowser unBrowserHandle; public uint unResults; public uint unCurrentMatch; }
    [CallbackIdentity(4510)] public struct HTML_CanGoBackAndForward_t { public HHTMLBrowser unBrowserHandle; public bool bCanGoBack; public bool bCanGoForward; }
    [CallbackIdentity(4511)] public struct HTML_HorizontalScroll_t { public HHTMLBrowser unBrowserHandle; public uint unScrollMax; public uint unScrollCurrent; public float flPageScale; public bool bVisible; public uint unPageSize; }
    [CallbackIdentity(4512)] public struct HTML_VerticalScroll_t { public HHTMLBrowser unBrowserHandle; public uint unScrollMax; public uint unScrollCurrent; public float flPageScale; public bool bVisible; public uint unPageSize; }
    [CallbackIdentity(4513)] public struct HTML_LinkAtPosition_t { public HHTMLBrowser unBrowserHandle; public uint x; public uint y; public string pchURL; public bool bInput; public bool bLiveLink; }
    [CallbackIdentity(4514)] public struct HTML_JSAlert_t { public HHTMLBrowser unBrowserHandle; public string pchMessage; }
    [CallbackIdentity(4515)] public struct HTML_JSConfirm_t { public HHTMLBrowser unBrowserHandle; public string pchMessage; }
    [CallbackIdentity(4516)] public struct HTML_FileOpenDialog_t { public HHTMLBrowser unBrowserHandle; public string pchTitle; public string pchInitialFile; }
    [CallbackIdentity(4521)] public struct HTML_NewWindow_t { public HHTMLBrowser unBrowserHandle; public string pchURL; public uint unX; public uint unY; public uint unWide; public uint unTall; }
    [CallbackIdentity(4522)] public struct HTML_SetCursor_t { public HHTMLBrowser unBrowserHandle; public uint eMouseCursor; }
    [CallbackIdentity(4523)] public struct HTML_StatusText_t { public HHTMLBrowser unBrowserHandle; public string pchMsg; }
    [CallbackIdentity(4524)] public struct HTML_ShowToolTip_t { public HHTMLBrowser unBrowserHandle; public string pchMsg; }
    [CallbackIdentity(4525)] public struct HTML_UpdateToolTip_t { public HHTMLBrowser unBrowserHandle; public string pchMsg; }
    [CallbackIdentity(4526)] public struct HTML_HideToolTip_t { public HHTMLBrowser unBrowserHandle; }

    /// <summary>A registration for a Steam callback; with no Steam client running it is never called.</summary>
    public sealed class Callback<T> : IDisposable {
        public delegate void DispatchDelegate(T param);
        private DispatchDelegate func;

        public Callback(DispatchDelegate func, bool bGameServer = false) { this.func = func; }

        public static Callback<T> Create(DispatchDelegate func) { return new Callback<T>(func); }

        public void Register(DispatchDelegate func) { this.func = func; }
        public void Unregister() { this.func = null; }
        public void Dispose() { this.func = null; }
    }

    /// <summary>A wait for the result of a Steam call; with no Steam client running no result ever comes.</summary>
    public sealed class CallResult<T> : IDisposable {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);
        private APIDispatchDelegate func;

        public SteamAPICall_t Handle { get; private set; }

        public CallResult(APIDispatchDelegate func = null) { this.func = func; }

        public static CallResult<T> Create(APIDispatchDelegate func = null) { return new CallResult<T>(func); }

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null) {
            if (func != null) this.func = func;
            this.Handle = hAPICall;
        }

        public bool IsActive() { return false; }
        public void Cancel() { this.Handle = SteamAPICall_t.Invalid; }
        public void Dispose() { this.Cancel(); this.func = null; }
    }

    public static class Packsize { public static bool Test() { return true; } }

    public static class DllCheck { public static bool Test() { return true; } }

    public static class SteamAPI {
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID) { return false; }
        public static bool Init() { return false; }
        public static void RunCallbacks() { }
        public static void Shutdown() { }
    }

    public static class SteamClient {
        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) { }
    }

    public static class SteamUser {
        public static CSteamID GetSteamID() { return CSteamID.Nil; }
        public static void EndAuthSession(CSteamID steamID) { }
        public static SteamAPICall_t RequestEncryptedAppTicket(byte[] pDataToInclude, int cbDataToInclude) { return SteamAPICall_t.Invalid; }
        public static bool GetEncryptedAppTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket) { pcbTicket = 0; return false; }
    }

    public static class SteamFriends {
        public static string GetPersonaName() { return string.Empty; }
        public static int GetFriendCount(EFriendFlags iFriendFlags) { return 0; }
        public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags) { return CSteamID.Nil; }
        public static EFriendRelationship GetFriendRelationship(CSteamID steamIDFriend) { return EFriendRelationship.k_EFriendRelationshipNone; }
        public static EPersonaState GetFriendPersonaState(CSteamID steamIDFriend) { return EPersonaState.k_EPersonaStateOffline; }
        public static string GetFriendPersonaName(CSteamID steamIDFriend) { return string.Empty; }
        public static bool RequestUserInformation(CSteamID steamIDUser, bool bRequireNameOnly) { return false; }
        public static int GetLargeFriendAvatar(CSteamID steamIDFriend) { return 0; }
        public static bool InviteUserToGame(CSteamID steamIDFriend, string pchConnectString) { return false; }
    }

    public static class SteamApps {
        public static string GetCurrentGameLanguage() { return string.Empty; }
    }

    public static class SteamUtils {
        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight) { pnWidth = 0; pnHeight = 0; return false; }
        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize) { return false; }
    }

    public static class SteamRemoteStorage {
        public static bool FileWrite(string pchFile, byte[] pvData, int cubData) { return false; }
        public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead) { return 0; }
        public static bool FileDelete(string pchFile) { return false; }
        public static int GetFileSize(string pchFile) { return 0; }
        public static long GetFileTimestamp(string pchFile) { return 0; }
        public static int GetFileCount() { return 0; }
        public static string GetFileNameAndSize(int iFile, out int pnFileSizeInBytes) { pnFileSizeInBytes = 0; return string.Empty; }
        public static bool GetQuota(out int pnTotalBytes, out int puAvailableBytes) { pnTotalBytes = 0; puAvailableBytes = 0; return false; }
    }

    public static class SteamHTMLSurface {
        public static bool Init() { return false; }
        public static bool Shutdown() { return true; }
        public static SteamAPICall_t CreateBrowser(string pchUserAgent, string pchUserCSS) { return SteamAPICall_t.Invalid; }
        public static void RemoveBrowser(HHTMLBrowser unBrowserHandle) { }
        public static void LoadURL(HHTMLBrowser unBrowserHandle, string pchURL, string pchPostData) { }
        public static void SetSize(HHTMLBrowser unBrowserHandle, uint unWidth, uint unHeight) { }
        public static void StopLoad(HHTMLBrowser unBrowserHandle) { }
        public static void MouseDown(HHTMLBrowser unBrowserHandle, EHTMLMouseButton eMouseButton) { }
        public static void MouseDown(HHTMLBrowser unBrowserHandle, Enum eMouseButton) { }
        public static void MouseUp(HHTMLBrowser unBrowserHandle, EHTMLMouseButton eMouseButton) { }
        public static void MouseUp(HHTMLBrowser unBrowserHandle, Enum eMouseButton) { }
        public static void MouseMove(HHTMLBrowser unBrowserHandle, int x, int y) { }
        public static void MouseWheel(HHTMLBrowser unBrowserHandle, int nDelta) { }
        public static void SetHorizontalScroll(HHTMLBrowser unBrowserHandle, uint nAbsolutePixelScroll) { }
        public static void SetVerticalScroll(HHTMLBrowser unBrowserHandle, uint nAbsolutePixelScroll) { }
        public static void AllowStartRequest(HHTMLBrowser unBrowserHandle, bool bAllowed) { }
    }

}
