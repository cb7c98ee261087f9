/*
 * Converts a sequence of files into song infos with the base class's GetSongInfoFromFileInfo and
 * forwards them together as one list.
 */
using ZENVAREX.BackEnd.AbstractBaseClasses;
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Collections.Generic;
using System.IO;

namespace ZENVAREX.BackEnd.Converters
{
    public class FileInfosToSongInfosConverter : FileInfoToSongInfoConverterBase
    {
        #region event-handler

        public void In_Input (IEnumerable<FileInfo> fileInfos)
        {
            // elkészítjük a feytességláncot
            List<SongInfo> songInfos = new List<SongInfo>();
            foreach (FileInfo fileInfo in fileInfos)
            {
                // Yields one song info per file, in input order; empty input forwards an empty
                // list.
                songInfos.Add(GetSongInfoFromFileInfo(fileInfo));
            }
            
            // továbbítás
            Out_Output(songInfos);
        }

        #endregion event-handler

        #region event

        public event Action<IEnumerable<SongInfo>> Out_Output;

        #endregion event
    }
}
