/*
 * Builds a SongInfo straight from an audio file on disk, reading sample rate, bit rate, duration
 * and the artist, title and album tags through TagLib. When there is no tag, or all three tag
 * texts are empty, the file name becomes the title. A corrupt file is only logged, and the
 * SongInfo is returned with whatever was set before the failure.
 */
using System.IO;

using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.AbstractBaseClasses
{
  public abstract class FileInfoToSongInfoConverterBase
  {
      protected SongInfo GetSongInfoFromFileInfo(FileInfo fileInfo)
      {
          var songInfo = new SongInfo(fileInfo.FullName);

          try
          {
              var file = TagLib.File.Create(fileInfo.FullName);
              songInfo.SampleRate = file.Properties.AudioSampleRate;
              songInfo.BitRate = file.Properties.AudioBitrate;
              songInfo.Duration.InSeconds = file.Properties.Duration.TotalSeconds;

              var tag = file.Tag;
          if (tag == null)
          {
              songInfo.Artist = string.Empty;
              songInfo.Title = fileInfo.Name;
              songInfo.Album = string.Empty;
          }
          else
          {
              songInfo.Artist = tag.FirstPerformer;
              songInfo.Title = tag.Title;
              songInfo.Album = tag.Album;

              // Example: a file whose tag has no artist, title or album gets Title "track01.mp3"
              // from fileInfo.Name, while Artist and Album keep the values just read.
              if (string.IsNullOrEmpty(songInfo.Artist) && string.IsNullOrEmpty(songInfo.Title) && string.IsNullOrEmpty(songInfo.Album))
              {
                  songInfo.Title = fileInfo.Name;
              }
          }
          }


          catch (TagLib.CorruptFileException)
          {
              AppConfig.Instance.MessageLogger.LogError("taglib.CorruptFileException at '{0}'", fileInfo.Name);
          }
          catch (System.Exception )
          {
              // Any other failure puts the full path in the title.
              songInfo.Title = fileInfo.FullName;
          }

          return songInfo;
      }
   }
}
