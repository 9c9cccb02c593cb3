/*
 * Extends ProductTO with a single borderId field.
 */
namespace BRINOLIO.ServerApi
{
    public class ProductAvatarBorderTO : ProductTO
    {
        public int borderId;
    }
}
