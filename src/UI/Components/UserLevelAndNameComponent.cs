/*
 * Forwards name and experience values to a linked name child and a linked level child.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Components
{

    public class UserLevelAndNameComponent : WindowComponent, IUserName, IUserLevel
    {
        public LinkerComponent usernameLink;
        public LinkerComponent levelLink;
        private UserNameComponent username;
        private UserLevelComponent level;

        /// <summary>
        /// Both linked children are resolved here, so the setters work only after OnInit.
        /// </summary>
        public override void OnInit()
        {
            base.OnInit();

            this.usernameLink.Get(out this.username);
            this.levelLink.Get(out this.level);
        }

        public void SetName(string name)
        {
            this.username.SetName(name);
        }

        public string GetName()
        {
            return this.username.GetName();
        }

        public void SetExperience(int value)
        {
            this.level.SetExperience(value);
        }
    }
}
