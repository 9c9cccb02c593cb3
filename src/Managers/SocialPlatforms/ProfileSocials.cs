/*
 * Keeps the list of social network accounts linked to the profile, as pairs of network id and
 * account. The list is ready only when the server data held an item list, even an empty one; null
 * data gives an empty list that is not ready. Add and Remove change only this local list.
 */
namespace BRINOLIO.Managers.SocialPlatforms
{
    using BRINOLIO.ServerApi;
    using System.Collections.Generic;
    using System.Linq;

    public class ProfileSocials
    {
        private List<ProfileSocialsItem> items;
        private bool isReady;

        public ProfileSocials(ProfileSocialsTO data)
        {
            this.isReady = false;
            // Null data and data without items both leave isReady false.
            if (data == null)
            {
                this.items = new List<ProfileSocialsItem>();
            }
            else
            {
                this.items = new List<ProfileSocialsItem>();
                if (data.items != null)
                {
                    this.isReady = true;
                    for (int i = 0; i < data.items.Count; i++)
                    {
                        this.items.Add(new ProfileSocialsItem(data.items[i]));
                    }
                }
            }
        }

        public ProfileSocialsItem GetItem(int index) =>
            this.items[index];

        public int Count() =>
            this.items.Count;

        public bool IsReady() =>
            this.isReady;

        /// <summary>
        /// Returns the account of the first entry for the network, or null when there is none.
        /// </summary>
        public string GetAccountByNetworkId(int networkId) =>
            this.items.Where<ProfileSocialsItem>(delegate (ProfileSocialsItem x) {
                return x.networkId == networkId;
            }).Select<ProfileSocialsItem, string>(delegate (ProfileSocialsItem x) {
                return x.account;
            }).FirstOrDefault<string>();

        /// <summary>
        /// There is no check for an existing entry, so adding the same network twice leaves two
        /// entries.
        /// </summary>
        public void Add(int networkId, string accountId)
        {
            ProfileSocialsItemTO item = new ProfileSocialsItemTO {
                networkId = networkId,
                account = accountId
            };
            this.items.Add(new ProfileSocialsItem(item));
        }

        public void Remove(int networkId)
        {
            // Removes every entry with this network id, including duplicates.
            this.items.RemoveAll(delegate (ProfileSocialsItem x) {
                return x.networkId == networkId;
            });
        }

        public bool Contains(int networkId)
        {
            for (int i = 0; i < this.items.Count; i++)
            {
                if (this.items[i].networkId == networkId)
                {
                    return true;
                }
            }
            return false;
        }

        public class ProfileSocialsItem
        {
            public int networkId;
            public string account;

            public ProfileSocialsItem(ProfileSocialsItemTO data)
            {
                this.networkId = data.networkId;
                this.account = data.account;
            }
        }
    }
}
