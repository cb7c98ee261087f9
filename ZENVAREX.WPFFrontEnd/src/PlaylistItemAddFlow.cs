/*
 * Adds a catalog item to a playlist: DefaultInputPin passes the playlist and catalog item to the
 * enumerator, whose output goes to the saver's In_CatalogItems. BuildInstances and BuildFlows must
 * have run first, or the saver never receives the enumerator's output.
 */
using System;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.BackEnd.Enumerators;
using ZENVAREX.BackEnd.Savers;

namespace ZENVAREX.WPFFrontEnd
{
    public class PlaylistItemAddFlow
    {
        public void BuildInstances(AppBuilder appBuilder)
        {
            _PlaylistItemEnumerator = new PlaylistItemEnumerator();
            _PlaylistItemSaver = new PlaylistItemSaver();
        }

        public void BuildFlows()
        {
            _PlaylistItemEnumerator.Out_Output += _PlaylistItemSaver.In_CatalogItems;
        }

        public void Configure(Object value)
        {
            
        }
        /// <summary>
        /// Neither part gets an Initialize call; the flow acts only through DefaultInputPin.
        /// </summary>
        public void Initialize(Object value)
        {
            
        }
        
        public void DefaultInputPin(Playlist playlist, CatalogItem catalogItem)
        {
            _PlaylistItemEnumerator.In_Input(playlist, catalogItem);
        }

        private PlaylistItemEnumerator _PlaylistItemEnumerator = null;
        private PlaylistItemSaver _PlaylistItemSaver = null;
    }
}
