/*
 * Holds one player's battle result: the win flag, player info, experience and a float array of
 * counters. Each counter is read or written at the byte value of its Key. Objects can be built
 * empty, built from a history entry, reset, or copied from another statistic.
 */
using BRINOLIO.Managers.Multiplayer;
using static BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result;
using BRINOLIO.ServerApi;
using System;

namespace BRINOLIO.Gameplay
{
    [Serializable]
    public class PlayerStatistic
    {
        /// <summary>
        /// Each value doubles as an index into values, so adding, removing or reordering members
        /// moves stored counters. None takes slot 0.
        /// </summary>
        public enum Key : byte
        {
            None = 0,

            UnitsDeadByAttack,
            UnitsDeadByDefense,
            UnitsDeadByTower,
            UnitsDeadBySkills,

            UnitsKilledByPlayerAttack,
            UnitsKilledByPlayerDefense,
            UnitsKilledByPlayerTower,
            UnitsKilledByPlayerSkills,

            PointsConverted,
            PointsUpgraded,
            PointsConvertedToHouse,
            PointsConvertedToTower,
            PointsConvertedToSmithy,
            PointsConvertedToSpecial1,            

            PointsCatched,
            PointsLost,

            AttackCount,
            AttackSuccessCount,
            AttackFailCount,

            DefenseCount,
            DefenseSuccessCount,
            DefenseFailCount,

            SkillSlot1,
            SkillSlot2,
            SkillSlot3,
            SkillSlot4,

            UnitsKilledByBoss,
            KingOfTheHillPoints,
        }

        public bool winner;
        public PlayerConnectionInfo.PlayerInfo playerInfo = new PlayerConnectionInfo.PlayerInfo();

        public int experience;

        public float[] values = null;

        public PlayerStatistic()
        {
            // One slot per Key member, all starting at zero.
            values = new float[Enum.GetValues(typeof(Key)).Length];
        }
        public PlayerStatistic(HistoryListTO.HistoryItem.Player player)
        {
            winner = player.win;
            playerInfo = player.playerInfo;
            experience = player.experience;
            // Uses the history entry's array as it is, so the length comes from that entry and the
            // array is shared rather than copied.
            values = player.values;
        }

        public int Count()
        {
            return values.Length;
        }

        /// <summary>
        /// Zeroes the counters and replaces playerInfo; winner and experience keep their values.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < values.Length; ++i)
            {
                values[i] = 0.0f;
            }
            playerInfo = new PlayerConnectionInfo.PlayerInfo();
        }

        /// <summary>
        /// With the default value, the counter is set to 1, as a flag.
        /// </summary>
        public void Set(Key key, float value = 1)
        {
            values[(byte)key] = value;
        }

        /// <summary>
        /// With the default value, the counter goes up by one.
        /// </summary>
        public void Add(Key key, float value = 1)
        {
            values[(byte)key] += value;
        }

        public float Get(int keyIndex)
        {
            return values[keyIndex];
        }

        public float Get(Key key)
        {
            return Get(key, values);
        }

        /// <summary>
        /// Reads a counter from any array that uses the same Key layout.
        /// </summary>
        public static float Get(Key key, float[] values)
        {
            return values[(byte)key];
        }

        /// <summary>
        /// Copies as many elements as this object's array holds, so the source array must be at
        /// least that long.
        /// </summary>
        public void CopyFrom(PlayerStatistic source)
        {
            for (int i = 0; i < values.Length; ++i)
            {
                values[i] = source.values[i];
            }

            playerInfo = source.playerInfo;
            experience = source.experience;
            winner = source.winner;
        }
    }
}
