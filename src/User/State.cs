/*
 * User presence stored in one byte, from Offline at 0 to Game at 4.
 */
namespace BRINOLIO.User {
    public enum State : byte {

        Offline = 0,
        Online = 1,
        Menu = 2,
        Loading = 3,
        Game = 4

    } // State

}
