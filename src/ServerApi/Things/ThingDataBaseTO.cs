/*
 * Abstract base with a protected constructor, so only its subclasses can be instantiated.
 */
namespace BRINOLIO.ServerApi.Things
{
    public abstract class ThingDataBaseTO
    {
        protected ThingDataBaseTO()
        {
        }
    }
}
