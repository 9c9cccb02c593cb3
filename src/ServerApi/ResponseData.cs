/*
 * Wraps a typed payload with an integer i and an optional Error. WithError returns true exactly
 * when error is non-null, whatever data holds.
 */
namespace BRINOLIO.ServerApi
{
    public class ResponseData<T> : ModelTO, IResponse where T: IModelTO
    {
        public int i;
        public T data;

        public ResponseData()
        {
        }

        public ResponseData(T data)
        {
            this.data = data;
        }

        public T GetData()
        {
            return this.data;
        }

        public bool WithError()
        {
            return (this.error != null);
        }

        public Error error { get; set; }
    }
}
