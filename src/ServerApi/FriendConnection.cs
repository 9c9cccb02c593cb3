/*
 * The direction of a friendship, where Both (3) equals AtoB | BtoA (1 | 2).
 */
namespace BRINOLIO.ServerApi {
    
    public enum FriendConnection : byte {

        None = 0,
        AtoB = 1,
        BtoA = 2,
        Both = 3

    }

}
