/*
 * Schedules and orders one RPC: calls sort by tick, then player index, then per-tick player order.
 * The MessagePackMember indices fix the field order in the packed form.
 */
using System;
using MsgPack.Serialization;

namespace BRINOLIO.Managers.Multiplayer
{
    [Serializable]
    public class RPCHeader : IComparable<RPCHeader>
    {
        [MessagePackMember(0)]
        public long tick;

        [MessagePackMember(1)]
        public byte playerIndex;

        [MessagePackMember(2)]
        public ushort playerOrder;

        public RPCHeader()
        {

        }

        public RPCHeader(long tick, byte playerIndex, ushort playerOrder)
        {
            this.tick = tick;
            this.playerIndex = playerIndex;
            this.playerOrder = playerOrder;
        }

        /// <summary>
        /// Ascending by tick, then playerIndex, then playerOrder: (5, 1, 0) against (5, 0, 3) ties
        /// on tick and returns 1, so it sorts after.
        /// </summary>
        public int CompareTo(RPCHeader other)
        {

            long delta = tick - other.tick;
            if (delta != 0)
            {
                return (int)delta;
            }

            delta = playerIndex - other.playerIndex;
            if (delta != 0)
            {
                return (int)delta;
            }

            delta = playerOrder - other.playerOrder;
            if (delta != 0)
            {
                return (int)delta;
            }

            return 0;
        }

        public override string ToString()
        {
            return string.Format("{0}: playerIndex={1}; playerOrder={2}", tick, playerIndex, playerOrder);
        }
        
    }
}
