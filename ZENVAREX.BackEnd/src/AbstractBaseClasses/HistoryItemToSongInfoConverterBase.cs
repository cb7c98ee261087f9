/*
 * Builds a SongInfo from a HistoryItem, copying path, album, artist, bit rate, gain, sample rate
 * and title, and writing cue points in bytes and duration in seconds into the objects SongInfo
 * already holds.
 */
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.AbstractBaseClasses
{
  public class HistoryItemToSongInfoConverterBase
  {
      protected SongInfo GetSongInfoFromHistoryItem(HistoryItem historyItem)
      {
          var songInfo = new SongInfo(historyItem.PathFileName)
          {
              Album = historyItem.Album,
              Artist = historyItem.Artist,
              BitRate = historyItem.BitRate,
              CueIn = { InBytes = historyItem.CueInInBytes },
              CueOut = { InBytes = historyItem.CueOutInBytes },
              Duration = { InSeconds = historyItem.Duration },
              GainFactor = historyItem.GainFactor,
              SampleRate = historyItem.SampleRate,
              Title = historyItem.Title,
          };

      return songInfo;
      }
   }
}
