/*
 * Bundles five strings: method, receiptData, unityId, storeId and transactionId.
 */
namespace BRINOLIO.ServerApi
{
    public class ReceiptTO : ModelTO
    {
        public string method;
        public string receiptData;
        public string unityId;
        public string storeId;
        public string transactionId;
    }
}
