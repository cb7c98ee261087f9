namespace ZENVAREX.Contracts.DataTypes
{
	/// <summary>
	/// Stores one song of a playlist (a row of T_PLAYLISTITEM)
	/// </summary>
	public class PlaylistItem
	{
		/// <summary>
		/// Persisted. Row ID; the items of a playlist are in the order of their IDs
		/// </summary>
		public int ID { get; set; }

		/// <summary>
		/// Persisted. ID of the catalog song
		/// </summary>
		public int CatalogItemID { get; set; }

		/// <summary>
		/// The catalog song, loaded with the playlist's items
		/// </summary>
		public CatalogItem CatalogItemReference { get; set; }

		/// <summary>
		/// The playlist the item belongs to
		/// </summary>
		public Playlist PlaylistReference { get; set; }

		public override string ToString()
		{
			return CatalogItemReference == null ? string.Empty : CatalogItemReference.ToString();
		}
	}
}
