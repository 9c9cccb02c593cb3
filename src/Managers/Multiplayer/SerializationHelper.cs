/*
 * Converts Vector2 values to and from the serializable SVector2, so they can pass through
 * serialization and be restored afterwards.
 */
using UnityEngine;

namespace BRINOLIO.Managers.Multiplayer
{
    public static class SerializationHelper
    {
        [System.Serializable]
        public struct SVector2
        {
            public float x;
            public float y;

            public SVector2(Vector2 v)
            {
                x = v.x;
                y = v.y;
            }

            public static explicit operator Vector2(SVector2 ob)
            {
                return new Vector2(ob.x, ob.y);
            }

            public static explicit operator SVector2(Vector2 ob)
            {
                return new SVector2(ob);
            }
        };

        /// <summary>
        /// Only Vector2 is replaced; other objects are returned as is, and obj must not be null
        /// because GetType is called on it.
        /// </summary>
        public static object Pack(object obj)
        {
            var type = obj.GetType();
            if (type == typeof(Vector2))
            {
                obj = (SVector2) (Vector2) obj;
            };

            return obj;
        }
        
        public static object Unpack(object obj)
        {
            var type = obj.GetType();
            if (type == typeof(SVector2))
            {
                obj = (Vector2) (SVector2) obj;
            };

            return obj;
        }
    }

}
