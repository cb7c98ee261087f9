/*
 * Loads the core metadata of catalog items from T_CATALOGITEM, without album art, either every
 * item of a root folder or the one row behind each playlist entry. Both query paths turn a row
 * into a CatalogItem through GetCatalogItemByDataReader, which reads columns by position. Each In
 * method finishes all reads on the calling thread and only then raises its Out event. That event
 * has the same arguments as the matching In method of CatalogItemAdvancedContentLoader, which adds
 * the album art afterwards.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Controls;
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
	public class CatalogItemBasicContentLoader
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
    public void In_RootFolder(RootFolder rootFolder)
    {
      IDbCommand cmd = Database.Instance.GetCommand();
      // The column order here is the order GetCatalogItemByDataReader reads by index, so adding or
      // moving a column means changing both places.
      cmd.CommandText = "SELECT ID, " + 
                               "ROOTFOLDER_ID, " +
                               "PATHFILENAME, " + 
                               "ARTIST, " +
                               "ALBUM, " +
                               "TITLE, " +
                               "DURATION, " +
                               "GENRE, " +
                               "TRACK, " +
                               "YEAR, " +
                               "BEATSPERMINUTE, " +
                               "BITRATE, " + 
                               "SAMPLERATE, " + 
                               "CUEINBYTES, " + 
                               "CUEOUTBYTES, " +
                               "GAINFACTOR " + 
                        "FROM T_CATALOGITEM";
      // A root folder ID of -1 drops the filter and reads every catalog item; any other ID
      // restricts the rows to that folder.
      if (rootFolder.ID == -1)
        cmd.CommandText += ";";
      else
        cmd.CommandText += " WHERE (ROOTFOLDER_ID = :rootFolderID);";
      cmd.CommandType = CommandType.Text;

      IDbDataParameter param01 = cmd.CreateParameter();
      param01.DbType = DbType.Int32;
      param01.Direction = ParameterDirection.Input;
      param01.ParameterName = ":rootFolderID";
      param01.Value = rootFolder.ID;
      cmd.Parameters.Add(param01);

      IDataReader dr = cmd.ExecuteReader();
      // Keys are catalog item IDs, and Add throws ArgumentException if an ID comes back twice.
      Dictionary<int, CatalogItem> catalogItems = new Dictionary<int, CatalogItem>();
      while (dr.Read())
      {
        CatalogItem catalogItemRef = this.GetCatalogItemByDataReader(dr);
        catalogItems.Add(catalogItemRef.ID, catalogItemRef);
      }
      dr.Close();
      // Raised only after the reader is closed and the dictionary is complete, so handlers see the
      // whole folder at once.
      this.Out_RootFolderCatalogItems(rootFolder, catalogItems);
    }

    /// <summary>
    /// In-Event. Abfragen nach alen CatalogItems der vorhanden Playlist-Einträge der aktuell gewählten Playlist.
    /// </summary>
    /// <param name="playlist"></param>
    /// <param name="playlistItems"></param>
    public void In_PlaylistItems(Playlist playlist, ObservableRangeCollection<PlaylistItem> playlistItems)
    {
      IDbCommand cmd = Database.Instance.GetCommand();
      cmd.CommandText = "SELECT ID, " +
                               "ROOTFOLDER_ID, " +
                               "PATHFILENAME, " +
                               "ARTIST, " + 
                               "ALBUM, " +
                               "TITLE, " +
                               "DURATION, " +
                               "GENRE, " +
                               "TRACK, " +
                               "YEAR, " +
                               "BEATSPERMINUTE, " +
                               "BITRATE, " +
                               "SAMPLERATE, " +
                               "CUEINBYTES, " +
                               "CUEOUTBYTES, " + 
                               "GAINFACTOR " +
                        "FROM T_CATALOGITEM WHERE (ID = :id);";
      cmd.CommandType = CommandType.Text;

      IDbDataParameter param01 = cmd.CreateParameter();
      param01.DbType = DbType.Int32;
      param01.Direction = ParameterDirection.Input;
      param01.ParameterName = ":id";
      // The parameter is created once and only its value changes per entry, so one command serves
      // the whole playlist.
      cmd.Parameters.Add(param01);

      IDataReader dr; 
      foreach (PlaylistItem item in  playlistItems)
      {
        param01.Value = item.CatalogItemID;
        // One query runs per playlist entry, and each reader is closed before the next
        // ExecuteReader on the same command; if no row matches, CatalogItemReference keeps
        // whatever it held before.
        dr = cmd.ExecuteReader();
        if (dr.Read())
        {
          item.CatalogItemReference = this.GetCatalogItemByDataReader(dr);
        }
        dr.Close();
      }
      // Raised with the same collection, whose entries now carry fresh catalog references.
      this.Out_PlaylistItems(playlist, playlistItems);
    }

    /// <summary>
    /// Reads columns by ordinal in SELECT order, for example index 2 is PATHFILENAME and index 15
    /// is GAINFACTOR; Artist, Album, Title and Genre turn NULL into an empty string, while the
    /// other columns go straight through Convert.
    /// </summary>
    private CatalogItem GetCatalogItemByDataReader(IDataReader dataReader)
    {
      CatalogItem catalogItemRef = new CatalogItem();
      catalogItemRef.ID = Convert.ToInt32(dataReader[0]);
      catalogItemRef.RootFolderID = Convert.ToInt32(dataReader[1]);
      catalogItemRef.PathFileName = dataReader[2].ToString();
      if (dataReader[3] is DBNull)
        catalogItemRef.Artist = string.Empty;
      else
        catalogItemRef.Artist = dataReader[3].ToString();
      if (dataReader[4] is DBNull)
        catalogItemRef.Album = string.Empty;
      else
        catalogItemRef.Album = dataReader[4].ToString();
      if (dataReader[5] is DBNull)
        catalogItemRef.Title = string.Empty;
      else
        catalogItemRef.Title = dataReader[5].ToString();
      catalogItemRef.Duration = Convert.ToDouble(dataReader[6]);
      if (dataReader[7] is DBNull)
        catalogItemRef.Genre = string.Empty;
      else
        catalogItemRef.Genre = dataReader[7].ToString();
      catalogItemRef.Track = Convert.ToInt32(dataReader[8]);
      catalogItemRef.Year = Convert.ToInt32(dataReader[9]);
      catalogItemRef.BeatsPerMinute = Convert.ToInt32(dataReader[10]);
      catalogItemRef.BitRate = Convert.ToInt32(dataReader[11]);
      catalogItemRef.SampleRate = Convert.ToInt32(dataReader[12]);
      catalogItemRef.CueInInBytes = Convert.ToInt64(dataReader[13]);
      catalogItemRef.CueOutInBytes = Convert.ToInt64(dataReader[14]);
      // The stored value is read as double and narrowed to float, so it keeps only float
      // precision.
      catalogItemRef.GainFactor = (float)Convert.ToDouble(dataReader[15]);
      //
      // New: Albumart exk. lazy loading ;-) 
      //
      catalogItemRef.AlbumArtBytes = null;
      // Both art fields start empty; for the root-folder and playlist paths
      // CatalogItemAdvancedContentLoader later sets AlbumArt from the ALBUMART bytes on a
      // background thread.
      catalogItemRef.AlbumArt = null;

      return catalogItemRef;
    }
  }
}
