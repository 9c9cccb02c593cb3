/*
 * Renders one bracket match: two player names with the losing side dimmed, plus connector lines
 * back to the two matches that fed it. Init binds the Grid.Item and stores this component on it.
 * That lets SetConnections, on the match these feed, read their positions through
 * prev1.itemComponent. SetConnections therefore needs the feeding items initialised and laid out
 * first. Connector colours, alpha and failed variants follow each feeding match's status.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Tournaments;
using BRINOLIO.Managers.SocialPlatforms;

namespace BRINOLIO.Menu.MultiplayerTournamentsGrid.Components
{
    public class ItemComponent : WindowComponent
    {
        public TextComponent player1Name;
        public TextComponent player2Name;

        public CanvasGroup group1;
        public CanvasGroup group2;

        public RectTransform rectTransform;
        public RectTransform container;
        /// <summary>
        /// Subtracted from the vertical gap to prev1 before that gap is halved into a connector
        /// length.
        /// </summary>
        public float padding = 200f;

        public Graphic[] prev1Connectors;
        public Graphic[] prev2Connectors;

        public Graphic backImage;

        public Color completedColor;
        public Color startedColor;
        public Color notStartedColor;
        public Color failedColor;

        public WindowComponent upConnectorsComponent;
        public WindowComponent downConnectorsComponent;
        public CanvasGroup upConnectors;
        public CanvasGroup downConnectors;
        /// <summary>
        /// Alpha for a player group that did not win; it applies to both groups when the match
        /// failed.
        /// </summary>
        public float looserAlpha = 0.5f;
        public float notCompletedConnectorsAlpha = 0.5f;

        public RectTransform rightUpConnectorFailed;
        public RectTransform rightDownConnectorFailed;
        public RectTransform leftUpConnectorFailed;
        public RectTransform leftDownConnectorFailed;

        public RectTransform rightUpConnector;
        public RectTransform rightDownConnector;
        public RectTransform leftUpConnector;
        public RectTransform leftDownConnector;

        /// <summary>
        /// Chooses which side's connector set is used; set by Init.
        /// </summary>
        private bool left;
        private Grid.Item item;

        public void Init(Grid.Item item, bool left)
        {
            this.item = item;
            // Back-reference that the following match's SetConnections reads through its prev1 or
            // prev2 item.
            this.item.itemComponent = this;
            this.left = left;

            bool leftWon = item.status == Grid.Status.Player1Won;
            bool rightWon = item.status == Grid.Status.Player2Won;
            bool failed = item.status == Grid.Status.Failed;
            // A group gets full alpha only when its own player won. Started, None and Failed leave
            // both groups at looserAlpha.
            group1.alpha = leftWon == false || failed ? looserAlpha : 1f;
            group2.alpha = rightWon == false || failed ? looserAlpha : 1f;

            if (this.item.playerInfo1 != null)
            {
                player1Name.SetText(this.item.playerInfo1.userName);
            }
            else
            {
                player1Name.SetText(string.Empty);
            }

            if (this.item.playerInfo2 != null)
            {
                player2Name.SetText(this.item.playerInfo2.userName);
            }
            else
            {
                player2Name.SetText(string.Empty);
            }
        }

        public void SetConnections(System.Action callback)
        {
            // Left items use the left connectors and the rest use the right ones; the unused set
            // is hidden below.
            RectTransform upConnector = left == false ? rightUpConnector : leftUpConnector;
            RectTransform downConnector = left == false ? rightDownConnector : leftDownConnector;

            RectTransform upConnectorFailed = left == false ? rightUpConnectorFailed : leftUpConnectorFailed;
            RectTransform downConnectorFailed = left == false ? rightDownConnectorFailed : leftDownConnectorFailed;

            if (left)
            {
                rightUpConnector.gameObject.SetActive(false);
                rightDownConnector.gameObject.SetActive(false);
                rightUpConnectorFailed.gameObject.SetActive(false);
                rightDownConnectorFailed.gameObject.SetActive(false);
            }
            else
            {
                leftUpConnector.gameObject.SetActive(false);
                leftDownConnector.gameObject.SetActive(false);
                leftUpConnectorFailed.gameObject.SetActive(false);
                leftDownConnectorFailed.gameObject.SetActive(false);
            }

            float positionY = GetPositionY();
            // Zero when there is no prev1; the down connector, which measures against this same
            // value, then measures from 0.
            float upConnectorPositionY = item.prev1 == null ? 0f : item.prev1.itemComponent.GetPositionY();

            // The highlight shows only while this match is Started.
            backImage.gameObject.SetActive(item.status == Grid.Status.Started);

            if (item.prev1 != null)
            {
                var prevIsCompleted = IsCompleted(item.prev1);
                // Full alpha when prev1 is Player1Won or Player2Won, because IsCompleted is true
                // for Failed, Started and None; those get notCompletedConnectorsAlpha.
                upConnectors.alpha = prevIsCompleted == false ? 1f : notCompletedConnectorsAlpha;
                SetColor(item.prev1, prev1Connectors);

                var prevIsFailed = item.prev1.status == Grid.Status.Failed;
                upConnector.gameObject.SetActive(!prevIsFailed);
                var sizeDeltaUpConnector = upConnector.sizeDelta;
                // Half the vertical gap minus padding. Example: this item at 500, prev1 at 100 and
                // padding 200 give (500-100-200)*0.5 = 100.
                sizeDeltaUpConnector.y = (positionY - upConnectorPositionY - padding) * 0.5f;
                upConnector.sizeDelta = sizeDeltaUpConnector;

                // The failed variant takes the same length, so either one fits the same geometry.
                upConnectorFailed.gameObject.SetActive(prevIsFailed);
                upConnectorFailed.sizeDelta = sizeDeltaUpConnector;
            }
            else
            {
                upConnector.gameObject.SetActive(false);
            }

            if (item.prev2 != null)
            {
                var prevIsCompleted = IsCompleted(item.prev2);
                downConnectors.alpha = prevIsCompleted == false ? 1f : notCompletedConnectorsAlpha;
                SetColor(item.prev2, prev2Connectors);

                var prevIsFailed = item.prev2.status == Grid.Status.Failed;
                downConnector.gameObject.SetActive(!prevIsFailed);
                var sizeDeltaDownConnector = downConnector.sizeDelta;
                // Also uses the prev1 distance, so both connectors come out the same length.
                sizeDeltaDownConnector.y = (positionY - upConnectorPositionY - padding) * 0.5f;
                downConnector.sizeDelta = sizeDeltaDownConnector;

                downConnectorFailed.gameObject.SetActive(prevIsFailed);
                downConnectorFailed.sizeDelta = sizeDeltaDownConnector;
            }
            else
            {
                downConnector.gameObject.SetActive(false);
            }

            // callback runs only after both connector components report shown, and
            // IterationComponent.SetConnections waits on it before moving to the next item.
            var count = 0;
            System.Action okCallback = () =>
            {
                count++;
                if (count == 2)
                {
                    callback();
                }
            };

            upConnectorsComponent.Show(okCallback, instant: true);
            downConnectorsComponent.Show(okCallback, instant: true);
        }

        /// <summary>
        /// Maps a feeding match's status to a colour; statuses outside the switch leave the
        /// graphics unchanged.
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

        /// <summary>
        /// True for any status without a winner: Failed, Started or None.
        /// </summary>
        public bool IsCompleted(Grid.Item item)
        {
            return item.status == Grid.Status.Failed ||
            item.status == Grid.Status.Started ||
            item.status == Grid.Status.None;
        }

        /// <summary>
        /// Negates the sum of the container's and the item's anchored y, giving a distance that
        /// grows downward. Example: -50 and -120 give 170.
        /// </summary>
        public float GetPositionY()
        {
            var pos = container.anchoredPosition;

            return -(pos.y + rectTransform.anchoredPosition.y);
        }
    }
}
