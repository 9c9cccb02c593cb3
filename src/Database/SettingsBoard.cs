/*
 * Stores run-mode flags and TCP debugging switches (logging and an optional artificial delay) as
 * one database item.
 */
using UnityEngine;

namespace BRINOLIO.Database
{
    public class SettingsBoard : DatabaseItem<SettingsBoard>
    {
        public bool inEmulator  = false;
        public bool inLocal     = false;

		[Header("Tcp")]
		public bool logTcp = false;
		public bool delayTcp = false;
		[ReadOnly("delayTcp", false)] public int delayMs = 0;

		public bool realMatch = true;

    }
}
