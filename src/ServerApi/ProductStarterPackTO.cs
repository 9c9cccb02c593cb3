/*
 * Extends ProductTO with gold, gems, cards and chestId integers, plus caption and description
 * keys.
 */
namespace BRINOLIO.ServerApi
{
    public class ProductStarterPackTO : ProductTO
    {
        public int gold;
        public int gems;
        public int cards;
        public string captionKey;
        public string descriptionKey;
        public int chestId;
    }
}
