/*
 * Asks the user for a new playlist caption, prefilled with the current one, and applies and
 * forwards the playlist only when the answer is not null or empty.
 */
using ZENVAREX.Contracts.DataTypes;
using Wpf.HelperLibrary.Dialogs;

namespace ZENVAREX.BackEnd.Parts
{
    public class PlaylistRenamer
    {
        public void In_Input(Playlist playlist)
        {
            string newName = InputBox.Show("Rename playlist", "New name of the playlist:", playlist.Caption);
            if (!string.IsNullOrEmpty(newName))
            {
                playlist.Caption = newName;
                Out_Output(playlist);
            }
        }

        public event System.Action<Playlist> Out_Output;
    }
}
