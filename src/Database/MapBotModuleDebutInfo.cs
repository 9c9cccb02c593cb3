/*
 * Holds a text asset and returns its raw bytes without parsing them.
 */
using Data = BRINOLIO.Database.MapInfo.Data;

namespace BRINOLIO.Database {

	public class MapBotModuleDebutInfo : DatabaseItem<MapBotModuleDebutInfo> {

		public UnityEngine.TextAsset data;

		public byte[] Deserialize() {

			return this.data.bytes;

		}

	}

}
