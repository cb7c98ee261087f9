/*
 * Restores and saves the column order of a ListView whose View is a GridView. The order is kept in
 * AppConfig as a comma-separated list of indexes into the columns as first declared. Options
 * records the declared order, rebuilds the columns from the stored list and then listens for
 * column moves; each move rewrites the stored list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Controls;

using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.Contracts.Controllers
{
   public class ListViewColumnOrderController
   {
      private ListView _ListView;
      private GridView _GridView = null;
      /// <summary>
      /// Columns in their declared order; both restoring and saving map between indexes and columns
      /// through this list.
      /// </summary>
      private List<GridViewColumn> _InitialGridViewColumnOrder = null;
      private string _AppConfigParameterName;



      private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
         // Only Move changes are saved; adds, removals and resets are ignored.
         if (e.Action == NotifyCollectionChangedAction.Move)
         {
            List<int> columnIndexes = new List<int>();
            foreach (GridViewColumn child in _GridView.Columns)
            {
               columnIndexes.Add(_InitialGridViewColumnOrder.IndexOf(child));
            }
            // Example: with three columns shown as 0,1,2, dragging the third to the front stores
            // "2,0,1".
            string myOrderString = string.Join(",", columnIndexes);

            AppConfig.Instance.SetValue(_AppConfigParameterName, myOrderString);
         }
      }


      public void Options(ListView listView, string appConfigParameterName)
      {
         _ListView = listView;
         _AppConfigParameterName = appConfigParameterName;

         // The cast throws InvalidCastException if View is not a GridView.
         _GridView = (GridView)_ListView.View;

         string myOrderString = AppConfig.Instance.GetValueAsString(_AppConfigParameterName);
         // Each entry must be an integer index within the declared columns: Int32.Parse throws on
         // a non-numeric entry, and an index out of range throws when the list is read.
         string[] myOrder = myOrderString.Split(',');

         _InitialGridViewColumnOrder = new List<GridViewColumn>();

         foreach (GridViewColumn child in _GridView.Columns)
         {
            _InitialGridViewColumnOrder.Add(child);
         }

         // Columns are cleared and re-added in stored order, so a declared column missing from the
         // string is not shown.
         _GridView.Columns.Clear();
         for (int i = 0; i < myOrder.Length; i++)
         {
            int j = Int32.Parse(myOrder[i]);
            _GridView.Columns.Add(_InitialGridViewColumnOrder[j]);
         }

         // Subscribed only after the rebuild, so the Clear and Add calls above trigger no save.
         _GridView.Columns.CollectionChanged += Columns_CollectionChanged;
      }
   }
}
