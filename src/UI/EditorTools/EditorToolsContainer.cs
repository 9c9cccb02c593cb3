/*
 * Two empty classes chain EditorToolsContainer through EditorToolsContainerBase to Container.
 */
namespace BRINOLIO.UI.EditorTools
{

    public class EditorToolsContainer : EditorToolsContainerBase {}

    public class EditorToolsContainerBase : Container {}

}
