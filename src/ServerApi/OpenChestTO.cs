/*
 * Request to open a chest by id, optionally paying with gems.
 */
namespace BRINOLIO.ServerApi
{
    public class OpenChestTO : ModelTO
    {
        public long id;
        public bool byGems;
    }
}
