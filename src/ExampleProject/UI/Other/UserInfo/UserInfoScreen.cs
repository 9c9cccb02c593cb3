using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Types;

namespace ExampleProject.UI.Other.UserInfo {

    /// <summary>
    /// Shows the id the main loader gave the sample user (text with tag 0).
    /// </summary>
    public class UserInfoScreen : UserInfoScreenBase {

        private TextComponent id;

        public UserInfoScreen() : base() { }

        public override void OnInit() {

            base.OnInit();

            this.GetLayoutComponent<TextComponent>(out this.id, (byte)0);

        }

        public override void OnShowBegin() {

            base.OnShowBegin();

            this.id.SetText(UnityEngine.UI.Windows.UserInfo.User.instance.id.ToString());

        }

    }

}
