using System;
using System.Windows;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Parts
{
    /// <summary>
    /// Passes a playlist on for removal only after the user confirms in a dialog.
    /// </summary>
    public class PlaylistConfirmDelete
    {
        /// <summary>
        /// Defaults to No, so pressing Enter or closing the dialog keeps the playlist.
        /// </summary>
        public void In_Input(Playlist playlist)
        {
            string messageBoxText = string.Format("Are you sure to delete playlist '{0}'?", playlist.Caption);
            MessageBoxResult confirmation = MessageBox.Show(messageBoxText, "Delete playlist", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (confirmation == MessageBoxResult.Yes)
                Out_Output(playlist);
        }

        public event Action<Playlist> Out_Output;
    }
}
