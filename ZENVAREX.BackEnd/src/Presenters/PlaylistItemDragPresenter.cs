/*
 * Feeds the base class's list box drag support with the playlist tracks list box, and gives one
 * drag text per selected track: the title of its catalog item, in the order of the given list.
 */
using System.Collections.Generic;
using System.Windows.Controls;

using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.AbstractBaseClasses;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;


namespace ZENVAREX.BackEnd.Presenters
{
  public class PlaylistItemDragPresenter : ListBoxDragPresenterBase<PlaylistItem>, IInitialize
  {
    protected override List<string> GetDragTexts( List<PlaylistItem> selectedItems )
    {
      var names = new List<string>();
      foreach( var item in selectedItems )
      {
        names.Add( item.CatalogItemReference.Title );
      }

      return names;
    }



    public void Initialize( object args )
    {
      InitializeComponent( ((UIControls)args).PlaylistsAreaControls.PlaylistItemsListBox );
    }
  }
}
