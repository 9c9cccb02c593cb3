/*
 * Serializable campaign map layout: a grid of cells, each holding a sprite, a position and items
 * that carry a map reference, a position and connections by id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRINOLIO.Campaign
{
    [System.Serializable]
    public class MapGraph
    {
        [System.Serializable]
        public class Grid
        {
            [System.Serializable]
            public class Cell
            {
                [System.Serializable]
                public class Item
                {
                    [System.Serializable]
                    public class Connection
                    {
                        public int id;
                        public bool drawPath;
                    }
                    public bool needToCompleteAllConnections;
                    public int id;

                    public BRINOLIO.Database.MapBaseInfo map;
                    public Vector2 position;
                    public Connection[] connections;
                }

                public Sprite texture;
                public Item[] items;
                public Vector2 cellPosition;
            }

            public Cell[] cells;
            public int xCount;
            public int yCount;
        }

        public int lastId;
        public Grid grid;

        /// <summary>
        /// Walks cells and then each cell's items in array order, so cells [A{a1,a2}, B{b1}] give
        /// a1, a2, b1. The grid, its cells array and every cell's items must be non-null, or the
        /// loops throw.
        /// </summary>
        public List<Grid.Cell.Item> GetAllItems()
        {
            List<Grid.Cell.Item> allItems = new List<Grid.Cell.Item>();
            foreach (Grid.Cell cell in grid.cells)
            {
                foreach (Grid.Cell.Item item in cell.items)
                {
                    allItems.Add(item);
                }
            }
            return allItems;
        }
    }
}
