/*
 * Keeps binary data in two synchronized forms: binData as base64 text and binDataEx as the decoded
 * bytes. Private fields cache the last pair seen.
 */
namespace BRINOLIO.ServerApi
{
    using System;

    public class LegacyBinDataTO : ModelTO
    {
        private byte[] _binDataEx;
        private string _binData;
        public string binData;

        public byte[] binDataEx
        {
            get
            {
                // Uses string equality, so the cached bytes are returned until the text of binData
                // changes. A null binData yields null.
                if (this.binData == this._binData)
                {
                    return this._binDataEx;
                }
                this._binData = this.binData;
                if (this.binData == null)
                {
                    this._binDataEx = null;
                    return this._binDataEx;
                }
                this._binDataEx = Convert.FromBase64String(this.binData);
                return this._binDataEx;
            }
            set
            {
                // Assigning the same array instance does nothing. Otherwise both string fields are
                // set to the new base64 text, or to null for a null array, so the getter then
                // returns this array without decoding.
                if (value == this._binDataEx)
                {
                    return;
                }
                this._binDataEx = value;
                if (value == null)
                {
                    this._binData = this.binData = null;
                }
                else
                {
                    this._binData = this.binData = Convert.ToBase64String(this._binDataEx);
                }
            }
        }
    }
}
