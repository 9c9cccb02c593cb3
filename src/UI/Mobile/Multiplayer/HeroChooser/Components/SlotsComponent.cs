/*
 * Lays out one slot per player from the room's matching result; in COOP mode a versus divider sits
 * in the middle. If the current row count already fits, the rows are refreshed in place; otherwise
 * the list is cleared and rebuilt.
 */
using BRINOLIO.Database.Map;
using BRINOLIO.Managers;
using BRINOLIO.UI.Mobile.MainMenu.Components.MpRating;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Object = UnityEngine.Object;

namespace BRINOLIO.UI.Mobile.Multiplayer.HeroChooser.Components
{
    public class SlotsComponent : ListComponent
    {

        public WindowComponent itemSource;
        public WindowComponent versusSource;

        public void SetInfo(CustomGameManager.Room room)
        {
            
            Debug.Log("SetInfo: " + room);
            
            var count = room.matchingResult.players;
            // The expected row count is players plus one divider in COOP; for example, 4 COOP
            // players means 5 rows.
            if (this.Count() == count + (room.matchingResult.mode == Database.Map.Mode.COOP ? 1 : 0))
            {

                // i counts slots only. The divider decrements it before the shared increment, so
                // rows slot, slot, divider, slot, slot get slot indexes 0, 1, 2, 3.
                var i = 0;
                this.ForEach<WindowComponent>((item, index) => {

                    if (item is SlotsItemComponent)
                    {
                        
                        (item as SlotsItemComponent).SetInfo(room, slotIndex: i, upgradeAvailable: false);
                        
                    } else
                    {

                        i--;

                    }

                    ++i;

                });

            }
            else
            {

                this.Clear();

                for (int i = 0; i < count; ++i)
                {

                    // The divider goes before slot count/2: with 4 players it comes before slot 2,
                    // and with 3 players before slot 1.
                    if (room.matchingResult.mode == Database.Map.Mode.COOP && i == count / 2)
                    {
                        
                        // source is set before each AddItem, so the divider row uses versusSource
                        // and each player row uses itemSource.
                        this.source = this.versusSource;
                        this.AddItem<WindowComponent>();

                    }
                    
                    this.source = this.itemSource;
                    var item = this.AddItem<SlotsItemComponent>();
                    item.SetInfo(room, slotIndex: i, upgradeAvailable: false);

                }

            }

        }
        
    }

}
