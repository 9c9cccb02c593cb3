using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI.Skills
{
    public partial class AIHeatmap
    {
        /// <summary>
        /// Where an area skill of the given radius does the most: the cell whose surroundings,
        /// the cells with their centre inside the area around it, add up to the largest value. The
        /// area is an ellipse whose vertical radius is range * aspect. Returns that sum, 0 or less
        /// when no place is worth it, and the centre of the cell in unit coordinates.
        /// </summary>
        public float FindBestPositionAndWeightForAreaSkill(float range, out Vector2 position, float aspect = 1f)
        {
            float cellWidth = mapWidth / lowDetailedWidth;
            float cellHeight = mapHeight / lowDetailedHeight;

            float radiusX = Mathf.Max(range, 0f);
            float radiusY = radiusX * aspect;
            // The reach in cells either way, so only cells that can be inside are summed.
            int reachX = Mathf.CeilToInt(radiusX / cellWidth);
            int reachY = Mathf.CeilToInt(radiusY / cellHeight);

            float bestValue = float.NegativeInfinity;
            int bestX = 0, bestY = 0;
            for (int x = 0; x < lowDetailedWidth; x++)
            {
                for (int y = 0; y < lowDetailedHeight; y++)
                {
                    float value = 0f;
                    for (int i = Mathf.Max(0, x - reachX); i <= Mathf.Min(lowDetailedWidth - 1, x + reachX); i++)
                    {
                        for (int j = Mathf.Max(0, y - reachY); j <= Mathf.Min(lowDetailedHeight - 1, y + reachY); j++)
                        {
                            // The centre cell always counts, even for a radius smaller than a cell.
                            if (i != x || j != y)
                            {
                                if (radiusX <= 0f || radiusY <= 0f) continue;
                                float dx = (i - x) * cellWidth / radiusX;
                                float dy = (j - y) * cellHeight / radiusY;
                                if (dx * dx + dy * dy > 1f) continue;
                            }

                            value += lowDetailedHeatmap[i, j].value;
                        }
                    }

                    // The first cell found keeps a tie.
                    if (value > bestValue)
                    {
                        bestValue = value;
                        bestX = x;
                        bestY = y;
                    }
                }
            }

            position = new Vector2((bestX + 0.5f) * cellWidth, (bestY + 0.5f) * cellHeight) - center;
            return bestValue;
        }
    }
}
