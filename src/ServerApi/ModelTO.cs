/*
 * Empty base that implements IModelTO, satisfying the type constraint on RequestData and
 * ResponseData.
 */
namespace BRINOLIO.ServerApi
{
    public class ModelTO : IModelTO
    {
    }
}
