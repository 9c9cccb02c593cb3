/*
 * Pairs a string key with a string value in one ModelTO.
 */
namespace BRINOLIO.ServerApi
{
    public class ProfileKeyValue : ModelTO
    {
        public string key;
        public string value;
    }
}
