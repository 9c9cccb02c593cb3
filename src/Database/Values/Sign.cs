namespace BRINOLIO.Database.Values
{
    /// <summary>
    /// How a value applies: Add adds it to the input, Set replaces the input.
    /// </summary>
    public enum Sign : byte
    {
        Add,
        Set,
    }
}
