/*
 * System notification with subjectRK and bodyRK strings, typed OnNotifyBase.
 */
using System;

namespace BRINOLIO.ServerApi.Chat
{
    [Serializable]
	public class NotifySystemTO : NotifyTO
	{
	    public string subjectRK;

	    public string bodyRK;

	    public NotifySystemTO() : base(Type.OnNotifyBase) { }
	}
}
