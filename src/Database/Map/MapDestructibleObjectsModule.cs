/*
 * Stores the destructible objects placed on a map as a serializable list. Each entry has a
 * position, hit points, radius, a tower-damage flag, destroy duration, object type, closed route
 * pairs and index groups. MapBaseInfo finds entries by position when it moves or removes them, so
 * position serves as the key.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.Database.Map;
using BRINOLIO.Gameplay.Modules.DestructibleObjects;
using UnityEngine;

namespace BRINOLIO.Database.Map
{
    public class MapDestructibleObjectsModule : MapModuleBase
    {
        [Serializable]
        public struct WayPair
        {
            /// <summary>
            /// A WayPair is a from id and a to id; closedRoutes lists such pairs for an object.
            /// </summary>
            public int fromId;
            public int toId;
        }
        
        [Serializable]
        public class DestructibleObjectInfo
        {
            [Serializable]
            public class PointsGroup
            {
                public int[] indices;
            }
            
            public Vector2 position;
            public int hp;
            public float radius;
            public bool ignoreTowersDamage;
            public float destroyDuration;
            public Gameplay.Modules.DestructibleObjects.DestructibleObjectInfo.Type objectType;
            public WayPair[] closedRoutes;
            public PointsGroup[] destructIfCatched;
        };

        /// <summary>
        /// Starts empty, and Add appends without checking whether an entry already exists at the
        /// same position.
        /// </summary>
        public List<DestructibleObjectInfo> list = new List<DestructibleObjectInfo>();

        public void Add(DestructibleObjectInfo destructibleObjectInfo)
        {
            this.list.Add(destructibleObjectInfo);
        }
        
    }
}
