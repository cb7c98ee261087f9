/*
 * Hands the playlist collection to the catalog item presenter, which owns playlist-related output.
 */
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogFlow
    {
        public void In_Playlists(MTObservableCollection<Playlist> playlists) => _CatalogItemPresenter.In_Playlists(playlists);
    }
}
