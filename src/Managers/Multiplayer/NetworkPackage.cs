/*
 * Bundles remote method calls into a MessagePack byte array and runs them again on arrival.
 * NetworkPackageRawData holds an array of NetworkPackage and turns it into bytes and back through
 * one shared serializer. Each NetworkPackage holds a header, a network group stored as a byte, a
 * network id, a method name and arguments. Call runs the MethodInfo and target captured by Create
 * when they are present. Otherwise it finds the target through MultiplayerManager by group and id,
 * and invokes the named method by reflection, but only if that method carries RPCAttribute.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using BRINOLIO.Gameplay;
using MsgPack;
using MsgPack.Serialization;
using UnityEngine;

namespace BRINOLIO.Managers.Multiplayer
{
    [System.Serializable]
    public class NetworkPackageRawData
    {
        /// <summary>
        /// Shared by every instance and built lazily by the property below, so the serializer is
        /// generated once and reused for each Pack and Unpack.
        /// </summary>
        static MessagePackSerializer<NetworkPackageRawData> _networkPackageRawDataSerializer;

        [MessagePackMember(0)]
        public NetworkPackage[] networkPackges;

        static MessagePackSerializer<NetworkPackageRawData> networkPackageRawDataSerializer
        {
            get
            {
                if (_networkPackageRawDataSerializer == null)
                {
                    _networkPackageRawDataSerializer = SerializationContext.Default.GetSerializer<NetworkPackageRawData>();
                }
                return _networkPackageRawDataSerializer;
            }
        }

        public byte[] Pack()
        {
            
            var stream = new MemoryStream();
            networkPackageRawDataSerializer.Pack(stream, this);
            var data = stream.ToArray();
            stream.Close();
            return data;
        }

        /// <summary>
        /// Fills this instance in place: it decodes a separate object and then takes its package
        /// array, rather than returning the decoded object.
        /// </summary>
        public void Unpack(byte[] data)
        {
            MemoryStream stremBuffer = new MemoryStream(data);
            NetworkPackageRawData networkPackageRawData = networkPackageRawDataSerializer.Unpack(stremBuffer);
            stremBuffer.Close();
            networkPackges = networkPackageRawData.networkPackges;
        }
    }

    [System.Serializable]
    public class NetworkPackage
    {
        /// <summary>
        /// These three fields are NonSerialized, so they are set only on the side that called
        /// Create; a package rebuilt from bytes has them null and Call falls through to the lookup
        /// path.
        /// </summary>
        [NonSerialized] private INetworkObject localNetworkObject;
        [NonSerialized] private MethodInfo localMethodInfo;
        [NonSerialized] private object[] localParameters;

        [MessagePackMember(0)]
        public RPCHeader header;

        [MessagePackMember(1)]
        public byte networkGroupIndex;

        [MessagePackMember(2)]
        public ushort networkId;

        [MessagePackMember(3)]
        public string methodName;

        [MessagePackMember(4)]
        public object[] parameters;

        public NetworkPackage()
        {

        }

        public void Create(RPCHeader header, INetworkObject networkObject, MethodInfo methodInfo, params object[] parameters)
        {
            this.header = header;

            //invoke call during offline
            localMethodInfo = methodInfo;
            localNetworkObject = networkObject;
            // The copy keeps the local call's arguments separate from the parameters array, whose
            // elements the private Pack replaces in place.
            localParameters = new object[parameters.Length];
            Array.Copy(parameters, localParameters, parameters.Length);

            SetNetworkGroup(networkObject.networkGroup);
            networkId = networkObject.networkId;
            methodName = methodInfo.Name;
            this.parameters = parameters;
        }

        public NetworkGroup GetNetworkGroup()
        {
            // Round-trips the group set by SetNetworkGroup, which keeps only the byte value of the
            // enum.
            return (NetworkGroup)networkGroupIndex;
        }

        public void SetNetworkGroup(NetworkGroup value)
        {
            networkGroupIndex = (byte) value;
        }

        public override string ToString()
        {
            var result = string.Format("{0}; networkGroup={1}; methodName={2}", header.ToString(), GetNetworkGroup(), methodName);
            if (parameters != null && parameters.Any())
            {
                var stringBuilder = new System.Text.StringBuilder();
                stringBuilder.Append(result);
                stringBuilder.Append("; parameters=");
                // A separator goes after every parameter except the one that is the same reference
                // as the last element. For example, parameters {5, [2,3]} give ";
                // parameters=5,{2,3,}".
                var lastElement = parameters[parameters.Length - 1];
                foreach (var param in parameters)
                {
                    // A string is also IEnumerable, so "ab" prints as "{a,b,}".
                    var enumerable = param as System.Collections.IEnumerable;
                    if (enumerable != null)
                    {
                        stringBuilder.Append("{");
                        foreach (var x in enumerable)
                        {
                            stringBuilder.Append(x.ToString() + ",");
                        }
                        stringBuilder.Append("}");
                    }
                    else
                    {
                        stringBuilder.Append(param.ToString());
                    }

                    if (param != lastElement)
                    {
                        stringBuilder.Append(",");
                    }
                }
                
                result = stringBuilder.ToString();
            }

            return result;
        }

        public void Call()
        {
            //during offline we need to cal network with reference to object - be don't need NetworkManager
            if (localMethodInfo != null)
            {
                // The method and target were captured directly, so no MultiplayerManager lookup is
                // needed.
                localMethodInfo.Invoke(localNetworkObject, localParameters);
                return;
            }

            INetworkObject networkObject = BaseManager<MultiplayerManager>.instance.FindNetworkObject(GetNetworkGroup(), networkId);
            if (networkObject == null)
            {
                Debug.LogErrorFormat("NetworkObject was not found: {0} {1}", GetNetworkGroup(), networkId);
                return;
            }

            // The method is found by name only, not by parameter types; if the name is overloaded,
            // GetMethod throws AmbiguousMatchException.
            MethodInfo method = networkObject.GetType().GetMethod(
                    methodName, (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));

            // The attribute check, which includes inherited declarations, limits received packages
            // to methods marked as RPC, even private ones.
            if (method == null || !method.IsDefined(typeof(RPCAttribute), true))
            {
                Debug.LogErrorFormat(
                    "NetworkObject has no RPC method `{0}` with parameters {1}`",
                    methodName,
                    parameters.Length
                );
                return;
            }

            method.Invoke(networkObject, parameters);
        }

        /// <summary>
        /// Replaces each argument in place with its SerializationHelper form; Unpack below reverses
        /// this element by element.
        /// </summary>
        private void Pack()
        {
            for (int i = 0; i < parameters.Length; i++)
            {
                parameters[i] = SerializationHelper.Pack(parameters[i]);
            }
        }
        
        private void Unpack()
        {
            for (int i = 0; i < parameters.Length; i++)
            {
                parameters[i] = SerializationHelper.Unpack(parameters[i]);
            }
        }

    }
}
