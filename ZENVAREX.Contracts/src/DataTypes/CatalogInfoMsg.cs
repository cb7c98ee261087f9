using System;

namespace ZENVAREX.Contracts.DataTypes
{
    /// <summary>ZENVAREX CatalogInfoMsg. Represents the CatalogInfoMsg</summary>
    public class CatalogInfoMsg
    {
        #region - Attribute Accessor -

        /// <summary>gets the Message</summary>
        public string Message {get; set;}	

        /// <summary>gets the Current Song</summary>
        public int Current { get; set;}	

        /// <summary>gets the Total number of songs</summary>
        public int Total { get; set;}	

        #endregion 
    }
}
