/*
 * Carries the search text as a single string field.
 */
namespace BRINOLIO.ServerApi
{
    public class SearchUsersTO : ModelTO
    {
        public string search;
    }
}
