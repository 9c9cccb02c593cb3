/*
 * Shows the bracket's final: the champion's name and connectors from the two feeding matches,
 * coloured by their status. SetInfo must run before the show ends, since OnShowEnd reads the
 * stored item to decide whether the name is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using BRINOLIO.Managers.Tournaments;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.MultiplayerTournamentsGrid.Components
{
    public class WinnerComponent : WindowComponent
    {
        public TextComponent username;

        public RectTransform rightConnectorFailed;
        public RectTransform leftConnectorFailed;

        public RectTransform rightConnector;
        public RectTransform leftConnector;

        public Graphic[] prev1Connectors;
        public Graphic[] prev2Connectors;

        public Color completedColor;
        public Color startedColor;
        public Color notStartedColor;
        public Color failedColor;

        private Grid.Item item;

        public void SetInfo(Grid.Item item)
        {
            this.item = item;

            // Player1Won picks player 1 and every other status picks player 2, except Failed,
            // which switches back to player 1. Example: Started yields playerInfo2, but OnShowEnd
            // then hides the name.
            var profile = item.status == Grid.Status.Player1Won ? item.playerInfo1 : item.playerInfo2;
            if (item.status == Grid.Status.Failed)
            {
                profile = item.playerInfo1;
            }
            if (profile != null)
            {
                username.SetText(profile.userName);
            }
            else
            {
                username.SetText(string.Empty);
            }

            // prev1 feeds the left connector and prev2 the right, matching the left and right
            // halves built by GridComponent.
            if (item.prev1 != null)
            {
                SetColor(item.prev1, prev1Connectors);

                var prevIsFailed = item.prev1.status == Grid.Status.Failed;
                leftConnector.gameObject.SetActive(!prevIsFailed);
                leftConnectorFailed.gameObject.SetActive(prevIsFailed);
            }
            else
            {
                leftConnector.gameObject.SetActive(false);
            }

            if (item.prev2 != null)
            {
                SetColor(item.prev2, prev2Connectors);

                var prevIsFailed = item.prev2.status == Grid.Status.Failed;
                rightConnector.gameObject.SetActive(!prevIsFailed);
                rightConnectorFailed.gameObject.SetActive(prevIsFailed);
            }
            else
            {
                rightConnector.gameObject.SetActive(false);
            }
        }

        public override void OnShowEnd()
        {
            base.OnShowEnd();
                
            // The name is visible only for a status other than None or Started, that is, once the
            // final has a result or failed.
            username.ShowHide(item.status != Grid.Status.None && item.status != Grid.Status.Started);
        }

        /// <summary>
        /// Same status-to-colour mapping as ItemComponent; unlisted statuses leave the colours as
        /// they are.
        /// </summary>
        public void SetColor(Grid.Item item, Graphic[] graphics)
        {
            switch (item.status)
            {
                case Grid.Status.None: SetColor(this.notStartedColor, graphics); break;
                case Grid.Status.Failed: SetColor(this.failedColor, graphics); break;
                case Grid.Status.Started: SetColor(this.startedColor, graphics); break;
                case Grid.Status.Player1Won:
                case Grid.Status.Player2Won: SetColor(this.completedColor, graphics); break;
            }
        }

        public void SetColor(Color color, Graphic[] graphics)
        {
            for (int i = 0; i < graphics.Length; ++i)
            {
                graphics[i].color = color;
            }
        }
    }
}
