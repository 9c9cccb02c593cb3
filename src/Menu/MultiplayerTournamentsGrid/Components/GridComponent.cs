/*
 * Builds the tournament bracket view from the current tournament's grid. The final's two feeding
 * subtrees become left and right columns, one IterationComponent per depth level, and sibling
 * order places them outward from the centre. After two frames for layout, the column pairs are
 * shown one level at a time. Each pair's connectors are drawn once the next deeper pair has
 * appeared. The spawned columns are kept so that the next build can recycle them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Extensions;
using System.Collections;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Tournaments;

namespace BRINOLIO.Menu.MultiplayerTournamentsGrid.Components
{
    public class GridComponent : WindowComponent
    {
        public RectTransform root;
        public IterationComponent iterationSource;
        public WinnerComponent winner;
        public RectTransform background;

        /// <summary>
        /// Columns from the last build, kept so that a new build can unregister and recycle them
        /// before spawning fresh ones.
        /// </summary>
        private List<IterationComponent> iterations = new List<IterationComponent>();

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            var grid = TournamentsManager.GetCurrentTournament().GetGrid();
            SetItems(grid);
        }

        public void GenerateGrid()
        {
        }

        public void SetItems(Grid grid)
        {
            // Runs as a coroutine because the build waits for layout and for items to finish
            // showing; a second call starts another coroutine alongside the first.
            StartCoroutine(this.SetItems_YIELD(grid));
        }

        public IEnumerator SetItems_YIELD(Grid grid)
        {
            foreach (var item in iterations)
            {
                this.UnregisterSubComponent(item, recycle: true);
                item.Recycle();
            }
            iterations.Clear();

            var members = grid.maxSlots;
            // Columns per side are log2 of half the slots, rounded up, then doubled for both
            // sides. Example: maxSlots 16 gives half 8 and log2 3, so 3 columns per side and 6 in
            // all.
            var membersHalf = members / 2;
            var halfIterationsCount = Mathf.CeilToInt(Mathf.Log(membersHalf, 2));
            var iterationsCount = halfIterationsCount * 2;

            var root = grid.root;
            var mainRoot = root;
            // The final's prev1 subtree feeds the left half and prev2 the right; the root itself
            // goes to the winner display.
            var mainRootLeft = mainRoot.prev1;
            var mainRootRight = mainRoot.prev2;

            winner.SetInfo(root);

            int leftSideIndex = 0;
            int rightSideIndex = 0;
            var setupList = new List<Grid.Item>();
            var items = new List<IterationComponent>();
            for (int i = 0; i < iterationsCount; ++i)
            {
                var instance = iterationSource.Spawn();
                instance.SetParent(this.root, true, keepScale: true);

                items.Add(instance);
                iterations.Add(instance);

                setupList.Clear();
                // Even passes fill the left and odd passes the right, so each left/right pair
                // shares one level index; level n holds 2^n matches.
                if (i % 2 == 0)
                {
                    GetLevelItemsFromGrid(leftSideIndex, mainRootLeft, setupList, 0);
                    // Moving each new left column to the front pushes earlier, shallower ones
                    // toward the centre; right columns go to the back, mirroring this.
                    instance.transform.SetAsFirstSibling();
                    instance.SetItems(leftSideIndex++, setupList, left: true);
                }
                else
                {
                    GetLevelItemsFromGrid(rightSideIndex, mainRootRight, setupList, 0);
                    instance.transform.SetAsLastSibling();
                    instance.SetItems(rightSideIndex++, setupList, left: false);
                }
            }

            //Wait for the layout group
            yield return new WaitForEndOfFrame();
            // The extra frame gives the layout another pass before SetConnections reads anchored
            // positions.
            yield return 0;

            IterationComponent otherSideInstance = null;

            for (int i = 0; i < items.Count; i++)
            {
                var instance = items[i];
                // At each odd index the level's left column (the previous, even entry) and right
                // column start showing together, and only the right one is awaited.
                if (i % 2 != 0)
                {
                    StartCoroutine(otherSideInstance.ShowItems());
                    yield return StartCoroutine(instance.ShowItems());
                }

                // From index 3 on, once the level-k pair has shown, the level k-1 pair at i-2 and
                // i-3 draws connectors measured against these newer items.
                if (i > 2 && i % 2 != 0)
                {
                    StartCoroutine(items[i - 2].SetConnections());
                    StartCoroutine(items[i - 3].SetConnections());
                }

                otherSideInstance = instance;
            }

            // First in sibling order, so the background draws behind the columns.
            background.SetAsFirstSibling();
        }

        /// <summary>
        /// Depth-first walk, prev1 before prev2, adding every node whose depth (search) equals
        /// level; the whole subtree is visited. Example: level 1 adds root.prev1 then root.prev2.
        /// </summary>
        public void GetLevelItemsFromGrid(int level, Grid.Item root, List<Grid.Item> list, int search = 0)
        {
            if (level == search)
            {
                list.Add(root);
            }

            if (root.prev1 != null)
            {
                GetLevelItemsFromGrid(level, root.prev1, list, search + 1);
            }

            if (root.prev2 != null)
            {
                GetLevelItemsFromGrid(level, root.prev2, list, search + 1);
            }
        }
    }
}
