/*
 * Chat login payload with a user id and a name; version is static, so every instance shares it.
 */
using System;
using BRINOLIO.ServerApi;
using BRINOLIO.ServerApi.Chat;

namespace BRINOLIO.ServerApi.Chat
{
	[Serializable]
	public class AuthTO
	{
	    public long id;

	    public string name;

	    public static short version = 1;
	}
}
