using System;
using System.Data;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.BackEnd.Helpers;

namespace ZENVAREX.BackEnd.Loaders
{
  /// <summary>
  /// Job - Kay habt Ihr beim Login schon die kompletten Daten der Katalogeinträge geholt? Nein? Gut. Dann holt bitte
  ///        jetzt die Datensätze des aktuellen Start-Verzeichnisses sowie des Start-Playlist mit Ausnahme der
  ///        Coverdaten (nur eingebettete Coverbilder). Die kommen ggf. dann wenn die Webabfragen auf Hintergrundthreads
  ///        und Meta-Datenabfrage.
  /// </summary>
	public class CatalogItemAdvancedContentLoader
  {
    /// <summary>
    /// Wir fahren den neuen Lader mit Event hoch, Ihr könnt Eurer Ding loslegen ! 
    /// </summary>
    public event Action<RootFolder, Dictionary<int, CatalogItem>> Out_RootFolderCatalogItems;

    /// <summary>
    /// Wir fahren den neuen Lader mit Event hoch, Ihr könnt Eurer Ding loslegen ! 
    /// </summary>
    public event Action<Playlist, ObservableRangeCollection<PlaylistItem>> Out_PlaylistItems;

    /// <summary>
    /// In-Event. Abfragen nach alen CatalogItems des aktuell gewählten Root-Folders
    /// </summary>
    /// <param name="rootFolder"></param>
    /// <param name="catalogItems"></param>
    public void In_RootFolderCatalogItems(RootFolder rootFolder, Dictionary<int, CatalogItem> catalogItems)
    {
      // The worker only decodes album art into the same item objects that are handed on below, so
      // listeners receive the items at once and pictures appear on them later; BelowNormal keeps
      // decoding from competing with the UI.
      Thread t = new Thread(() => { this.DoRootFoldersBackgroundWork(rootFolder, catalogItems); })
      {
        // As a background thread it never keeps the process alive at shutdown, even when decoding
        // is unfinished.
        IsBackground = true,
        Priority = ThreadPriority.BelowNormal,
        Name = "ZENVAREX.CatalogItemAdvancedContentLoader.DoRootFoldersBackgroundWork"
      };
      t.Start();
      // The event is raised right after the worker starts, so subscribers and the worker touch the
      // same items concurrently.
      this.Out_RootFolderCatalogItems(rootFolder, catalogItems);
    }

    /// <summary>
    /// In-Event. Abfragen nach alen CatalogItems der vorhanden Playlist-Einträge der aktuell gewählten Playlist.
    /// </summary>
    /// <param name="playlist"></param>
    /// <param name="playlistItems"></param>
    public void In_PlaylistItems(Playlist playlist, ObservableRangeCollection<PlaylistItem> playlistItems)
    {
      // Same split as for root folders: pictures are filled in later on a BelowNormal background
      // thread, while the items go out now.
      Thread t = new Thread(() => { this.DoPlaylistsBackgroundWork(playlist, playlistItems); })
      {
        IsBackground = true,
        Priority = ThreadPriority.BelowNormal,
        Name = "ZENVAREX.CatalogItemAdvancedContentLoader.DoPlaylistsBackgroundWork"
      };
      t.Start();
      // Raised without waiting for the worker, so AlbumArt may still be null when subscribers
      // first read it.
      this.Out_PlaylistItems(playlist, playlistItems);
    }

    /// <summary>
    /// Runs one query per playlist entry and reuses the prepared command, changing only the id
    /// parameter.
    /// </summary>
    private void DoPlaylistsBackgroundWork(Playlist playlist, ObservableRangeCollection<PlaylistItem> playlistItems)
    {
      // This worker runs beside the UI thread's queries, so it reads on a connection of its own.
      using IDbConnection connection = Database.Instance.OpenConnection();
      IDbCommand cmd = connection.CreateCommand();
      cmd.CommandText = "SELECT ID, ALBUMART FROM T_CATALOGITEM WHERE (ID = :id) AND (ALBUMART IS NOT NULL);";
      cmd.CommandType = CommandType.Text;

      IDbDataParameter param01 = cmd.CreateParameter();
      param01.DbType = DbType.Int32;
      param01.Direction = ParameterDirection.Input;
      param01.ParameterName = ":id";
      cmd.Parameters.Add(param01);

      byte[] imgBytes;
      foreach (PlaylistItem item in playlistItems)
      {
        // Each execution opens a new reader, so the previous one must be closed before the next
        // loop pass.
        param01.Value = item.CatalogItemID;
        IDataReader dr = cmd.ExecuteReader();
        if (dr.Read())
        {
          imgBytes = (byte[])dr[1];
          // Entries whose catalog row is missing or has no ALBUMART return no row and keep their
          // current picture.
          item.CatalogItemReference.AlbumArt = this.ByteToBitmapImage(item.CatalogItemReference.PathFileName, imgBytes);
        }
        dr.Close();
      }
    }

    /// <summary>
    /// Based on asynchronous job and event now, we load the contents of albumart fiels in extra thread which should 
    /// best run in background at top speed... ;-)
    /// </summary>
    /// <param name="rootFolder"></param>
    /// <param name="catalogItems"></param>
    private void DoRootFoldersBackgroundWork(RootFolder rootFolder, Dictionary<int, CatalogItem> catalogItems)
    {
      //
      // Read ImageBytes now!
      //
      // This worker runs beside the UI thread's queries, so it reads on a connection of its own.
      using IDbConnection connection = Database.Instance.OpenConnection();
      IDbCommand cmd = connection.CreateCommand();
      // An ID of -1 selects every catalog item; the parameter is still added below but is not
      // referenced by that query.
      if (rootFolder.ID == -1)
        cmd.CommandText = "SELECT ID, ALBUMART FROM T_CATALOGITEM WHERE (ALBUMART IS NOT NULL);";
      else
        cmd.CommandText = "SELECT ID, ALBUMART FROM T_CATALOGITEM WHERE (ROOTFOLDER_ID = :rootFolderID) AND (ALBUMART IS NOT NULL);";
      cmd.CommandType = CommandType.Text;

      IDbDataParameter param01 = cmd.CreateParameter();
      param01.DbType = DbType.Int32;
      param01.Direction = ParameterDirection.Input;
      param01.ParameterName = ":rootFolderID";
      param01.Value = rootFolder.ID;
      cmd.Parameters.Add(param01);

      using IDataReader dr = cmd.ExecuteReader();
      while (dr.Read())
      {
        int id = Convert.ToInt32(dr[0]);
        // Rows from other folders, or items not in the dictionary passed in, are skipped.
        if (catalogItems.ContainsKey(id))
        {
          CatalogItem item = catalogItems[id];
          byte[] imgBytes = (byte[])dr[1];
          // The assignment happens on the worker thread, which is why ByteToBitmapImage freezes
          // the image.
          item.AlbumArt = this.ByteToBitmapImage(item.PathFileName, imgBytes);
        }
      }
    }

    private BitmapImage ByteToBitmapImage(string pathFileName, byte[] imageBytes)
    {
      // Blobs of 100 bytes or fewer are treated as no picture and yield null without logging.
      if (imageBytes.Length > 100)
      {
        try
        {
          MemoryStream memoryStream = new MemoryStream(imageBytes, 0, imageBytes.Length);
          // The stream was built over the array with a fixed length, so this write overwrites the
          // same bytes and Position must be reset to 0 before decoding.
          memoryStream.Write(imageBytes, 0, imageBytes.Length);
          memoryStream.Position = 0;

          BitmapImage img = new BitmapImage();
          img.BeginInit();
          // avoide problems with file going away, cloe stream while loading...
          img.CacheOption = BitmapCacheOption.OnLoad;
          // OnLoad decodes the whole stream during EndInit, so the image no longer depends on the
          // stream afterwards.
          img.StreamSource = memoryStream;
          img.EndInit();
          // freeze image for excelllent performance, to view it, we ownable to create multiple copies of it currently
          img.Freeze();
          return img;
        }
        catch (Exception ex) when (ex is FileFormatException || ex is NotSupportedException)
        {
          // A damaged picture or one in a format no decoder knows gives no picture.
          AppConfig.Instance.MessageLogger.LogError("AlbumArt of file '{0}' is damaged!", pathFileName);
          return null;
        }
      }
      else
        return null;
    }
  }
}
