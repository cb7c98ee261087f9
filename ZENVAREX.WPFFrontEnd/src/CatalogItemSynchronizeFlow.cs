/*
 * Runs a catalog synchronization for a root folder as a chain of back-end parts joined by events,
 * so each part hands its result to the next part's input. A root folder sent to In_RootFolder
 * passes an accessibility check, which starts the cache's synchronize phase and the removal of
 * catalog items that no longer exist. After that step two branches start: one reloads catalog
 * items and raises Out_CatalogItems, and the other crawls the file system, then inserts, tags and
 * date-stamps items before it ends the cache phase and the refresher. Callers must run
 * BuildInstances, then BuildFlows, then Initialize before sending any input, because every part
 * field is null until BuildInstances assigns it.
 */
#pragma warning disable 169
#pragma warning disable 649

using System;
using System.Collections.Generic;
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
using ZENVAREX.BackEnd.Deleters;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.WPFFrontEnd
{
    public class CatalogItemSynchronizeFlow
    {
        #region Private Variables
        /// <summary>
        /// Entry point of the chain: In_RootFolder hands its input only to this part, and this
        /// part's output goes on to the accessibility check.
        /// </summary>
        private RootFolderAsynchronizer _RootFolderAsynchronizer = null;
        private RootFolderAccessable _RootFolderAccessable = null;
        private CatalogItemDeleteNotExisting _CatalogItemDeleteNotExisting = null;
        private CatalogItemsRefresher _CatalogItemsRefresher = null;
        private CatalogItemBasicContentLoader _CatalogItemBasicContentLoader = null;
        private CatalogItemAdvancedContentLoader _CatalogItemAdvancedContentLoader = null;
        private FileSystemCrawler _FileSystemCrawler = null;
        private ZENVAREX.BackEnd.Finders.FileSystemInfoFinder _FileSystemInfoFinder = null;
        private CatalogItemGenerateInsertUpdateList _CatalogItemGenerateInsertUpdateList = null;
        private ZENVAREX.BackEnd.Inserters.CatalogItemInsertFileInfos _CatalogItemInsertFileInfos = null;
        private FileInfosToCatalogItemsConverter _FileInfosToCatalogItemsConverter = null;
        private ZENVAREX.BackEnd.Updaters.CatalogItemUpdateTags _CatalogItemUpdateTags = null;
        private ZENVAREX.BackEnd.Updaters.CatalogItemUpdateModDat _CatalogItemUpdateModDat = null;
        private ZENVAREX.BackEnd.Caches.CatalogItemCache _CatalogItemCache = null;
        private ZENVAREX.BackEnd.Presenters.CatalogInfoPresenter _CatalogInfoPresenter = null;
        #endregion
        #region Needed Functions
        /// <summary>
        /// Creates a fresh instance of every part, and the appBuilder argument is not used here.
        /// Calling it again replaces all parts, and event links made by an earlier BuildFlows stay
        /// on the old instances.
        /// </summary>
        public void BuildInstances(AppBuilder appBuilder)
        {
            _RootFolderAsynchronizer = new ZENVAREX.BackEnd.Asynchronizers.RootFolderAsynchronizer();
            _RootFolderAccessable = new RootFolderAccessable();
            _CatalogItemDeleteNotExisting = new ZENVAREX.BackEnd.Deleters.CatalogItemDeleteNotExisting();
            _CatalogItemsRefresher = new ZENVAREX.BackEnd.Parts.CatalogItemsRefresher();
            _CatalogItemBasicContentLoader = new ZENVAREX.BackEnd.Loaders.CatalogItemBasicContentLoader();
            _CatalogItemAdvancedContentLoader = new ZENVAREX.BackEnd.Loaders.CatalogItemAdvancedContentLoader();
            _FileSystemCrawler = new ZENVAREX.BackEnd.Parts.FileSystemCrawler();
            _FileSystemInfoFinder = new ZENVAREX.BackEnd.Finders.FileSystemInfoFinder();
            _CatalogItemGenerateInsertUpdateList = new CatalogItemGenerateInsertUpdateList();
            _CatalogItemInsertFileInfos = new ZENVAREX.BackEnd.Inserters.CatalogItemInsertFileInfos();
            _FileInfosToCatalogItemsConverter = new ZENVAREX.BackEnd.Converters.FileInfosToCatalogItemsConverter();
            _CatalogItemUpdateTags = new ZENVAREX.BackEnd.Updaters.CatalogItemUpdateTags();
            _CatalogItemUpdateModDat = new ZENVAREX.BackEnd.Updaters.CatalogItemUpdateModDat();
            _CatalogItemCache = new ZENVAREX.BackEnd.Caches.CatalogItemCache();
            _CatalogInfoPresenter = new CatalogInfoPresenter();
        }
        /// <summary>
        /// Links outputs to inputs with +=, so calling it twice subscribes every handler twice and
        /// each step would then receive its input twice.
        /// </summary>
        public void BuildFlows()
        {
            _RootFolderAsynchronizer.Out_Output += _RootFolderAccessable.In_Input;
            // The cache is told that a synchronization has started on the same output that starts
            // the delete step, and the In_SynchronizeFinished link at the end of the chain closes
            // that phase.
            _RootFolderAccessable.Out_Output += _CatalogItemCache.In_SynchronizeStarted;
            _RootFolderAccessable.Out_Output += _CatalogItemDeleteNotExisting.In_Input;
            // The refresher's In_Start here and its In_End at the end of the chain bracket the
            // crawl branch, and both branches are triggered by this one output.
            _CatalogItemDeleteNotExisting.Out_Output += _CatalogItemsRefresher.In_Start;
            _CatalogItemDeleteNotExisting.Out_Output += _FileSystemCrawler.In_Input;
            // refresh catalog
            _CatalogItemsRefresher.Out_Output += _CatalogItemBasicContentLoader.In_RootFolder;
            _CatalogItemBasicContentLoader.Out_RootFolderCatalogItems += _CatalogItemAdvancedContentLoader.In_RootFolderCatalogItems;
            // The lambda reads Out_CatalogItems when it fires, not when it is built, so handlers
            // added to that event after BuildFlows still receive the reloaded items.
            _CatalogItemAdvancedContentLoader.Out_RootFolderCatalogItems += ((rootFolder, dictionary) =>
            {
                Out_CatalogItems(rootFolder, dictionary);
            });
            // crawl file system
            _FileSystemCrawler.Out_DirectoryInfo += _FileSystemInfoFinder.In_FindFileSystemInfos;
            // The finder's result goes back into the crawler and forms a loop: the crawler asks
            // for a directory's entries and gets them back on In_FileSystemInfos, which lets it
            // continue before it emits its own Out_Output.
            _FileSystemInfoFinder.Out_FileSystemInfos += _FileSystemCrawler.In_FileSystemInfos;
            _FileSystemCrawler.Out_Output += _CatalogItemGenerateInsertUpdateList.In_Input;
            // present progress updates
            _CatalogItemDeleteNotExisting.Out_CatalogInfoMsg += _CatalogInfoPresenter.In_CatalogInfoMsg;
            _FileSystemCrawler.Out_CatalogInfoMsg += _CatalogInfoPresenter.In_CatalogInfoMsg;
            _CatalogItemGenerateInsertUpdateList.Out_CatalogInfoMsg += _CatalogInfoPresenter.In_CatalogInfoMsg;
            // insert FileInfos
            _CatalogItemGenerateInsertUpdateList.Out_Output += _CatalogItemInsertFileInfos.In_Input;
            _CatalogItemInsertFileInfos.Out_CatalogInfoMsg += _CatalogInfoPresenter.In_CatalogInfoMsg;
            // convert FileInfos to CatalogItems for file tags
            _CatalogItemInsertFileInfos.Out_Output += _FileInfosToCatalogItemsConverter.In_Input;
            _FileInfosToCatalogItemsConverter.Out_Output += _CatalogItemUpdateTags.In_Input;
            _CatalogItemUpdateTags.Out_CatalogInfoMsg += _CatalogInfoPresenter.In_CatalogInfoMsg;
            // update file moddates and cache
            _CatalogItemUpdateTags.Out_Output += _CatalogItemUpdateModDat.In_Input;
            _CatalogItemUpdateModDat.Out_CatalogInfoMsg += _CatalogInfoPresenter.In_CatalogInfoMsg;
            // Both the cache's finish signal and the refresher's end hang on the last step's
            // output, so neither happens until the date update has produced its output.
            _CatalogItemUpdateModDat.Out_Output += _CatalogItemCache.In_SynchronizeFinished;
            _CatalogItemUpdateModDat.Out_Output += _CatalogItemsRefresher.In_End;
        }
        /// <summary>
        /// Does nothing, and the value is ignored.
        /// </summary>
        public void Configure(object value)
        {
        }
        /// <summary>
        /// Only the finder, the cache and the presenter receive the value, so the other parts get
        /// no initialization from this flow.
        /// </summary>
        public void Initialize(object value)
        {
            _FileSystemInfoFinder.Initialize(value);
            _CatalogItemCache.Initialize(value);
            _CatalogInfoPresenter.Initialize(value);
        }
        public void In_RootFolder(ZENVAREX.Contracts.DataTypes.RootFolder input)
        {
            _RootFolderAsynchronizer.In_Input(input);
        }
        #endregion
        #region Public Events
        /// <summary>
        /// Raised with the root folder and its catalog items keyed by int after the advanced
        /// content loader has produced them.
        /// </summary>
        public event Action<ZENVAREX.Contracts.DataTypes.RootFolder, Dictionary<int, ZENVAREX.Contracts.DataTypes.CatalogItem>> Out_CatalogItems;
        #endregion
    }
}
