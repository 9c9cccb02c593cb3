namespace BRINOLIO.Managers.Input {
    /// <summary>
    /// Local players as bits, combined into masks ([BitMask] fields): a callback or hot key fires
    /// for a player whose mask shares a bit with its own. Player 1 also carries AnyPlayer, and Main
    /// is player 1; Any covers every player.
    /// </summary>
    [System.Flags]
    public enum InputPlayerIndex {

        None = 0,
        Player1 = 1 << 0,
        Player2 = 1 << 1,
        Player3 = 1 << 2,
        Player4 = 1 << 3,
        AnyPlayer = 1 << 4,
        RandomPlayer = 1 << 5,

        Main = Player1,
        Any = Player1 | Player2 | Player3 | Player4 | AnyPlayer | RandomPlayer,

    }
}
