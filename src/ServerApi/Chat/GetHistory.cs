using System;

namespace BRINOLIO.ServerApi.Chat
{
    /// <summary>
    /// History request for 30 messages, shared as one instance.
    /// </summary>
    [Serializable]
	public class GetHistory : ChatTO
	{
        /// <summary>
        /// Singleton
        /// <para> Avoid allocates instances of this class</para>
        /// </summary>
	    public static ChatTO instance = new GetHistory(30);

	    public int historyCount;

	    private GetHistory(int historyCount) : base(Type.GetHistory) 
	    {
	        this.historyCount = historyCount;
	    }
	}
}
