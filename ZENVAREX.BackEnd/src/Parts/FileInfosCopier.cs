/*
 * Copies each given file into the folder named by the BurnTemp configuration value, overwriting
 * any file with the same name.
 */
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace ZENVAREX.BackEnd.Parts
{
    public class FileInfosCopier
    {
        public void In_Input(IEnumerable<FileInfo> fileInfos)
        {
            string burnTempDir = AppConfig.Instance.GetValueAsString("BurnTemp");

            // The first copy that fails stops the loop and shows its message; files copied before
            // it stay in place.
            try
            {
                foreach (FileInfo fileInfo in fileInfos)
                {
                    fileInfo.CopyTo(Path.Combine(burnTempDir, fileInfo.Name), true);
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "Copy failed!", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
