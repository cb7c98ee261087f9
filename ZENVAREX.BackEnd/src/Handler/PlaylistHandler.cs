using System;
using System.Collections.Generic;
using System.Data;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Handler
{
    /// <summary>
    /// Keeps the playlists (rows of T_PLAYLIST) and sends the list again after each new or deleted
    /// playlist. The same Playlist objects go out each time, as the presenters compare them by
    /// reference.
    /// </summary>
    public class PlaylistHandler : IInitialize
    {
        private readonly List<Playlist> _Playlists = new List<Playlist>();

        /// <summary>
        /// Loads and sends the playlists; PlaylistFlow initializes its presenter before this part.
        /// </summary>
        public void Initialize(object args)
        {
            lock (_Playlists)
            {
                IDbCommand cmd = Database.Instance.GetCommand();
                cmd.CommandText = "SELECT ID, CAPTION FROM T_PLAYLIST ORDER BY ID;";
                using (IDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                        _Playlists.Add(new Playlist { ID = Convert.ToInt32(reader[0]), Caption = reader[1].ToString() });
                }
            }
            SendPlaylists();
        }

        public void In_AddNew()
        {
            lock (_Playlists)
            {
                var playlist = new Playlist { Caption = "New playlist" };
                IDbCommand cmd = Database.Instance.GetCommand();
                cmd.CommandText = "INSERT INTO T_PLAYLIST (CAPTION) VALUES (:caption); SELECT last_insert_rowid() as ID;";
                cmd.AddParameter(":caption", DbType.String, playlist.Caption);
                playlist.ID = Convert.ToInt32(cmd.ExecuteScalar());
                _Playlists.Add(playlist);
            }
            SendPlaylists();
        }

        /// <summary>
        /// Stores the new caption; the presenter that asked for the rename redraws the list itself.
        /// </summary>
        public void In_Update(Playlist playlist)
        {
            IDbCommand cmd = Database.Instance.GetCommand();
            cmd.CommandText = "UPDATE T_PLAYLIST SET CAPTION = :caption WHERE (ID = :id);";
            cmd.AddParameter(":caption", DbType.String, playlist.Caption);
            cmd.AddParameter(":id", DbType.Int32, playlist.ID);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Comes after the playlist's songs are deleted.
        /// </summary>
        public void In_Delete(Playlist playlist)
        {
            lock (_Playlists)
            {
                IDbCommand cmd = Database.Instance.GetCommand();
                cmd.CommandText = "DELETE FROM T_PLAYLIST WHERE (ID = :id);";
                cmd.AddParameter(":id", DbType.Int32, playlist.ID);
                cmd.ExecuteNonQuery();
                _Playlists.RemoveAll(item => item.ID == playlist.ID);
            }
            SendPlaylists();
        }

        /// <summary>
        /// Each change sends a new collection, which the presenters bind on their own thread.
        /// </summary>
        private void SendPlaylists()
        {
            MTObservableCollection<Playlist> playlists;
            lock (_Playlists)
                playlists = new MTObservableCollection<Playlist>(_Playlists);
            Out_Playlists(playlists);
        }

        public event Action<MTObservableCollection<Playlist>> Out_Playlists;
    }
}
