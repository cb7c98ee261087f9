namespace ZENVAREX.Contracts.DataTypes
{
	/// <summary>
	/// Stores one playlist (a row of T_PLAYLIST)
	/// </summary>
	public class Playlist
	{
		/// <summary>
		/// Persisted. Row ID
		/// </summary>
		public int ID { get; set; }

		/// <summary>
		/// Persisted. Name shown for the playlist
		/// </summary>
		public string Caption { get; set; }

		public override string ToString()
		{
			return Caption;
		}
	}
}
