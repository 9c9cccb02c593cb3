/*
 * Base menu container for the chat screen, with no members.
 */
namespace BRINOLIO.UI.Menu.Chat {
    public class ChatScreenBase : MenuContainer {}

}
