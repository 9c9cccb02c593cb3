/*
 * Empty base class placing the start chest screen under CraftContainer.
 */
namespace BRINOLIO.UI.Mobile.Craft.StartChest {
    public class StartChestScreenBase : CraftContainer {}
}
