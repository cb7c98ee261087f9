/*
 * Adds drag support to the wait list view; the base class does the dragging, and this class
 * supplies the text for each dragged entry.
 */
using System.Collections.Generic;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.AbstractBaseClasses;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Presenters
{
    public class WaitListDragPresenter : ListViewDragPresenterBase<WaitListInfo>, IInitialize
    {
        /// <summary>
        /// Returns one Summary string for each selected entry, in the order of the selection list.
        /// </summary>
        protected override List<string> GetDragTexts(List<WaitListInfo> selectedItems)
        {
            List<string> tTexts = new List<string>();
            foreach (WaitListInfo itm in selectedItems)
			{
                tTexts.Add(itm.Summary);
			}
            return tTexts;
        }

        # region IInitialize Members

        public void Initialize(object args)
        {
            // Hands the wait list view to the base class, which attaches the drag handling to it.
            Options(((UIControls)args).WaitlistAreaControls.WaitlistItemsListView);
        }
        #endregion
    }
}
