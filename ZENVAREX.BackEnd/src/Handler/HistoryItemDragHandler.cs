/*
 * Supplies drag labels for the history item list through ListBoxDragPresenterBase. Initialize
 * binds the base class to that list box. GetDragTexts maps each selected HistoryItem to one label
 * line, its Title.
 */
using ZENVAREX.BackEnd.AbstractBaseClasses;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using System.Collections.Generic;

namespace ZENVAREX.BackEnd.Handler
{
    public class HistoryItemDragHandler : ListBoxDragPresenterBase<HistoryItem>, IInitialize
    {
        protected override List<string> GetDragTexts(List<HistoryItem> selectedItems)
        {
            List<string> dragTexts = new List<string>();

            foreach (HistoryItem selectedItem in selectedItems)
            {
                // One text per selected item, in the order of the list passed in.
                dragTexts.Add(selectedItem.Title);
            }

            return dragTexts;
        }

        public void Initialize(object args)
        {
            UIControls uiControls = (UIControls)args;

            InitializeComponent(uiControls.HistoryAreaControls.HistoryItemsListBox);
        }
    }
}
