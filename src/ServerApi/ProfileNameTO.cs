/*
 * Pairs a name with a silent flag in one ModelTO.
 */
namespace BRINOLIO.ServerApi
{
    public class ProfileNameTO : ModelTO
    {
        public string name;
        public bool silent;
    }
}
