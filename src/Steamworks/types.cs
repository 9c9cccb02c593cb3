/*
 * Steam interop structs packed to 4 bytes to match the native layout: a raw callback message whose
 * m_pubParam points at m_cubParam bytes of payload, and the game-server-deny callback with id 113.
 */
using System;
using System.Runtime.InteropServices;

namespace Steamworks {
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct CallbackMsg_t {
		/// HSteamUser->int
		public int m_hSteamUser;

		public int m_iCallback;
		public System.IntPtr m_pubParam;
		public int m_cubParam;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	[CallbackIdentity(113)]
	public struct ClientGameServerDeny_t {
		public const int k_iCallback = 113;

		public uint m_uAppID;
		public uint m_unGameServerIP;
		public ushort m_usGameServerPort;
		public ushort m_bSecure;
		public uint m_uReason;
	}
}
