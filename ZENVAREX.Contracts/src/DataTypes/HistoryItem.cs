using System;
using System.Windows.Media.Imaging;

namespace ZENVAREX.Contracts.DataTypes
{
	/// <summary>
	/// Stores one played song of the history (a row of T_HISTORYITEM)
	/// </summary>
	public class HistoryItem
	{
		/// <summary>
		/// Persisted. Row ID
		/// </summary>
		public int ID { get; set; }

		/// <summary>
		/// Persisted. The day the song was played
		/// </summary>
		public DateTime NewDat { get; set; }

		public string PathFileName { get; set; }
		public string Artist { get; set; }
		public string Album { get; set; }
		public string Title { get; set; }
		public string Genre { get; set; }
		public int Track { get; set; }
		public int Year { get; set; }
		public int BeatsPerMinute { get; set; }
		public int SampleRate { get; set; }
		public int BitRate { get; set; }

		/// <summary>
		/// Length of song in seconds
		/// </summary>
		public double Duration { get; set; }

		/// <summary>
		/// Last write time of the file
		/// </summary>
		public DateTime ModDat { get; set; }

		public byte[] AlbumArtBytes { get; set; }
		public BitmapImage AlbumArt { get; set; }
		public long CueInInBytes { get; set; }
		public long CueOutInBytes { get; set; }
		public float GainFactor { get; set; }

		public override string ToString()
		{
			return Artist + " - " + Title;
		}
	}
}
