/*
 * A server response carrying a settable Error and a WithError check.
 */
namespace BRINOLIO.ServerApi {
    public interface IResponse {

        Error error { get; set; }

        bool WithError();

    } // IResponse

}
