/*
 * Sorts a dropped object by its runtime list type and raises the event for that type, passing the
 * before item along. A List<WaitListInfo> becomes a move; file, catalog, playlist and history
 * lists become inserts. Any other object, including null, raises nothing. Each branch copies the
 * items into a new list, so handlers never get the dropped list itself. The chosen event is raised
 * without a null check, so it needs a handler.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ZENVAREX.Contracts.Interfaces;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Collections;

namespace ZENVAREX.BackEnd.Deciders
{
    public class WaitListDropDecider
    {
        #region Public Events

        public event Action<List<WaitListInfo>, WaitListInfo> Out_MoveBeforeItem;

        public event Action<List<FileInfo>, WaitListInfo> Out_InsertFileInfos;

        public event Action<List<CatalogItem>, WaitListInfo> Out_InsertCatalogItems;

        public event Action<List<PlaylistItem>, WaitListInfo> Out_InsertPlaylistItems;

        public event Action<List<HistoryItem>, WaitListInfo> Out_InsertHistoryItems;

        #endregion Public Events

        #region Public Methods

        public void In_Input(object droppedItems, object beforeItem)
        {
            // The as cast gives null when beforeItem is null or not a WaitListInfo, so the events
            // then carry a null before item.
            var lBeforeItem = beforeItem as WaitListInfo;

            // The is test needs this exact list type; since List<T> is invariant, an array or a
            // list of a derived type does not match.
            if (droppedItems is List<WaitListInfo>)
            {
                var lWaitListInfos = new List<WaitListInfo>();

                foreach (var lItem in (List<WaitListInfo>)droppedItems)
                {
                    lWaitListInfos.Add(lItem);
                }
                // Only entries already in the wait list arrive in this shape, so they are moved
                // rather than inserted again.
                this.Out_MoveBeforeItem(lWaitListInfos, lBeforeItem);
            }
            else if (droppedItems is List<FileInfo>)
            {
                // Files, catalog, playlist and history items are new to the wait list, so each of
                // these types gets its own insert event.
                var lFileInfos = new List<FileInfo>();

                foreach (var lItem in (List<FileInfo>)droppedItems)
                {
                    lFileInfos.Add(lItem);
                }
                this.Out_InsertFileInfos(lFileInfos, lBeforeItem);
            }
            else if (droppedItems is List<CatalogItem>)
            {
                var lCatalogItems = new List<CatalogItem>();

                foreach (var lItem in (List<CatalogItem>)droppedItems)
                {
                    lCatalogItems.Add(lItem);
                }
                this.Out_InsertCatalogItems(lCatalogItems, lBeforeItem);
            }
            else if (droppedItems is List<PlaylistItem>)
            {
                var lPlaylistItems = new List<PlaylistItem>();

                foreach (var lItem in (List<PlaylistItem>)droppedItems)
                {
                    lPlaylistItems.Add(lItem);
                }
                this.Out_InsertPlaylistItems(lPlaylistItems, lBeforeItem);
            }
            else if (droppedItems is List<HistoryItem>)
            {
                var lHistoryItems = new List<HistoryItem>();

                foreach (var lItem in (List<HistoryItem>)droppedItems)
                {
                    lHistoryItems.Add(lItem);
                }
                this.Out_InsertHistoryItems(lHistoryItems, lBeforeItem);
            }
        }
        #endregion Public Methods
    }
}
