namespace ExampleProject.UI.Gameplay.GameplayView {

    /// <summary>
    /// The side the player takes in the sample game, chosen in the main menu.
    /// </summary>
    public enum Side : byte {
        White,
        Black,
    }

}
