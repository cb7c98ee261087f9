/*
 * Ties the wait list's parts together. A loader's item collection is broadcast to outside
 * listeners, the presenter, the cache and the saver. An append path converts songs into wait-list
 * entries and appends them to the cache, and a drag-and-drop sub-flow's moves and inserts are
 * applied to the same cache. Column order and width controllers take their options from the shared
 * UI configurator. BuildInstances precedes BuildFlows, and Initialize reaches the presenter,
 * loader, saver and drag-drop flow.
 */
using System.Collections.Generic;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Controllers;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Enumerators;
using ZENVAREX.BackEnd.UIConfigurators;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Parts;
using ZENVAREX.BackEnd.Savers;
using ZENVAREX.BackEnd.Controllers;

namespace ZENVAREX.WPFFrontEnd
{
	public class WaitListFlow
	{
		ListViewColumnOrderController _WaitListColumnOrderController =
			null;
		ConfigureUIControls _ConfigureUIControls =
			null;
		WaitListListPresenter _WaitListListPresenter =
			null;
		SongEnumerator _SongEnumerator =
			null;
		SongInfosToWaitListInfosConverter _SongInfosToWaitListInfosConverter =
			null;
		WaitListLoader _WaitListLoader = 
			null;
		WaitListCache _WaitListCache =
			null;
		WaitListSaver _WaitListSaver =
			null;
		GridColumnWidthController _GridColumnWidthController =
			null;
		/// <summary>
		/// Created in the constructor, so its events exist before BuildFlows subscribes to them.
		/// </summary>
		public WaitListDragDropFlow WaitListDragDropFlowInstance { get; private set; }

		public WaitListFlow()
		{
			WaitListDragDropFlowInstance = new WaitListDragDropFlow();
		}


		public void BuildInstances(AppBuilder appBuilder)
		{
			_WaitListColumnOrderController =
				new ListViewColumnOrderController();
			_ConfigureUIControls =
				appBuilder.SingleInstances.ConfigureUIControlsInstance;
			_WaitListListPresenter =
				new WaitListListPresenter();
			_SongEnumerator =
				new SongEnumerator();
			_SongInfosToWaitListInfosConverter =
				new SongInfosToWaitListInfosConverter();
			_WaitListLoader =
				new WaitListLoader();
			_WaitListCache =
				new WaitListCache();
			_WaitListSaver =
				new WaitListSaver();
			_GridColumnWidthController = 
				new GridColumnWidthController();
			WaitListDragDropFlowInstance.BuildInstances(appBuilder);
		}


		public void BuildFlows()
		{
			_ConfigureUIControls.WaitListColumnOrderOption +=
				_WaitListColumnOrderController.Options;
			// The lambda reads Out_PlaySongOnMonitor when the presenter fires, so listeners
			// attached after BuildFlows are still reached.
			_WaitListListPresenter.Out_PlaySongOnMonitor +=
				(songInfo) => Out_PlaySongOnMonitor(songInfo);
			_SongEnumerator.Enumerable +=
				_SongInfosToWaitListInfosConverter.In_Input;
			_SongInfosToWaitListInfosConverter.Out_Output +=
				_WaitListCache.In_AppendToWaitList;
			// Handlers of one event run in the order they were added. Outside listeners therefore
			// get the loaded collection first, then the presenter, then the cache, then the saver.
			_WaitListLoader.Out_WaitListItems +=
				(waitListItems) => Out_WaitListItems(waitListItems);
			_WaitListLoader.Out_WaitListItems +=
				_WaitListListPresenter.In_WaitListItems;
			_WaitListLoader.Out_WaitListItems +=
				_WaitListCache.In_WaitListItems;
			_WaitListLoader.Out_WaitListItems +=
				_WaitListSaver.In_WaitListItems;
			// Moves and inserts from drag-and-drop are both applied through the cache.
			WaitListDragDropFlowInstance.Out_MoveBeforeItem +=
				_WaitListCache.In_MoveBeforeItem;
			WaitListDragDropFlowInstance.Out_InsertBeforeItem +=
				_WaitListCache.In_InsertBeforeItem;
			_ConfigureUIControls.WaitListWidthOption +=
				_GridColumnWidthController.Options;
			WaitListDragDropFlowInstance.BuildFlows();
		}


		/// <summary>
		/// Only the drag-drop flow takes Configure; the parts here get their setup from Initialize
		/// or from the configurator's events.
		/// </summary>
		public void Configure(object value)
		{
			WaitListDragDropFlowInstance.Configure(value);
		}


		public void Initialize(object value)
		{
			_WaitListListPresenter.Initialize(value);
			_WaitListLoader.Initialize(value);
			_WaitListSaver.Initialize(value);
			WaitListDragDropFlowInstance.Initialize(value);
		}


		/// <summary>
		/// A single song is handed to SongEnumerator, whose Enumerable event feeds the converter
		/// and then the cache's append.
		/// </summary>
		public void In_AppendSongToWaitList(SongInfo item)
		{
			_SongEnumerator.SingleItem(item);
		}

		/// <summary>
		/// Skips the enumerator and feeds the collection straight to the converter, so it ends at
		/// the same cache append as a single song.
		/// </summary>
		public void In_AppendSongInfosToWaitList(IEnumerable<SongInfo> songInfos)
		{
			_SongInfosToWaitListInfosConverter.In_Input(songInfos);

		}


		/// <summary>
		/// Only the presenter is told about the loaded track.
		/// </summary>
		public void In_PlayerLoadedTrack(TrackInfo trackInfo)
		{
			_WaitListListPresenter.In_PlayerLoadedTrack(trackInfo);
		}


		public event System.Action<SongInfo> Out_PlaySongOnMonitor;
		public event System.Action<ObservableRangeCollection<
			WaitListInfo>> Out_WaitListItems;
	}
}
