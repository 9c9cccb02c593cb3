/*
 * An empty subclass of FunctionsContainer that adds no members.
 */
namespace BRINOLIO.UI.Functions.ShopFunction
{
	public class ShopFunctionContainerBase : FunctionsContainer
	{
	}
}
