/*
 * Routes a method call on an INetworkObject either straight to the method or into the battle's
 * networked queue. RPC decides by battle state: no battle, offline or replay drops the call,
 * non-multiplayer or campaign invokes it at once, and otherwise it builds an RPCHeader scheduled
 * for the next tick, queues the package locally and sends its MessagePack bytes through
 * MultiplayerManager. OnRPCPacket is the receiving side, deserializing bytes and queuing the
 * package as remote. After unpacking, parameters are still MessagePack values, so ExtractParametrs
 * walks them recursively, turning lists and arrays into typed List<T> or T[] where elements share
 * one type.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BRINOLIO.Gameplay;
using MsgPack;
using MsgPack.Serialization;
using UnityEngine;

namespace BRINOLIO.Managers.Multiplayer
{
    public class NetworkRPC
    {
        /// <summary>
        /// Tick of the most recent header, shared with localPlayerOrderCounter to number calls made
        /// within the same tick.
        /// </summary>
        private static long lastRpcCallTick = -1;

        private static int localPlayerOrderCounter;

        private static MessagePackSerializer<NetworkPackage> _networkPackageSerializer;

        /// <summary>
        /// Gives successive calls for one tick the orders 0, 1, 2; a different tick restarts at 0,
        /// e.g. ticks 10, 10, 11 give 0, 1, 0.
        /// </summary>
        private static int GetLocalPlayerOrder(long tick)
        {
            if (tick == lastRpcCallTick) 
            {
                localPlayerOrderCounter++;
                return localPlayerOrderCounter;
            }
            localPlayerOrderCounter = 0;
            lastRpcCallTick = tick;
            return 0;
        }

        /// <summary>
        /// Fetched from the default context on first access and reused afterwards.
        /// </summary>
        static MessagePackSerializer<NetworkPackage> networkPackageSerializer
        {
            get
            {
                if (_networkPackageSerializer == null)
                {
                    _networkPackageSerializer = SerializationContext.Default.GetSerializer<NetworkPackage>();
                }
                return _networkPackageSerializer;
            }
        }

        /// <summary>
        /// Requests a serializer for each listed type from the default context; the results are
        /// discarded, so the call matters only for the side effect of building them.
        /// </summary>
        public static void IL2CPP()
        {
            SerializationContext.Default.GetSerializer<byte>();
            SerializationContext.Default.GetSerializer<Int32>();
            SerializationContext.Default.GetSerializer<Single>();
            SerializationContext.Default.GetSerializer<Boolean>();
            SerializationContext.Default.GetSerializer<Int64>();
            SerializationContext.Default.GetSerializer<UInt16>();
            SerializationContext.Default.GetSerializer<Vector2>();
            SerializationContext.Default.GetSerializer<RPCHeader>();
            SerializationContext.Default.GetSerializer<NetworkPackage>();

        }


        /// <summary>
        /// The checks run in order, and only the multiplayer, non-campaign path below reaches the
        /// tick, header and network code.
        /// </summary>
        public static void RPC(INetworkObject networkObject, MethodInfo methodInfo, params object[] parameters)
        {
            if (networkObject == null)
            {
                Debug.LogWarning("Trying to send RPC using null target. Target mush be convertible into INetworkObject.");
                return;
            }

            Battle battle = Battle.current;
            if (battle == null)
            {
                return;
            }
            if (battle.isOffline)
            {
                return;
            }

            if (battle.HasMode(Battle.Mode.Replay))
            {
                Debug.LogWarning("Can't call RPC in Replay mode.");
                return;
            }
            
            bool isCampaign = CampaignManager.IsActive();
            if (!battle.parameters.common.isMultiplayer || isCampaign)
            {
                // invoke Network call immediately on offline
                methodInfo.Invoke(networkObject, parameters);
                return;
            }

            // A non-positive tick is clamped to 0, so a call before the battle starts is scheduled
            // for tick 1.
            long tick = battle.GetTick();
            tick = tick <= 0 ? 0 : tick;
            int playerIndex = battle.players.me.index;
            // When isMeCheck is set and returns true, a target that is a Player supplies the
            // header's player index instead of the local player's.
            if (battle.players.isMeCheck != null && battle.players.isMeCheck())
            {
                var player = networkObject as Player;
                if (player != null)
                {
                    playerIndex = player.index;
                }
            }



            // Order is numbered against tick + 1, the tick written into the header, so headers
            // from the same player and tick differ only by playerOrder.
            int playerOrder = NetworkRPC.GetLocalPlayerOrder(tick + 1);
            RPCHeader header = new RPCHeader(
                tick + 1, //execute this RPC call at the next tick
                (byte)playerIndex, //my player index
                (ushort)playerOrder
            );

            NetworkPackage networkPackage = new NetworkPackage();
            networkPackage.Create(header, networkObject, methodInfo, parameters);

            // Stale queued packages are discarded up to the current tick before the new one is
            // added as local (true).
            battle.network.DiscardUntilActualTicks(battle.GetTick());
            battle.network.AddNetworkPackage(networkPackage, true);
            if (!battle.parameters.common.isMultiplayer)
            {
                return;
            }

            byte[] data = Serialize(networkPackage);
            MultiplayerManager.NotifyGame(data);
        }

        /// <summary>
        /// Any failure, including deserialization or a missing battle, is rethrown as a
        /// UnityException carrying the Base64 payload, message and stack trace.
        /// </summary>
        public static void OnRPCPacket(byte[] data)
        {
            try
            {
                NetworkPackage networkPackage = Deserialize(data);
                Battle.current.network.AddNetworkPackage(networkPackage, false);
            }
            catch (Exception e)
            {
                throw new UnityException(string.Format("OnRPCPacket() Exception: '{0}', '{1}', '{2}'",
                    Convert.ToBase64String(data), e.Message, e.StackTrace));
            }

        }

        public static byte[] Serialize(NetworkPackage package)
        {
            var stream = new MemoryStream();
            networkPackageSerializer.Pack(stream, package);
            var data = stream.ToArray();
            stream.Close();
            return data;
        }

        /// <summary>
        /// Unpacked parameters are MessagePackObject values, so they are converted before the
        /// package is used.
        /// </summary>
        public static NetworkPackage Deserialize(byte[] bytes)
        {
            MemoryStream stremBuffer = new MemoryStream(bytes);
            NetworkPackage networkPackages = networkPackageSerializer.Unpack(stremBuffer);
            stremBuffer.Close();
            networkPackages.parameters = ExtractParametrs(networkPackages.parameters);
            
            return networkPackages;
        }

        /// <summary>
        /// Each element must be a MessagePackObject or the cast throws; a null input array gives
        /// null.
        /// </summary>
        public static object[] ExtractParametrs(object[] msgPackparametrs)
        {
            if (msgPackparametrs == null)
            {
                return null;
            }
            object[] parametrs = new object[msgPackparametrs.Length];
           
            for (int i = 0; i < msgPackparametrs.Length; i++)
            {

                var didntPackParameter = msgPackparametrs[i];
                var messagePackObject = (MessagePackObject) didntPackParameter;
                // List is tested before array, so a value that reports as both becomes a List.
                if (messagePackObject.IsList)
                {
                    parametrs[i] = ExtractListPack(messagePackObject);
                }
                else
                {
                    if (messagePackObject.IsArray)
                    {
                        parametrs[i] = ExtractArrayPack(messagePackObject);
                    }
                    else
                    {
                        parametrs[i] = messagePackObject.ToObject();
                    }
                }
            }
            
            return parametrs;
        }

        /// <summary>
        /// The element type is the first element's type when every element is null or of that type,
        /// else object: two elements of type T give a T[] of length 2, mixed types give object[]. A
        /// null first element yields a plain object[].
        /// </summary>
        private static object ExtractArrayPack(MessagePackObject messagePackList)
        {
            var enumerable = messagePackList.AsEnumerable();
            var packArray = enumerable.Select(x=>(object)x).ToArray();
            var onlyUnpackedMessages = ExtractParametrs(packArray);
            var firstOrDefault = onlyUnpackedMessages.FirstOrDefault();
            if (firstOrDefault == null)
            {
                return    onlyUnpackedMessages.ToArray();
            }
            var t = onlyUnpackedMessages.All(x => x == null || x.GetType() == firstOrDefault.GetType()) ? firstOrDefault.GetType() : typeof(object);
            var typedArray = Array.CreateInstance(t, packArray.Length);
            for (int i = 0; i < onlyUnpackedMessages.Length; i++)
            {
                typedArray.SetValue(onlyUnpackedMessages[i],i);
            }
            
            return typedArray;
        }

        /// <summary>
        /// Same type rule as ExtractArrayPack, but builds List&lt;T&gt; via reflection; a null
        /// first element yields a List&lt;object&gt;.
        /// </summary>
        private static object ExtractListPack(MessagePackObject messagePackList)
        {
            var enumerable = messagePackList.AsEnumerable();
            var packArray = enumerable.Select(x=>(object)x).ToArray();
            var onlyUnpackedMessages = ExtractParametrs(packArray);
            var firstOrDefault = onlyUnpackedMessages.FirstOrDefault();
            if (firstOrDefault == null)
            {
                return    onlyUnpackedMessages.ToList();
            }
            var genericTypedef = typeof(List<>);
            var t = onlyUnpackedMessages.All(x => x == null || x.GetType() == firstOrDefault.GetType()) ? firstOrDefault.GetType() : typeof(object);
            var typedList = genericTypedef.MakeGenericType(t);
            var typedListInstance = (IList) Activator.CreateInstance(typedList);
            for (int i = 0; i < onlyUnpackedMessages.Length; i++)
            {
               
                typedListInstance.Add(onlyUnpackedMessages[i]);
            }
            return typedListInstance;
        }
    }

}
