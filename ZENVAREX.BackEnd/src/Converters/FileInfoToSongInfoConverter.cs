using System;
using System.IO;
using ZENVAREX.BackEnd.AbstractBaseClasses;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Converters
{
    /// <summary>
    /// Converts one file into song info with the base class.
    /// </summary>
    public class FileInfoToSongInfoConverter : FileInfoToSongInfoConverterBase
    {
        #region event-handler

        public void In_Input(FileInfo fileInfo)
        {
            Out_Output(GetSongInfoFromFileInfo(fileInfo));
        }

        #endregion event-handler

        #region event

        public event Action<SongInfo> Out_Output;

        #endregion event
    }
}
