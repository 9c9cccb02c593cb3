/*
 * Carries one name string in a ModelTO.
 */
namespace BRINOLIO.ServerApi
{
    public class ProfileNameResponseTO : ModelTO
    {
        public string name;
    }
}
