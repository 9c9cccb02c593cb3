namespace BRINOLIO.Gameplay.Modules.VisualEffects {
    /// <summary>
    /// Owner of visual effects: the effects module gives it an id on its first effect (a negative
    /// id means none yet) and finds its effects by that id; player is whose effects they are.
    /// </summary>
    public interface IVisualEffectOwner {

        int effectOwnerId { get; set; }

        Player player { get; }

    }
}
