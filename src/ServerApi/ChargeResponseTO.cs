/*
 * Charge reply that has no fields of its own beyond ModelTO.
 */
namespace BRINOLIO.ServerApi
{
    public class ChargeResponseTO : ModelTO
    {
    }
}
