namespace BRINOLIO.Database.Map
{
    /// <summary>
    /// Kind of map set in its preferences; None until one is chosen.
    /// </summary>
    public enum MapType : byte
    {
        None = 0x0,
    }
}
