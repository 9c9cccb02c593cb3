/*
 * Server-check reply that has no fields of its own.
 */
namespace BRINOLIO.ServerApi
{
    public class CheckServerResponseTO : ModelTO
    {

    }
}
