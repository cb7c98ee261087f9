/*
 * Reports the date picked in the date list. After a left-button release with exactly one entry
 * selected, that entry's DateTime is raised through Out_HistoryDateInfo. Initialize must run first
 * to store the controls and hook the list box.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using System;
using System.Windows.Input;

namespace ZENVAREX.BackEnd.Handler
{
    public class HistoryDateInfoEventHandler : IInitialize
    {
        public event Action<DateTime> Out_HistoryDateInfo;

        private UIControls _UIControls;

        public void Initialize(object args)
        {
            _UIControls = (UIControls)args;

            _UIControls.HistoryAreaControls.DateInfosListBox.MouseLeftButtonUp += listBoxHistoryDateInfos_MouseLeftButtonUp;
        }

        public void listBoxHistoryDateInfos_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With no selection or several selected dates, the release raises nothing.
            if (_UIControls.HistoryAreaControls.DateInfosListBox.SelectedItems.Count == 1)
            {
                DateTime historyDateInfo = (DateTime)_UIControls.HistoryAreaControls.DateInfosListBox.SelectedItem;
                
                Out_HistoryDateInfo(historyDateInfo);
            }
        }
    }
}
