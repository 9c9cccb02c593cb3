/*
 * Holds a list of FriendItem entries. Each entry extends UserInfoSocialBaseTO with two byte
 * fields, listType and connectionType, and is marked Serializable.
 */
namespace BRINOLIO.ServerApi
{
    using System;
    using System.Collections.Generic;

    public class FriendListTO : ModelTO
    {
        public List<FriendItem> list;

        [Serializable]
        public class FriendItem : UserInfoSocialBaseTO
        {
            public byte listType;
            public byte connectionType;
        }
    }
}
