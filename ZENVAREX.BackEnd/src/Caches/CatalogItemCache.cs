/*
 * Keeps, per root folder ID, the catalog-item dictionaries it has received, and answers each
 * root-folder request with Out_CachedCatalogItems or Out_NotInCache. All state is static and
 * guarded by one lock, so every instance shares one cache. In_SynchronizeStarted drops a folder's
 * entry and marks the folder as syncing. Until In_SynchronizeFinished clears the mark, lookups
 * report not-in-cache and incoming lists are not stored. Removals and content updates touch every
 * cached dictionary and the current one.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Collections.Generic;

namespace ZENVAREX.BackEnd.Caches
{
    public class CatalogItemCache : IInitialize
    {
        #region fields

        private static Object _Lock = new Object();
        /// <summary>
        /// Maps a root folder ID to that folder's items keyed by item ID. It holds the dictionary
        /// references passed to In_CatalogItems, not copies.
        /// </summary>
        private static Dictionary<Int32, Dictionary<Int32, CatalogItem>> _CatalogItems = new Dictionary<Int32, Dictionary<Int32, CatalogItem>>();
        /// <summary>
        /// Holds the dictionary last passed to In_CatalogItems, set whether caching is enabled or
        /// not.
        /// </summary>
        private static Dictionary<Int32, CatalogItem> _CurrentCatalogItems = new Dictionary<Int32, CatalogItem>();
        /// <summary>
        /// Lists the root folder IDs between In_SynchronizeStarted and In_SynchronizeFinished; such
        /// folders are neither served from nor written to the cache.
        /// </summary>
        private static List<Int32> _CatalogsInSynchronization = new List<Int32>();

        #endregion fields

        #region constructors

        #endregion constructors

        #region event-handler

        #region direction in

        public void In_RootFolder (RootFolder rootFolder)
        {
            lock (_Lock)
            {
                // The syncing check comes first, so a folder in the list gets Out_NotInCache
                // whatever _CatalogItems holds. Both events are raised while the lock is held.
                if (_CatalogsInSynchronization.Contains(rootFolder.ID)) Out_NotInCache(rootFolder);
                else
                if (_CatalogItems.ContainsKey(rootFolder.ID)) Out_CachedCatalogItems(rootFolder, _CatalogItems[rootFolder.ID]);
                else Out_NotInCache(rootFolder);
            }
        }

        /// <summary>
        /// Records a freshly loaded list and forwards it unchanged; the event is raised after the
        /// lock is released.
        /// </summary>
        public void In_CatalogItems (RootFolder rootFolder, Dictionary<Int32, CatalogItem> catalogItems)
        {
            lock (_Lock)
            {
                // The setting is read on every call. When it is false nothing is cached, but the
                // current dictionary is still set and the list is still forwarded.
                if (AppConfig.Instance.GetValueAsBoolean("UseCatalogCache"))
                {
                    // An existing entry is overwritten, so the newest list for a folder wins.
                    if (!_CatalogsInSynchronization.Contains(rootFolder.ID))
                    {
                        // friss nyilvántartás
                        if (_CatalogItems.ContainsKey(rootFolder.ID)) _CatalogItems[rootFolder.ID] = catalogItems;
                        else _CatalogItems.Add(rootFolder.ID, catalogItems);
                    }
                }


                // aktuális nyilvántartás állítása
                _CurrentCatalogItems = catalogItems;
            }

            // továbbítás
            Out_CachedCatalogItems(rootFolder, catalogItems);
        }

        /// <summary>
        /// Drops every item whose PathFileName equals the given item's, from each cached folder and
        /// from the current dictionary; the passed item's ID plays no part in matching. IDs are
        /// collected first and removed afterwards, because a Dictionary cannot be modified while it
        /// is enumerated.
        /// </summary>
        public void In_CatalogItemRemove(CatalogItem catalogItem)
        {
            lock(_Lock)
            {
                // cachelt nyilvántartás kezelése

                // nyilvántartásonkénti tábla
                foreach (Dictionary<Int32, CatalogItem> catalogItems in _CatalogItems.Values)
                {
                    // eltávolítandó azonosítók
                    List<Int32> removeIDs = new List<int>();

                    // azonosítók 
                    foreach (CatalogItem cachedCatalogItem in catalogItems.Values)
                    {
                        // ha a kettő fájlnév azonos
                        if (cachedCatalogItem.PathFileName == catalogItem.PathFileName)
                        {
                            // eltávolítandó
                            removeIDs.Add(cachedCatalogItem.ID);
                        }
                    }

                    // eltávolítás
                    foreach (Int32 removeID in removeIDs)
                        catalogItems.Remove(removeID);
                }


                // aktuális nyilvántartás kezelése

                // eltávolítandó azonosítók
                List<Int32> removableIDs = new List<int>();

                // azonosítók
                foreach (CatalogItem c in _CurrentCatalogItems.Values)
                {
                    // ha a kettő fájlnév azonos
                    if (c.PathFileName == catalogItem.PathFileName)
                    {
                        // eltávolítandó
                        removableIDs.Add(c.ID);
                    }
                }

                // eltávolítás
                foreach (Int32 removableID in removableIDs)
                    _CurrentCatalogItems.Remove(removableID);
            }
        }

        public void In_SynchronizeStarted (RootFolder rootFolder)
        {
            lock (_Lock)
            {
                // nyilvántartás kiürítése
                if (_CatalogItems.ContainsKey(rootFolder.ID)) _CatalogItems.Remove(rootFolder.ID);

                // nyilvántartásfolyamatban jellemző hozzáadása
                _CatalogsInSynchronization.Add(rootFolder.ID);
            }
        }

        public void In_SynchronizeFinished (RootFolder rootFolder, List<CatalogItem> catalogItems)
        {
            lock (_Lock)
            {
                // The entry is dropped again on finish, so a new list must come through
                // In_CatalogItems before the folder is served from the cache.
                if (_CatalogItems.ContainsKey(rootFolder.ID)) _CatalogItems.Remove(rootFolder.ID);
                _CatalogsInSynchronization.Remove(rootFolder.ID);
            }
        }

        /// <summary>
        /// Copies cue-in bytes, cue-out bytes and gain factor from the track's song info onto each
        /// item whose ID is in ids. This covers every cached folder and the current dictionary, and
        /// IDs that are not present are skipped. Items are changed in place, so any holder of the
        /// same CatalogItem objects sees the new values.
        /// </summary>
        public void In_UpdateContent (IEnumerable<Int32> ids, TrackInfo trackInfo)
        {
            lock (_Lock)
            {
                // végigmegyünk a nyilvántartásokon
                foreach  (Dictionary<Int32, CatalogItem> catalogItems in _CatalogItems.Values)
                {
                    // azonosítók
                    foreach (var id in ids)
                    {
                        // ha a nyilvántartáson belül megvan az azonosító
                        if (catalogItems.ContainsKey(id))
                        {
                            // annak az objektumát kigyűjtjük
                            CatalogItem catalogItem = catalogItems[id];

                            // majd az objektumot frissítjük
                            catalogItem.CueInInBytes = trackInfo.BassInfoInstance.SongInfoInstance.CueIn.InBytes;
                            catalogItem.CueOutInBytes = trackInfo.BassInfoInstance.SongInfoInstance.CueOut.InBytes;
                            catalogItem.GainFactor = trackInfo.BassInfoInstance.SongInfoInstance.GainFactor;
                        }
                    }
                }

                // azonosítók
                foreach (var id in ids)
                {
                    // ha az aktuális nyilvántartásban megvan az azonosító
                    if (_CurrentCatalogItems.ContainsKey(id))
                    {
                        // annak az objektumát kigyűjtjük
                        CatalogItem catalogItem = _CurrentCatalogItems[id];

                        // majd az objektumot frissítjük
                        catalogItem.CueInInBytes = trackInfo.BassInfoInstance.SongInfoInstance.CueIn.InBytes;
                        catalogItem.CueOutInBytes = trackInfo.BassInfoInstance.SongInfoInstance.CueOut.InBytes;
                        catalogItem.GainFactor = trackInfo.BassInfoInstance.SongInfoInstance.GainFactor;
                    }
                }
            }
        }

        void AppConfig_PropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "UseCatalogCache":
                    // Only switching the setting off clears the cache. A new dictionary replaces
                    // the old one, so references already handed out keep their contents.
                    if (!AppConfig.Instance.GetValueAsBoolean("UseCatalogCache"))
                    {
                        // cache ürítése
                        lock (_Lock) _CatalogItems = new Dictionary<int, Dictionary<int, CatalogItem>>();
                    }
                    break;
            }
        }

        #endregion direction in

        #region direction out

        /// <summary>
        /// Raised without a null check, so a subscriber must be attached before In_RootFolder or
        /// In_CatalogItems is called.
        /// </summary>
        public event Action<RootFolder, Dictionary<Int32, CatalogItem>> Out_CachedCatalogItems;

        public event Action<RootFolder> Out_NotInCache;

        #endregion direction out

        #endregion

        #region initializing callback function

        public void Initialize (Object args)
        {
            // Until this runs, switching off UseCatalogCache does not clear the cache.
            AppConfig.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(AppConfig_PropertyChanged);
        }

        #endregion initializing callback function
    }
}
