/*
 * Asks the user in a Yes/No message box whether to remove a root folder from the catalog, and
 * passes the folder on through Out_Output only when Yes is chosen.
 */
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Windows;

namespace ZENVAREX.BackEnd.Confirmers
{
    public class RootFolderConfirmDelete
    {
        #region event-handler

        /// <summary>
        /// No is preselected as the default result; any answer other than Yes drops the folder
        /// without forwarding it.
        /// </summary>
        public void In_Input(RootFolder rootFolder)
        {
            // message box üzenetében az aktuham tárolás kérdezése
            String messageBoxText = String.Format("Are you sure to remove folder '{0}' from catalog?", rootFolder.Caption);

            // megerősítő kérdés előugró ablakban
            MessageBoxResult confirmation = MessageBox.Show(
                messageBoxText,
                "Remove folder from catalog",
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                MessageBoxResult.No
            );

            // ha megerősítették
            if (confirmation == MessageBoxResult.Yes)
                // továbbítunk
                Out_Output(rootFolder);
        }

        #endregion event-handler

        #region event

        public event Action<RootFolder> Out_Output;

        #endregion event
    }
}
