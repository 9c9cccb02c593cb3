/*
 * Holds game history entries as base64 strings in list and exposes them as decoded byte arrays
 * through listEx, caching the decoded result between calls.
 */
namespace BRINOLIO.ServerApi
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class GameHistoryTO : ModelTO
    {
        private List<byte[]> _listEx;
        private string[] _list;
        public string[] list;

        public List<byte[]> listEx
        {
            get
            {
                // Compares array references, so only assigning a new array to list forces a fresh
                // decode. A null list yields null.
                if (this.list == this._list)
                {
                    return this._listEx;
                }
                this._list = this.list;
                if (this.list == null)
                {
                    this._listEx = null;
                    return this._listEx;
                }
                this._listEx = new List<byte[]>(this.list.Count<string>());
                for (int i = 0; i < this.list.Count<string>(); i++)
                {
                    // FromBase64String throws a FormatException for any entry that is not valid
                    // base64.
                    this._listEx.Add(Convert.FromBase64String(this.list[i]));
                }
                return this._listEx;
            }
        }
    }
}
