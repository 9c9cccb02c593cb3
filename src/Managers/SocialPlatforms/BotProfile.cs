/*
 * Profile variant for bot opponents that also stores an AI complexity, set through
 * SetAIComplexity.
 */
using UnityEngine.SocialPlatforms;

namespace BRINOLIO.Managers.SocialPlatforms
{
	public class BotProfile : Profile, IBotProfile
	{
		public AIComplexity aiComplexity { get; private set; }

		public void SetAIComplexity(AIComplexity aiComplexity)
		{
			this.aiComplexity = aiComplexity;
		}
	}
}
