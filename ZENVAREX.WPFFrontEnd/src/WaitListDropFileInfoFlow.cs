/*
 * Turns a batch of dropped files plus a target wait-list entry into wait-list entries.
 * DefaultInputPin hands both values to a splitter. One splitter output goes through a file-to-song
 * and then a song-to-wait-list conversion, and the other goes straight to a joiner. The joiner
 * pairs the two again and raises DefaultOutputPin. BuildInstances must run before BuildFlows.
 */
using System.Collections.Generic;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Joiners;
using ZENVAREX.BackEnd.Splitters;

namespace ZENVAREX.WPFFrontEnd
{
	public class WaitListDropFileInfoFlow
	{
		FileInfosWaitListInfoSplitter _FileInfosWaitListInfoSplitter =
			null;
		FileInfosToSongInfosConverter _FileInfosToSongInfosConverter =
			null;
		SongInfosToWaitListInfosConverter _SongInfosToWaitListInfosConverter =
			null;
		WaitListInfosWaitListInfoJoiner _WaitListInfosWaitListInfoJoiner =
			null;

		public void BuildInstances(AppBuilder appBuilder)
		{
			_FileInfosWaitListInfoSplitter =
				new FileInfosWaitListInfoSplitter();
			_FileInfosToSongInfosConverter =
				new FileInfosToSongInfosConverter();
			_SongInfosToWaitListInfosConverter =
				new SongInfosToWaitListInfosConverter();
			_WaitListInfosWaitListInfoJoiner =
				new WaitListInfosWaitListInfoJoiner();
		}


		public void BuildFlows()
		{
			_FileInfosWaitListInfoSplitter.Out_Output2 +=
				_WaitListInfosWaitListInfoJoiner.In_Input2;
			_FileInfosWaitListInfoSplitter.Out_Output1 +=
				_FileInfosToSongInfosConverter.In_Input;
			_FileInfosToSongInfosConverter.Out_Output +=
				_SongInfosToWaitListInfosConverter.In_Input;
			_SongInfosToWaitListInfosConverter.Out_Output +=
				_WaitListInfosWaitListInfoJoiner.In_Input1;
			// The lambda looks up DefaultOutputPin when the joiner fires, so the parent flow's
			// subscription, which is added after this object exists, is still reached.
			_WaitListInfosWaitListInfoJoiner.Out_Output +=
				(waitListInfos, beforeItem) => DefaultOutputPin(waitListInfos, beforeItem);
		}


		/// <summary>
		/// Empty: the parent calls it together with the other sub-flows, and it has no effect here.
		/// </summary>
		public void Configure(object value)
		{
		}


		public void Initialize(object value)
		{
		}


		/// <summary>
		/// Needs BuildInstances to have run first, and BuildFlows as well for the result to reach
		/// DefaultOutputPin.
		/// </summary>
		public void DefaultInputPin(
			IEnumerable<System.IO.FileInfo> input1,
			WaitListInfo input2)
		{
			_FileInfosWaitListInfoSplitter.In_Input(input1,input2);
		}
		public event System.Action<
			IEnumerable<WaitListInfo>,
			WaitListInfo> DefaultOutputPin;
	}
}
