/*
 * Wraps a single long id in a ModelTO, set once through the constructor.
 */
using BRINOLIO.ServerApi;

public class IdTO : ModelTO
{
    public long id;

    public IdTO(long id)
    {
        this.id = id;
    }
}
