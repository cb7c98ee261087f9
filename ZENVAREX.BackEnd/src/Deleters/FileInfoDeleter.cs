/*
 * Moves a file to the Recycle Bin instead of deleting it permanently, showing only error dialogs
 * and ignoring a user cancel.
 */
using Microsoft.VisualBasic.FileIO;
using System.IO;

namespace ZENVAREX.BackEnd.Deleters
{
    public class FileInfoDeleter
    {
        public void In_Input(FileInfo fileInfo)
        {
            FileSystem.DeleteFile(fileInfo.FullName, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin, UICancelOption.DoNothing);
        }
    }
}
