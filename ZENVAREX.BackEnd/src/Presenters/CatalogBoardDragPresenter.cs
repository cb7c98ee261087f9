/*
 * Plugs catalog items into the shared list-box drag behaviour. Initialize attaches it to the
 * catalog items list box. The drag texts are the titles of the selected items, one per item, in
 * the order of the list passed in.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.Util;
using ZENVAREX.Contracts.Enumerations;
using ZENVAREX.BackEnd.AbstractBaseClasses;

namespace ZENVAREX.BackEnd.Presenters
{
    public class CatalogBoardDragPresenter : ListBoxDragPresenterBase<CatalogItem>, IInitialize
    {
        protected override List<string> GetDragTexts(List<CatalogItem> selectedItems)
        {
            List<string> ret = new List<string>();
            foreach (CatalogItem catalogItem in selectedItems)
            {
                ret.Add(catalogItem.Title);
            }
            return ret;
        }

        public void Initialize(object args)
        {
            UIControls uiControls = (UIControls)args;
            InitializeComponent(uiControls.CatalogAreaControls.CatalogItemsListBox);
        }
    }
}
