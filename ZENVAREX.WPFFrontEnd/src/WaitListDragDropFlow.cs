/*
 * Routes items dropped onto the wait list view to one of two outcomes: reordering entries already
 * in the list, or inserting new entries converted from dropped files, catalog, playlist or history
 * items. The view's drop options reach a drop handler, whose output passes through an
 * asynchronizer into a decider with one output per case. Each insert case runs through its own
 * sub-flow and ends in Out_InsertBeforeItem, while moves leave through Out_MoveBeforeItem.
 * BuildInstances must run before BuildFlows, because BuildFlows dereferences the fields that
 * BuildInstances fills.
 */
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.BackEnd.Asynchronizers;
using ZENVAREX.BackEnd.Deciders;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.BackEnd.UIConfigurators;
using System.Collections.Generic;
using Wpf.HelperLibrary.Handlers;

namespace ZENVAREX.WPFFrontEnd
{
	public class WaitListDragDropFlow
	{
		WaitListDragPresenter _WaitListDragPresenter =
			null;
		ConfigureUIControls _ConfigureUIControls =
			null;
		ListViewDropHandler _ListViewDropHandler =
			null;
		ObjectObjectAsynchronizer _ObjectObjectAsynchronizer =
			null;
		WaitListDropDecider _WaitListDropDecider =
			null;
		/// <summary>
		/// The sub-flows are created in the constructor, so they exist before any build step runs;
		/// this class forwards each build, configure and initialize call to them.
		/// </summary>
		public WaitListDropFileInfoFlow WaitListDropFileInfoFlowInstance { get; private set; }
		public WaitListDropCatalogItemFlow WaitListDropCatalogItemFlowInstance { get; private set; }
		public WaitListDropPlaylistItemFlow WaitListDropPlaylistItemFlowInstance { get; private set; }
		public WaitListDropHistoryItemFlow WaitListDropHistoryItemFlowInstance { get; private set; }

		public WaitListDragDropFlow()
		{
			WaitListDropFileInfoFlowInstance = 
				new WaitListDropFileInfoFlow();
			WaitListDropCatalogItemFlowInstance =
				new WaitListDropCatalogItemFlow();
			WaitListDropPlaylistItemFlowInstance =
				new WaitListDropPlaylistItemFlow();
			WaitListDropHistoryItemFlowInstance =
				new WaitListDropHistoryItemFlow();
		}


		/// <summary>
		/// Only _ConfigureUIControls is shared through appBuilder; the other parts are new
		/// instances for this flow. The sub-flows build their own parts here as well, so their
		/// fields are set before BuildFlows wires them.
		/// </summary>
		public void BuildInstances(AppBuilder appBuilder)
		{
			_WaitListDragPresenter =
				new WaitListDragPresenter();
			_ConfigureUIControls =
				appBuilder.SingleInstances.ConfigureUIControlsInstance;
			_ListViewDropHandler =
				new ListViewDropHandler();
			_ObjectObjectAsynchronizer =
				new ObjectObjectAsynchronizer();
			_WaitListDropDecider =
				new WaitListDropDecider();
			WaitListDropFileInfoFlowInstance.BuildInstances(appBuilder);
			WaitListDropCatalogItemFlowInstance.BuildInstances(appBuilder);
			WaitListDropPlaylistItemFlowInstance.BuildInstances(appBuilder);
			WaitListDropHistoryItemFlowInstance.BuildInstances(appBuilder);
		}


		public void BuildFlows()
		{
			// The drop handler receives its options through the shared configurator's
			// WaitListListView event.
			_ConfigureUIControls.WaitListListView +=
				_ListViewDropHandler.Options;
			_ListViewDropHandler.DefaultOutputPin +=
				_ObjectObjectAsynchronizer.In_Input;
			_ObjectObjectAsynchronizer.Out_Output +=
				_WaitListDropDecider.In_Input;
			// The lambda reads Out_MoveBeforeItem each time a move is raised, not when this line
			// runs. Handlers attached later by the owning flow are therefore still reached,
			// whereas adding the event's current value here would add its still-empty invocation
			// list.
			_WaitListDropDecider.Out_MoveBeforeItem +=
				(waitListInfos, beforeItem) => Out_MoveBeforeItem(waitListInfos, beforeItem);
			_WaitListDropDecider.Out_InsertFileInfos +=
				WaitListDropFileInfoFlowInstance.DefaultInputPin;
			// All four sub-flows raise the same Out_InsertBeforeItem, so its subscribers cannot
			// tell which source the inserted entries came from.
			WaitListDropFileInfoFlowInstance.DefaultOutputPin +=
				(waitListInfos, beforeItem) => Out_InsertBeforeItem(waitListInfos, beforeItem);
			_WaitListDropDecider.Out_InsertCatalogItems +=
				WaitListDropCatalogItemFlowInstance.DefaultInputPin;
			WaitListDropCatalogItemFlowInstance.DefaultOutputPin +=
				(waitListInfos, beforeItem) => Out_InsertBeforeItem(waitListInfos, beforeItem);
			_WaitListDropDecider.Out_InsertPlaylistItems +=
				WaitListDropPlaylistItemFlowInstance.DefaultInputPin;
			WaitListDropPlaylistItemFlowInstance.DefaultOutputPin +=
				(waitListInfos, beforeItem) => Out_InsertBeforeItem(waitListInfos, beforeItem);
			_WaitListDropDecider.Out_InsertHistoryItems +=
				WaitListDropHistoryItemFlowInstance.DefaultInputPin;
			WaitListDropHistoryItemFlowInstance.DefaultOutputPin +=
				(waitListInfos, beforeItem) => Out_InsertBeforeItem(waitListInfos, beforeItem);
			// Each sub-flow connects its internal chain, from DefaultInputPin to DefaultOutputPin,
			// here.
			WaitListDropFileInfoFlowInstance.BuildFlows();
			WaitListDropCatalogItemFlowInstance.BuildFlows();
			WaitListDropPlaylistItemFlowInstance.BuildFlows();
			WaitListDropHistoryItemFlowInstance.BuildFlows();
		}


		/// <summary>
		/// Only the sub-flows receive Configure; the presenter in this class is set up only through
		/// Initialize.
		/// </summary>
		public void Configure(object value)
		{
			WaitListDropFileInfoFlowInstance.Configure(value);
			WaitListDropCatalogItemFlowInstance.Configure(value);
			WaitListDropPlaylistItemFlowInstance.Configure(value);
			WaitListDropHistoryItemFlowInstance.Configure(value);
		}


		public void Initialize(object value)
		{
			_WaitListDragPresenter.Initialize(value);
			WaitListDropFileInfoFlowInstance.Initialize(value);
			WaitListDropCatalogItemFlowInstance.Initialize(value);
			WaitListDropPlaylistItemFlowInstance.Initialize(value);
			WaitListDropHistoryItemFlowInstance.Initialize(value);
		}


		/// <summary>
		/// Moves carry a List and inserts carry an IEnumerable, and both pass the beforeItem entry
		/// as the second argument.
		/// </summary>
		public event System.Action<
			List<WaitListInfo>,WaitListInfo> Out_MoveBeforeItem;
		public event System.Action<
			IEnumerable<WaitListInfo>,WaitListInfo> Out_InsertBeforeItem;
	}
}
