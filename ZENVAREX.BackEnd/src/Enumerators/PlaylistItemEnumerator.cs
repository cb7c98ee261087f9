using System;
using System.Collections.Generic;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Enumerators
{
    /// <summary>
    /// Wraps one catalog song for a playlist into an enumerable, for the saver that takes lists.
    /// </summary>
    public class PlaylistItemEnumerator
    {
        public void In_Input(Playlist playlist, CatalogItem catalogItem)
        {
            Out_Output(playlist, new List<CatalogItem> { catalogItem });
        }

        public event Action<Playlist, IEnumerable<CatalogItem>> Out_Output;
    }
}
