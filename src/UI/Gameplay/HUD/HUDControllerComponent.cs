/*
 * Adds a RectTransform under this component and stretches it to fill it: anchors span 0 to 1, size
 * delta and offsets are zero, scale is one.
 */
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Gameplay.HUD
{
    public class HUDControllerComponent : WindowComponent
    {
        public void AddLayer(RectTransform layer) {
            layer.SetParent(transform);
            layer.localPosition = Vector3.zero;
            layer.localScale = Vector3.one;
            layer.anchorMin = Vector2.zero;
            layer.anchorMax = Vector2.one;
            layer.sizeDelta = Vector2.zero;
            layer.anchoredPosition = Vector2.zero;
        }
    }
}
