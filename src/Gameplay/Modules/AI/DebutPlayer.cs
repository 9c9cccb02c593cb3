/*
 * Replays a recorded opening for a bot. At creation it loads the opening stored on the map for the
 * bot's difficulty, color and win mode, then groups its network packages by tick and by player
 * order. Each tick it executes the packages recorded for that tick. Playback stops after the last
 * recorded tick, or as soon as a touched point index is not among the opening's active points; the
 * static Add methods report such indexes to every bot. In recording mode bots are disabled,
 * touched indexes collect in a static set, and SaveDebut writes them to a file along with the
 * serialized packages.
 */
using MsgPack.Serialization;
using BRINOLIO.Database;
using static BRINOLIO.Database.RaceInfo;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.Replays;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI
{
    public class DebutPlayer
    {
        /// <summary>
        /// Shared by every instance. It collects point indexes only while writeDebut is true and is
        /// emptied only by ClearDebutePoints.
        /// </summary>
        private static readonly HashSet<int> debutPoints = new HashSet<int>();

        public readonly AIBase bot;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Maps each tick to a list of packages keyed by player order; both levels are sorted, so
        /// packages within a tick run in ascending player order.
        /// </summary>
        private SortedList<long, SortedList<int, NetworkPackage>> debutScenario;
        private int[] activePoints;
        /// <summary>
        /// Key of the last tick in the scenario; once the battle tick passes it, playback ends.
        /// </summary>
        private long lastTick;

        public DebutPlayer(AIBase owner)
        {
            bot = owner;
            InitDebutData();
        }

        public bool AdvanceTick(float deltaTime)
        {
            if (!isPlaying)
            {
                return false;
            }
            PlayDebute();
            return true;
        }

        /// <summary>
        /// Ticks with no entry are skipped without stopping playback. isPlaying turns false only on
        /// the first tick greater than lastTick.
        /// </summary>
        private void PlayDebute()
        {
            long tick = Battle.current.GetTick();
            if (tick > lastTick)
            {
                isPlaying = false;
                return;
            }
            SortedList<int, NetworkPackage> packages = null;
            if (!debutScenario.TryGetValue(tick, out packages))
            {
                return;
            }
            IList<NetworkPackage> list = packages.Values;
            for (int i = 0; i < list.Count; i++)
            {
                NetworkPackage networkPackage = list[i];
                networkPackage.Call();
            }
        }

        /// <summary>
        /// Playback resumes only if a scenario was loaded; Reset does not reload the data.
        /// </summary>
        public void Reset()
        {
            isPlaying = debutScenario != null && debutScenario.Any();
        }

        /// <summary>
        /// Turning recording on also sets AIBase.isAllBotsDisabled, so no bot acts while recording.
        /// </summary>
        public static bool writeDebut
        {
            get
            {
                return _writeDebut;
            }
            set
            {
                _writeDebut = value;
                AIBase.isAllBotsDisabled = value;
            }
        }
        private static bool _writeDebut = false;

        /// <summary>
        /// Returns early with isPlaying false if there is no matching debut, no bytes, a null
        /// unpack result or no packages. A later package with the same tick and playerOrder
        /// replaces the earlier one.
        /// </summary>
        private void InitDebutData()
        {
            isPlaying = false;
            debutScenario = null;
            lastTick = 0;
            Player owner = bot.GetOwner();
            AIComplexity complexity = owner.aiComplexityInfo.complexity;
            Battle battle = Battle.current;
            PlayerColor playerColor = owner.info.color;
            ModType winMode = battle.parameters.common.winMode;
            MapBotModuleDebutInfo debut = Battle.current.map.bot.GetDebutBy(complexity, playerColor, winMode);
            if (debut == null)
            {
                return;
            }
            byte[] objData = debut.Deserialize();
            if (objData == null)
            {
                return;
            }
            var data = DebutData.Unpack(objData);
            if (data == null)
            {
                return;
            }
            activePoints = data.debutPoints;
            NetworkPackage[] packages = ReplayStorageBase.UnpackNetworkPackages(data.packagesRawData);
            if (packages == null || packages.Length == 0)
            {
                return;
            }
            debutScenario = new SortedList<long, SortedList<int, NetworkPackage>>();
            for (int i = 0; i < packages.Length; i++)
            {
                NetworkPackage p = packages[i];
                SortedList<int, NetworkPackage> call = null;
                if (!debutScenario.TryGetValue(p.header.tick, out call))
                {
                    call = new SortedList<int, NetworkPackage>();
                    debutScenario[p.header.tick] = call;
                }
                call[p.header.playerOrder] = p;
            }
            lastTick = debutScenario.Last().Key;

            isPlaying = true;
        }

        /// <summary>
        /// The callback gets null when there is no battle or no player of the given color.
        /// Otherwise it gets the full path of the file written under a Debuts folder in the
        /// persistent data path.
        /// </summary>
        public static void SaveDebut(PlayerColor color, string name, Action<string> callback)
        {
            if (Battle.current == null)
            {
                callback(null);
                return;
            }
            var players = Battle.current.players.allPlayers;
            var player = players.FirstOrDefault(x => x.info.color == color);
            if (player == null)
            {
                callback(null);
                return;
            }
            var data = new DebutData();
            int playerIndex = player.index;
            data.packagesRawData = Battle.current.network.SerializeAllNetworkPackages(playerIndex);
            data.debutPoints = debutPoints.ToArray();

            var debutName = $"{name}_{color}.bytes";

            var DebutFolder = Path.Combine(Application.persistentDataPath, "Debuts");
            Directory.CreateDirectory(DebutFolder);
            var outPath = Path.Combine(DebutFolder, debutName);

            var packed = data.Pack();
            File.WriteAllBytes(outPath, packed);
            callback(outPath);
        }

        /// <summary>
        /// One index outside activePoints ends playback for this bot until the next Reset.
        /// </summary>
        private void CheckActivePoint(int idx)
        {
            if (!isPlaying)
            {
                return;
            }
            isPlaying = isPlaying && activePoints.Contains(idx);
        }

        /// <summary>
        /// Every index must be active to keep playing; an empty sequence leaves playback unchanged.
        /// </summary>
        private void CheckActivePoints(IEnumerable<int> from)
        {
            if (!isPlaying)
            {
                return;
            }
            isPlaying = isPlaying && from.All(x => { bool isActive = true; return activePoints.Contains(x) == isActive; });
        }

        /// <summary>
        /// Every bot checks the indexes whether or not recording is on; only the recording step
        /// depends on writeDebut.
        /// </summary>
        public static void AddDebutePoints(IEnumerable<int> pointIndexes)
        {
            var bots = Battle.current.ai.list;
            for (int i = 0; i < bots.Count; i++)
            {
                AIBase bot = bots[i];
                bot.debutPlayer.CheckActivePoints(pointIndexes);
            }
            if (!writeDebut)
            {
                return;
            }
            debutPoints.UnionWith(pointIndexes);
        }
        public static void AddDebutePoint(int pointIndex)
        {
            var bots = Battle.current.ai.list;
            for (int i = 0; i < bots.Count; i++)
            {
                AIBase bot = bots[i];
                bot.debutPlayer.CheckActivePoint(pointIndex);
            }
            if (!writeDebut)
            {
                return;
            }
            debutPoints.Add(pointIndex);
        }
        public static void ClearDebutePoints()
        {
            debutPoints.Clear();
        }



        [Serializable]
        public class DebutData
        {
            [MessagePackMember(0)]
            public int[] debutPoints;
            [MessagePackMember(1)]
            public byte[] packagesRawData;


            private static MessagePackSerializer<DebutData> _debutDataSerializer;

            /// <summary>
            /// The serializer is created on first use and cached for all later Pack and Unpack
            /// calls.
            /// </summary>
            private static MessagePackSerializer<DebutData> debutDataSerializer
            {
                get
                {
                    if (_debutDataSerializer == null)
                    {
                        _debutDataSerializer = SerializationContext.Default.GetSerializer<DebutData>();
                    }
                    return _debutDataSerializer;
                }
            }
            /// <summary>
            /// A serializer exception is logged, and whatever bytes reached the stream are still
            /// returned.
            /// </summary>
            public byte[] Pack()
            {
                MemoryStream ms = new MemoryStream();
                try
                {
                    debutDataSerializer.Pack(ms, this);
                }
                catch (Exception ex)
                {
                    var err = ex.Message;
                    Debug.LogError(err);
                }
                byte[] result = ms.ToArray();
                ms.Close();
                return result;
            }

            public static DebutData Unpack(byte[] data)
            {
                MemoryStream ms = new MemoryStream(data);
                DebutData result = debutDataSerializer.Unpack(ms);
                ms.Close();
                return result;
            }
        }
    }
}
