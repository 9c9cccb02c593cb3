namespace BRINOLIO.Managers.SocialPlatforms
{
    /// <summary>
    /// An amount of the two currencies. Profiles add and subtract these, and each result is a new
    /// object, so an amount handed on is never changed afterwards.
    /// </summary>
    [System.Serializable]
    public class CostResources
    {
        public int gold;
        public int gems;

        public CostResources(int gold = 0, int gems = 0)
        {
            this.gold = gold;
            this.gems = gems;
        }

        public CostResources(CostResources other)
        {
            this.gold = other.gold;
            this.gems = other.gems;
        }

        public static CostResources operator +(CostResources a, CostResources b)
        {
            return new CostResources(a.gold + b.gold, a.gems + b.gems);
        }

        public static CostResources operator -(CostResources a, CostResources b)
        {
            return new CostResources(a.gold - b.gold, a.gems - b.gems);
        }

        public override string ToString()
        {
            return string.Format("gold: {0}, gems: {1}", this.gold, this.gems);
        }
    }
}
