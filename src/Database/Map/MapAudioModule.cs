/*
 * Map module holding a music clip id and two AudioManager states.
 */
using BRINOLIO.Gameplay;
using UnityEngine;
using UnityEngine.UI.Windows.Audio;
using UnityEngine.Serialization;
using BRINOLIO.Managers;

namespace BRINOLIO.Database.Map {

	public class MapAudioModule : MapModuleBase {

		[AudioPopup(ClipType.Music)]
		public int id;

        [Header("Other")]
		public AudioManager.State battleEnd;
        /// <summary>
        /// FormerlySerializedAs lets values saved under the old misspelled field name load into
        /// this field.
        /// </summary>
        [FormerlySerializedAs("kingOfTheHill100OPoints")]
        public AudioManager.State kingOfTheHill100Points;

	}

}
