namespace BRINOLIO.Extensions
{
    /// <summary>
    /// Common base of the per-object value holders (the nested Values classes) and of the
    /// intrusive list and pool types that store them. It declares nothing; each holder copies
    /// itself through its own CopyFrom.
    /// </summary>
    public abstract class ValuesBase
    {
    }
}
