namespace BRINOLIO.Gameplay.Modules.AI.Impl.AI6 {
    /// <summary>
    /// What the AI6 ranker last made of one point, for debugging: the rank and the units needed
    /// for each kind of order, or null where that order was not ranked for the point.
    /// </summary>
    public struct AI6PointDebugInfo {
        public float? defenseRank;
        public int? defenseNeed;
        public float? upgradeRank;
        public int? upgradeNeed;
        public float? relocationRank;
        public int? relocationNeed;
        public float? attackRank;
        public int? attackNeed;
    }
}
