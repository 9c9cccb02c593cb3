/*
 * Extends Unity's ICancelHandler with a selectable's disabled-highlighted look (sprite, color,
 * animation trigger), a switch for automatic navigation in each direction, and a CancelEvent that
 * listeners can subscribe to.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace Rewired.UI.ControlMapper {
    public interface ICustomSelectable : ICancelHandler {

        Sprite disabledHighlightedSprite { get; set; }

        Color disabledHighlightedColor { get; set; }

        string disabledHighlightedTrigger { get; set; }

        bool autoNavUp { get; set; }

        bool autoNavDown { get; set; }

        bool autoNavLeft { get; set; }

        bool autoNavRight { get; set; }

        event UnityEngine.Events.UnityAction CancelEvent;

    } // ICustomSelectable

}
