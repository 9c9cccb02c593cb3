/*
 * Wraps a payload of any IModelTO type together with an integer i that stays -1 until set.
 */
namespace BRINOLIO.ServerApi
{
    public class RequestData<T> : ModelTO where T: IModelTO
    {
        public int i = -1;
        public T data;

        public RequestData()
        {
        }

        public RequestData(T data)
        {
            this.data = data;
        }

        public T GetData()
        {
            return this.data;
        }
    }
}
