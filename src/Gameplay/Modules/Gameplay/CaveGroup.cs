/*
 * Handle to one cave's values held in the battle's current state. Nothing is stored here but the
 * index and group id: every access looks the values up by index through
 * Battle.current.currentState, so reads and writes follow whichever state is current.
 */
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Gameplay
{
	public class CaveGroup
	{
		public class Values : ValuesBase
		{
			public float  value;
			public Player owner;

			public void CopyFrom(Values values)
			{
				value = values.value;
				owner = values.owner;
			}
		}

		public readonly int index;
		public readonly int groupId;

		public Values values => Battle.current.currentState.points.GetCave(index).values;

		public float value
		{
			get => values.value;
			set => values.value = value;
		}

		public Player owner
		{
			get => values.owner;
			set => values.owner = value;
		}

		public CaveGroup(int index, int groupId)
		{
			this.index = index;
			this.groupId = groupId;
		}
	}
}
