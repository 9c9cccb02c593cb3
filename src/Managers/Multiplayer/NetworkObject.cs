/*
 * Base for pooled objects that carry a network group and a network id and can issue remote calls.
 * Each RPC overload takes a delegate plus its arguments and passes the delegate's Target, cast to
 * INetworkObject, and its MethodInfo to NetworkRPC.RPC, with the arguments gathered into its
 * params array. The call therefore goes to whatever object the delegate is bound to, not
 * necessarily this one; a static delegate or a target that is not an INetworkObject yields null,
 * which NetworkRPC.RPC reports and ignores. Registration and unregistration are forwarded to the
 * MultiplayerManager instance, and the setters return this for chaining.
 */
using System;
using BRINOLIO.Extensions;

namespace BRINOLIO.Managers.Multiplayer
{
    public abstract class NetworkObject : PoolItem, INetworkObject
    {
        public NetworkGroup networkGroup { get; set; }
        public ushort networkId { get; set; }

        public void RPC(Action action)
        {
            NetworkRPC.RPC(action.Target as INetworkObject, action.Method);
        }

        public void RPC<T0>(Action<T0> action, T0 p1)
        {
            NetworkRPC.RPC(action.Target as INetworkObject, action.Method, p1);
        }

        public void RPC<T0, T1>(Action<T0, T1> action, T0 p1, T1 p2)
        {
            NetworkRPC.RPC(action.Target as INetworkObject, action.Method, p1, p2);
        }

        public void RPC<T0, T1, T2>(Action<T0, T1, T2> action, T0 p1, T1 p2, T2 p3)
        {
            NetworkRPC.RPC(action.Target as INetworkObject, action.Method, p1, p2, p3);
        }

        public void RPC<T0, T1, T2, T3>(Action<T0, T1, T2, T3> action, T0 p1, T1 p2, T2 p3, T3 p4)
        {
            NetworkRPC.RPC(action.Target as INetworkObject, action.Method, p1, p2, p3, p4);
        }

        public void RPC<T0, T1, T2, T3, T4>(Action<T0, T1, T2, T3, T4> action, T0 p1, T1 p2, T2 p3, T3 p4, T4 p5)
        {
            NetworkRPC.RPC(action.Target as INetworkObject, action.Method, p1, p2, p3, p4, p5);
        }

        public void RPC<T0, T1, T2, T3, T4, T5>(Action<T0, T1, T2, T3, T4, T5> action, T0 p1, T1 p2, T2 p3, T3 p4, T4 p5, T5 p6)
        {
            NetworkRPC.RPC(action.Target as INetworkObject, action.Method, p1, p2, p3, p4, p5, p6);
        }

        public void RPC<T0, T1, T2, T3, T4, T5, T6>(Action<T0, T1, T2, T3, T4, T5, T6> action, T0 p1, T1 p2, T2 p3, T3 p4, T4 p5, T5 p6, T6 p7)
        {
            NetworkRPC.RPC(action.Target as INetworkObject, action.Method, p1, p2, p3, p4, p5, p6, p7);
        }

        public void RPC<T0, T1, T2, T3, T4, T5, T6, T7>(Action<T0, T1, T2, T3, T4, T5, T6, T7> action, T0 p1, T1 p2, T2 p3, T3 p4, T4 p5, T5 p6, T6 p7, T7 p8)
        {
            NetworkRPC.RPC(action.Target as INetworkObject, action.Method, p1, p2, p3, p4, p5, p6, p7, p8);
        }

        public void RPC<T0, T1, T2, T3, T4, T5, T6, T7, T8>(Action<T0, T1, T2, T3, T4, T5, T6, T7, T8> action, T0 p1, T1 p2, T2 p3, T3 p4, T4 p5, T5 p6, T6 p7, T7 p8, T8 p9)
        {
            NetworkRPC.RPC(action.Target as INetworkObject, action.Method, p1, p2, p3, p4, p5, p6, p7, p8, p9);
        }

        /// <summary>
        /// Only stores the two values; registering with MultiplayerManager is a separate call
        /// through RegisterNetworkObject.
        /// </summary>
        public INetworkObject SetNetworkId(NetworkGroup networkGroup, ushort networkId)
        {
            this.networkGroup = networkGroup;
            this.networkId = networkId;

            return this;
        }

        public INetworkObject RegisterNetworkObject(NetworkGroup networkGroup)
        {
            BaseManager<MultiplayerManager>.instance.RegisterNetworkObject(this, networkGroup);

            return this;
        }

        public INetworkObject UnregisterNetworkObject()
        {
            BaseManager<MultiplayerManager>.instance.UnregisterNetworkObject(this);

            return this;
        }
    }
}
