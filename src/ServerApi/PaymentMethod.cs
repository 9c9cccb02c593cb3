/*
 * The store a payment came through, stored in one byte, with Unknown last at 2.
 */
namespace BRINOLIO.ServerApi {

    public enum PaymentMethod : byte {

        Apple = 0,
        Android = 1,
        Unknown = 2,

    } // PaymentMethod

}
