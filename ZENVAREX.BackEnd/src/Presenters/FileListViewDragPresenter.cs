/*
 * Supplies the file list's drag behaviour: Initialize hands the explorer list view to the base
 * class through Options, and GetDragTexts turns the dragged files into their names.
 */
using System.Collections.Generic;
using System.IO;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.AbstractBaseClasses;
using ZENVAREX.Contracts.Controls;

namespace ZENVAREX.BackEnd.Presenters
{
    public class FileListViewDragPresenter : ListViewDragPresenterBase<FileInfo>, IInitialize
    {
        public FileListViewDragPresenter()
        { }

        /// <summary>
        /// One name per selected file, extension included, in the order of the selection list.
        /// </summary>
        protected override List<string> GetDragTexts(List<FileInfo> selectedItems)
        {
            List<string> result = new List<string>();
            foreach (FileInfo item in selectedItems)
            {
                result.Add(item.Name);
            }

            return result;
        }

        public void Initialize(object args)
        {
            Options(((UIControls)args).ExplorerAreaControls.FileSystemItemsListView);
        }
    }
}
