namespace BRINOLIO.Managers.Input {
    /// <summary>
    /// A UI element that may be picked up and dragged; the cursor shows the drag cursor over it.
    /// </summary>
    public interface IDraggable {

        bool IsDraggable();

    }
}
