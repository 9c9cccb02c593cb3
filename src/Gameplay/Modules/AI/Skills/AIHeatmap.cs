/*
 * Counts units on a coarse 20×15 grid laid over a 2048×1536 map. Each unit adds +1 or −1 to the
 * cell it stands in, so friendly and hostile groups can cancel each other out. Clear zeroes every
 * cell. Unit positions are shifted by center before mapping, so they are treated as offsets from
 * the map middle.
 */
using UnityEngine;
using BRINOLIO.Gameplay.Modules.Units;

namespace BRINOLIO.Gameplay.Modules.AI.Skills
{
    public partial class AIHeatmap
    {
        public static readonly float mapWidth = 2048;
        public static readonly float mapHeight = 1536;
        public static readonly Vector2 center = new Vector2(mapWidth / 2f, mapHeight / 2f);
        public static readonly int lowDetailedWidth = 20, lowDetailedHeight = 15;
        private struct HeatValue
        {
            public float value;
            public void Clear()
            {
                value = 0;
            }
        }
        
        /// <summary>
        /// Indexed [x, y]: x runs from 0 to 19 and y from 0 to 14.
        /// </summary>
        private readonly HeatValue[,] lowDetailedHeatmap = new HeatValue[lowDetailedWidth, lowDetailedHeight];

        public AIHeatmap()
        {
        }

        public void Clear()
        {
            for (int i = 0; i < lowDetailedWidth; i++)
            {
                for (int j = 0; j < lowDetailedHeight; j++)
                {
                    lowDetailedHeatmap[i, j].Clear();
                }
            }
        }

        /// <summary>
        /// Walks the group's linked list, reading next before any skip. A negative
        /// minDistanceToPoint turns the filter off. Otherwise units whose distanceToPoint is larger
        /// than it are skipped.
        /// </summary>
        public void AddGroup(UnitGroup group, bool positiveEffect, float minDistanceToPoint = -1)
        {
            float coefficient = positiveEffect ? +1 : -1;
            Unit unit = group.units.first;
            while (unit != null)
            {
                Unit temp = unit;
                unit = unit.next;
                if (minDistanceToPoint >= 0 && minDistanceToPoint < temp.distanceToPoint)
                    continue;

                // Example: position (0, 0) becomes (1024, 768), giving cell x = 10 and y =
                // floor(7.5) = 7.
                Vector2 pos = temp.position + center;

                float xFloat = pos.x / mapWidth * lowDetailedWidth;
                float yFloat = pos.y / mapHeight * lowDetailedHeight;
                // Positions outside the map are clamped into the edge cells instead of being
                // dropped.
                int x = Mathf.Clamp((int)xFloat, 0, lowDetailedWidth - 1);
                int y = Mathf.Clamp((int)yFloat, 0, lowDetailedHeight - 1);
                lowDetailedHeatmap[x, y].value += coefficient;
            }
        }

        /// <summary>
        /// Does the same as one step of AddGroup for a single unit, using the same distance filter
        /// and clamping.
        /// </summary>
        public void AddUnit(Unit unit, bool positiveEffect, float  minDistanceToPoint = -1)
        {
            float coefficient = positiveEffect ? +1 : -1;
            if (minDistanceToPoint >= 0 && minDistanceToPoint < unit.distanceToPoint)
                return;

            Vector2 pos = unit.position + center;

            float xFloat = pos.x / mapWidth * lowDetailedWidth;
            float yFloat = pos.y / mapHeight * lowDetailedHeight;
            int x = Mathf.Clamp((int)xFloat, 0, lowDetailedWidth - 1);
            int y = Mathf.Clamp((int)yFloat, 0, lowDetailedHeight - 1);
            lowDetailedHeatmap[x, y].value += coefficient;
        }
    }
}
