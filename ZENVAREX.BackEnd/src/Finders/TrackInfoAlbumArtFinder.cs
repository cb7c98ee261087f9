using System;
using System.Windows.Media.Imaging;
using ZENVAREX.BackEnd.AbstractBaseClasses;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Finders
{
    /// <summary>
    /// Reads the album art from the tags of the track's file, as a frozen image that may cross
    /// threads; an empty image when there is none (or no track).
    /// </summary>
    public class TrackInfoAlbumArtFinder : FillTagsBase
    {
        #region event-handler

        public void In_Input(TrackInfo trackInfo)
        {
            string pathFileName = trackInfo == null || trackInfo.BassInfoInstance == null ? null : trackInfo.BassInfoInstance.SongInfoInstance.PathFileName;
            Out_Output(GetAlbumArtFromFilename(pathFileName));
        }

        #endregion event-handler

        #region event

        public event Action<BitmapSource> Out_Output;

        #endregion event
    }
}
