/*
 * Wires a set of file-browsing components into an event network and re-exposes three of their
 * outputs as its own events. BuildInstances must run first, because every field starts null and
 * BuildFlows subscribes handlers on those fields. Initialize then passes one shared value to six
 * of the components. Root folder results and later folder listings travel the same path into both
 * the folder presenter and the file presenter. Find requests from either presenter and from the
 * deleter go back through one asynchronizer into the finder, which closes a loop.
 */
using ZENVAREX.BackEnd.Asynchronizers ;
using ZENVAREX.BackEnd.Converters ;
using ZENVAREX.BackEnd.Controllers ;
using ZENVAREX.BackEnd.Deleters ;
using ZENVAREX.BackEnd.Finders ;
using ZENVAREX.BackEnd.Presenters ;
using ZENVAREX.BackEnd.UIConfigurators ;
using ZENVAREX.Contracts.Controllers ;
using ZENVAREX.Contracts.DataTypes ;
using System ;
using System.Collections.Generic ;
using System.IO ;
using System.Windows ;
using System.Windows.Controls ;
using System.Windows.Controls.Primitives ;

namespace ZENVAREX.WPFFrontEnd
{
    /// <summary>
    /// Owns the explorer components and connects them; the parent flow listens to the three public
    /// events.
    /// </summary>
    public class ExplorerFlow
    {
        /// <summary>
        /// Every component field stays null until BuildInstances fills it.
        /// </summary>
        private FileListViewDragPresenter _FileListViewDragPresenter = null;
        private ConfigureUIControls _ConfigureUIControls = null;
        private RootFileSystemInfoFinder _RootFileSystemInfoFinder = null;
        private DirectoryInfoPresenter _DirectoryInfoPresenter = null;
        private FindFileSystemInfosAsynchronizer _FindFileSystemInfosAsynchronizer = null;
        private FileSystemInfoFinder _FileSystemInfoFinder = null;
        private FileSystemInfoDeleter _FileSystemInfoDeleter = null;
        private FileInfoPresenter _FileInfoPresenter = null;
        private DirectoryRefreshButtonPresenter _DirectoryRefreshButtonPresenter = null;
        private ListViewColumnOrderController _ListViewColumnOrderController = null;
        private GridColumnWidthController _GridColumnWidthController = null;

        public void BuildInstances(AppBuilder appBuilder)
        {
            _FileListViewDragPresenter = new FileListViewDragPresenter();
            // Unlike the other components, this one is taken from the shared instances on
            // appBuilder, so the option handlers added in BuildFlows attach to that shared object.
            _ConfigureUIControls = appBuilder.SingleInstances.ConfigureUIControlsInstance;
            _RootFileSystemInfoFinder = new RootFileSystemInfoFinder();
            _DirectoryInfoPresenter = new DirectoryInfoPresenter();
            _FindFileSystemInfosAsynchronizer = new FindFileSystemInfosAsynchronizer();
            _FileSystemInfoFinder = new FileSystemInfoFinder();
            _FileSystemInfoDeleter = new FileSystemInfoDeleter();
            _FileInfoPresenter = new FileInfoPresenter();
            _DirectoryRefreshButtonPresenter = new DirectoryRefreshButtonPresenter();
            _ListViewColumnOrderController = new ListViewColumnOrderController();
            _GridColumnWidthController = new GridColumnWidthController();
        }

        public void BuildFlows()
        {
            _ConfigureUIControls.ExplorerColumnOrderOption += _ListViewColumnOrderController.Options;
            _ConfigureUIControls.ExplorerWidthOption += _GridColumnWidthController.Options;

            // Root results and finder results both go into In_FileSystemInfos on each presenter,
            // so the first root listing and every later listing are handled the same way.
            _RootFileSystemInfoFinder.Out_FileSystemInfos += _DirectoryInfoPresenter.In_FileSystemInfos;
            // Find loop: a presenter request goes to the asynchronizer, the asynchronizer's output
            // goes to the finder, and the finder's results come back to both presenters.
            _DirectoryInfoPresenter.Out_FindFileSystemInfos += _FindFileSystemInfosAsynchronizer.In_Input;
            _FindFileSystemInfosAsynchronizer.Out_Output += _FileSystemInfoFinder.In_FindFileSystemInfos;
            _FileSystemInfoFinder.Out_FileSystemInfos += _DirectoryInfoPresenter.In_FileSystemInfos;
            // A delete request from either presenter reaches the deleter, whose own find request
            // re-enters the find loop.
            _DirectoryInfoPresenter.Out_DeleteFileSystemInfo += _FileSystemInfoDeleter.In_DeleteFileSystemInfo;
            _FileSystemInfoDeleter.Out_FindFileSystemInfos += _FindFileSystemInfosAsynchronizer.In_Input;
            _RootFileSystemInfoFinder.Out_FileSystemInfos += _FileInfoPresenter.In_FileSystemInfos;
            _FileInfoPresenter.Out_DeleteFileSystemInfo += _FileSystemInfoDeleter.In_DeleteFileSystemInfo;
            _FileInfoPresenter.Out_FindFileSystemInfos += _FindFileSystemInfosAsynchronizer.In_Input;
            _FileSystemInfoFinder.Out_FileSystemInfos += _FileInfoPresenter.In_FileSystemInfos;

            // Each lambda reads the outer event only when the inner event fires, so handlers
            // attached to the outer events after BuildFlows still receive it. A handler is
            // expected to be attached before the inner event is raised.
            _FileInfoPresenter.Out_FileInfoDoubleClicked += fileInfo => Out_FileInfoDoubleClicked(fileInfo);
            _FileInfoPresenter.Out_AppendFileInfosToWaitList += fileInfos => Out_AppendFileInfosToWaitList(fileInfos);
            _DirectoryInfoPresenter.Out_AddToCatalog += directoryInfo => Out_AddToCatalog(directoryInfo);
            _FileInfoPresenter.Out_AddToCatalog += directoryInfo => Out_AddToCatalog(directoryInfo);
            // The refresh button feeds the root finder, which restarts the root listing for both
            // presenters.
            _DirectoryRefreshButtonPresenter.Out_RefreshRootFolders += _RootFileSystemInfoFinder.In_Input;
        }

        /// <summary>
        /// Has no body, so the value passed in by SongLibraryFlow.Configure has no effect here.
        /// </summary>
        public void Configure(object value)
        {
        }

        /// <summary>
        /// Needs BuildInstances to have run first. The asynchronizer, the deleter and the two
        /// column controllers get no Initialize call.
        /// </summary>
        public void Initialize(object value)
        {
            _FileListViewDragPresenter.Initialize(value);
            _RootFileSystemInfoFinder.Initialize(value);
            _DirectoryInfoPresenter.Initialize(value);
            _FileSystemInfoFinder.Initialize(value);
            _FileInfoPresenter.Initialize(value);
            _DirectoryRefreshButtonPresenter.Initialize(value);
        }

        /// <summary>
        /// Raised only when the file presenter raises its own event of the same name.
        /// </summary>
        public event Action<IEnumerable<FileInfo>> Out_AppendFileInfosToWaitList;

        public event Action<FileInfo> Out_FileInfoDoubleClicked;

        /// <summary>
        /// Raised from both the folder presenter and the file presenter.
        /// </summary>
        public event Action<DirectoryInfo> Out_AddToCatalog;
    }
}
