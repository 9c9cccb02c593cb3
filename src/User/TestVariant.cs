/*
 * Test group letters A to F map to 1 to 6, and Undefined is 0.
 */
namespace BRINOLIO.User {
    public enum TestVariant {

        Undefined = 0x00,
        A = 0x01,
        B = 0x02,
        C = 0x03,
        D = 0x04,
        E = 0x05,
        F = 0x06

    }

}
