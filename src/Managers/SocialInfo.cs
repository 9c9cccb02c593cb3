using BRINOLIO.Database;
using UnityEngine;

namespace BRINOLIO.Managers
{
    /// <summary>
    /// A social network a profile can link an account of: its network id, its icon, and the page
    /// address of an account, with {0} where the account id goes.
    /// </summary>
    public class SocialInfo : DatabaseItem<SocialInfo>
    {
        public int networkId;
        public Sprite icon;
        public string accountUrl;

        public string GetURL(string account)
        {
            return string.Format(this.accountUrl, account);
        }
    }
}
