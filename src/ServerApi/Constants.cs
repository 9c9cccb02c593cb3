/*
 * Holds one compile-time integer constant, API_LEVEL, and nothing else.
 */
namespace BRINOLIO.ServerApi
{
    public class Constants
    {
        public const int API_LEVEL = -90;
    }
}
