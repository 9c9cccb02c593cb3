/*
 * Friends tab screen with nothing beyond its base container.
 */
namespace BRINOLIO.UI.Menu.FriendsTab {
    public class FriendsTabScreen : FriendsTabScreenBase {
        
        public FriendsTabScreen() {}

    }

}
