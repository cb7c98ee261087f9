/*
 * Copies a single catalog item's file. The item passes through an asynchronizer, is converted to a
 * file info, and that one file info is wrapped in an enumerable and handed to the copier, which
 * takes a collection. Call BuildInstances, then BuildFlows, before In_CatalogItem, since the part
 * fields start as null.
 */
#pragma warning disable 169
#pragma warning disable 649

using System.Linq;
using ZENVAREX.Contracts.Patterns;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.BackEnd;
using ZENVAREX.BackEnd.Parts;
using ZENVAREX.BackEnd.Controllers;
using ZENVAREX.BackEnd.Finders;
using ZENVAREX.BackEnd.Enumerators;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Savers;
using ZENVAREX.BackEnd.Loaders;
using ZENVAREX.BackEnd.Handler;
using ZENVAREX.BackEnd.Asynchronizers;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.WPFFrontEnd
{
    public class CopyToBurnTempFlow
    {
        #region Private Variables
        private CatalogItemAsynchronizer _CatalogItemAsynchronizer = null;
        private CatalogItemToFileInfoConverter _CatalogItemToFileInfoConverter = null;
        private FileInfoToEnumerable _FileInfoToEnumerable = null;
        private FileInfosCopier _FileInfosCopier = null;
        #endregion
        #region Needed Functions
        public void BuildInstances(AppBuilder appBuilder)
        {
            _CatalogItemAsynchronizer = new ZENVAREX.BackEnd.Asynchronizers.CatalogItemAsynchronizer();
            _CatalogItemToFileInfoConverter = new ZENVAREX.BackEnd.Converters.CatalogItemToFileInfoConverter();
            _FileInfoToEnumerable = new ZENVAREX.BackEnd.Enumerators.FileInfoToEnumerable();
            _FileInfosCopier = new ZENVAREX.BackEnd.Parts.FileInfosCopier();
        }
        /// <summary>
        /// Like the other flows it links parts with +=, so running it twice would deliver every
        /// item twice and copy it twice.
        /// </summary>
        public void BuildFlows()
        {
            // copy to burntemp
            _CatalogItemAsynchronizer.Out_Output += _CatalogItemToFileInfoConverter.In_Input;
            // SingleItem turns the one converted file info into the sequence that the copier's
            // In_Input expects.
            _CatalogItemToFileInfoConverter.Out_Output += _FileInfoToEnumerable.SingleItem;
            _FileInfoToEnumerable.Enumerable += _FileInfosCopier.In_Input;
        }
        /// <summary>
        /// Neither Configure nor Initialize passes anything on, and the value is ignored.
        /// </summary>
        public void Configure(object value)
        {
        }
        public void Initialize(object value)
        {
        }
        public void In_CatalogItem(ZENVAREX.Contracts.DataTypes.CatalogItem input)
        {
            _CatalogItemAsynchronizer.In_Input(input);
        }
        #endregion
    }
}
