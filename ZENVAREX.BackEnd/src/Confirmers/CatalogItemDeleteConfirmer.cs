/*
 * Asks the user in a modal Yes/No warning box whether to delete a catalog item's file, and passes
 * the item on only when Yes is chosen.
 */
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Windows;

namespace ZENVAREX.BackEnd.Confirmers
{
    public class CatalogItemDeleteConfirmer
    {
        public void In_Input(CatalogItem catalogItem)
        {
            string messageText = string.Format("Are you sure that you want to delete '{0}'?", catalogItem.PathFileName);
            // No is the default button, so pressing Enter declines and nothing is emitted.
            var result = System.Windows.MessageBox.Show(messageText, "Confirm delete", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No);
            if(result == System.Windows.MessageBoxResult.Yes)
            {
                Out_Output(catalogItem);
            }
        }

        public event Action<CatalogItem> Out_Output;
    }
}
