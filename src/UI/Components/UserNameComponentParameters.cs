/*
 * Empty subclass of TextComponentParameters that adds no members.
 */
namespace BRINOLIO.UI.Components
{
    using BRINOLIO.Managers.SocialPlatforms;
    using UnityEngine.UI.Windows.Components;

    public class UserNameComponentParameters : TextComponentParameters
    {
    }
}
