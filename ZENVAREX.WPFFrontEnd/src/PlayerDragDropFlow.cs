/*
 * Turns anything dropped on the player into a SongInfo raised from Out_SongInfo. The drop
 * presenter either emits a SongInfo at once or emits a file, catalog or history item, which first
 * goes through the matching converter. All four paths end at the same event.
 */
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using System;

namespace ZENVAREX.WPFFrontEnd
{
	public class PlayerDragDropFlow
	{
		public void BuildInstances(AppBuilder appBuilder)
		{
			_PlayerDropPresenter = new PlayerDropPresenter();
			_FileInfoToSongInfoConverter = new FileInfoToSongInfoConverter();
			_CatalogItemToSongInfoConverter = new CatalogItemToSongInfoConverter();
			_HistoryItemToSongInfoConverter = new HistoryItemToSongInfoConverter();
		}

		public void BuildFlows()
		{
			// The delegates look up Out_SongInfo each time they run, so the owning
			// PlayerTrackManagerFlow can subscribe either before or after this method is called.
			_PlayerDropPresenter.Out_SongInfo += delegate (SongInfo songInfo) { Out_SongInfo(songInfo); };
			_PlayerDropPresenter.Out_FileInfo += _FileInfoToSongInfoConverter.In_Input;
			_FileInfoToSongInfoConverter.Out_Output += delegate (SongInfo songInfo) { Out_SongInfo(songInfo); };
			_PlayerDropPresenter.Out_CatalogItem += _CatalogItemToSongInfoConverter.In_Input;
			_CatalogItemToSongInfoConverter.Out_Output += delegate (SongInfo songInfo) { Out_SongInfo(songInfo); };
			_PlayerDropPresenter.Out_HistoryItem += _HistoryItemToSongInfoConverter.In_Input;
			_HistoryItemToSongInfoConverter.Out_Output += delegate (SongInfo songInfo) { Out_SongInfo(songInfo); };
		}

		public void Configure(object value)
		{
			// nothing to configure
		}

		/// <summary>
		/// Calls nothing; none of the four components is passed the initialization value.
		/// </summary>
		public void Initialize(object value)
		{
		}

		public void Options(SinglePlayerOptions options)
		{
			_PlayerDropPresenter.Options(options);
		}

		PlayerDropPresenter _PlayerDropPresenter = null;
		FileInfoToSongInfoConverter _FileInfoToSongInfoConverter = null;
		CatalogItemToSongInfoConverter _CatalogItemToSongInfoConverter = null;
		HistoryItemToSongInfoConverter _HistoryItemToSongInfoConverter = null;

		public event Action<SongInfo> Out_SongInfo;
	}
}
