/*
 * Text component that exposes its text through the IUserName SetName and GetName pair.
 */
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Components
{
    public class UserNameComponent : TextComponent, IUserName
    {
        public void SetName(string name)
        {
            this.SetText(name);
        }

        public string GetName()
        {
            return this.GetText();
        }
    }
}
