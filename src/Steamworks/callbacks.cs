using System.Runtime.InteropServices;

namespace Steamworks {
	/// <summary>
	/// Field order and Pack = 4 mirror the native callback layout. Each k_iCallback must match its
	/// CallbackIdentity attribute.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	[CallbackIdentity(335)]
	public struct ClanOfficerListResponse_t {
		public const int k_iCallback = 335;
		public CSteamID m_steamIDClan;
		public int m_cOfficers;
		/// <summary>
		/// A byte rather than bool, which keeps the native one-byte size when marshalled.
		/// </summary>
		public byte m_bSuccess;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	[CallbackIdentity(334)]
	public struct AvatarImageLoaded_t {
		public const int k_iCallback = 334;
		public CSteamID m_steamID; // steamid the avatar has been loaded for
		public int m_iImage; // the image index of the now loaded image
		public int m_iWide; // width of the loaded image
		public int m_iTall; // height of the loaded image
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	[CallbackIdentity(705)]
	public struct CheckFileSignature_t {
		public const int k_iCallback = 705;

		/// enum ECheckFileSignature
		public ECheckFileSignature m_eCheckFileSignature;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	[CallbackIdentity(211)]
	public struct ComputeNewPlayerCompatibilityResult_t {
		public const int k_iCallback = 211;
		public EResult m_eResult;

		// How many players with which this user (or users in this user's party) has crashed or RVK'd recently
		public int m_cPlayersThatDontLikeCandidate;
		public int m_cPlayersThatCandidateDoesntLike;

		// How many players recently who were on this user's friends list (or in this user's clan)
		// had crashed or RVK'd
		public int m_cClanPlayersThatDontLikeCandidate;
		public CSteamID m_SteamIDCandidate;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	[CallbackIdentity(210)]
	public struct AssociateWithClanResult_t {
		public const int k_iCallback = 210;
		public EResult m_eResult;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	[CallbackIdentity(1013)]
	public struct AppProofOfPurchaseKeyResponse_t {
		public const int k_iCallback = 1013;
		public EResult m_eResult;
		public uint m_nAppID;

		/// <summary>
		/// Marshalled as an inline buffer of 64 characters including the terminator. Longer keys do
		/// not fit.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string m_rgchKey;
	}

	/// <summary>
	/// Size = 1 gives this field-less struct an explicit nonzero size for marshalling.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 1)]
	[CallbackIdentity(4604)]
	public struct BroadcastUploadStart_t {
		public const int k_iCallback = 4604;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	[CallbackIdentity(4605)]
	public struct BroadcastUploadStop_t {
		public const int k_iCallback = 4605;
		/// <summary>
		/// Reads as k_EBroadcastUploadResultNone when the client itself started the stop.
		/// </summary>
		public EBroadcastUploadResult m_eResult; // will be k_EBroadcastUploadResultNone if stop was initiated by the client
	}

	public enum AudioPlayback_Status {
		AudioPlayback_Undefined = 0,
		AudioPlayback_Playing = 1,
		AudioPlayback_Paused = 2,
		AudioPlayback_Idle = 3
	}
}
