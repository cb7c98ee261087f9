using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace ZENVAREX.Contracts.DataTypes
{
	/// <summary>
	/// Stores one song of the catalog (a row of T_CATALOGITEM)
	/// </summary>
	public class CatalogItem : INotifyPropertyChanged
	{
		#region Private members

		private string _Artist;
		private string _Album;
		private string _Title;
		private string _Genre;
		private long _CueInInBytes;
		private long _CueOutInBytes;
		private float _GainFactor;
		private BitmapImage _AlbumArt;

		#endregion

		#region Public methods

		/// <summary>
		/// Persisted. Row ID
		/// </summary>
		public int ID { get; set; }

		/// <summary>
		/// Persisted. ID of the root folder the song lies in
		/// </summary>
		public int RootFolderID { get; set; }

		/// <summary>
		/// Persisted. File path + name
		/// </summary>
		public string PathFileName { get; set; }

		/// <summary>
		/// Persisted. Interpreter of song
		/// </summary>
		public string Artist
		{
			get { return _Artist; }
			set { SetValue(ref _Artist, value, "Artist"); }
		}

		/// <summary>
		/// Persisted. Album of song
		/// </summary>
		public string Album
		{
			get { return _Album; }
			set { SetValue(ref _Album, value, "Album"); }
		}

		/// <summary>
		/// Persisted. Title of song
		/// </summary>
		public string Title
		{
			get { return _Title; }
			set { SetValue(ref _Title, value, "Title"); }
		}

		/// <summary>
		/// Persisted. Genre of song
		/// </summary>
		public string Genre
		{
			get { return _Genre; }
			set { SetValue(ref _Genre, value, "Genre"); }
		}

		/// <summary>
		/// Persisted. Length of song in seconds
		/// </summary>
		public double Duration { get; set; }

		/// <summary>
		/// Persisted. Track number on the album
		/// </summary>
		public int Track { get; set; }

		/// <summary>
		/// Persisted. Year of song
		/// </summary>
		public int Year { get; set; }

		/// <summary>
		/// Persisted. Beats per minute
		/// </summary>
		public int BeatsPerMinute { get; set; }

		/// <summary>
		/// Persisted. Bit rate of song
		/// </summary>
		public int BitRate { get; set; }

		/// <summary>
		/// Persisted. Sample rate of song
		/// </summary>
		public int SampleRate { get; set; }

		/// <summary>
		/// Persisted. First desired sound, in bytes of the stream
		/// </summary>
		public long CueInInBytes
		{
			get { return _CueInInBytes; }
			set { SetValue(ref _CueInInBytes, value, "CueInInBytes"); }
		}

		/// <summary>
		/// Persisted. Last desired sound, in bytes of the stream
		/// </summary>
		public long CueOutInBytes
		{
			get { return _CueOutInBytes; }
			set { SetValue(ref _CueOutInBytes, value, "CueOutInBytes"); }
		}

		/// <summary>
		/// Persisted. Factor to multiply by sample
		/// </summary>
		public float GainFactor
		{
			get { return _GainFactor; }
			set { SetValue(ref _GainFactor, value, "GainFactor"); }
		}

		/// <summary>
		/// Persisted. Album art as stored in the catalog
		/// </summary>
		public byte[] AlbumArtBytes { get; set; }

		/// <summary>
		/// Album art image, loaded later from AlbumArtBytes
		/// </summary>
		public BitmapImage AlbumArt
		{
			get { return _AlbumArt; }
			set { SetValue(ref _AlbumArt, value, "AlbumArt"); }
		}

		/// <summary>
		/// Persisted. Last write time of the file when it was read
		/// </summary>
		public DateTime ModDat { get; set; }

		#endregion

		#region INotifyPropertyChanged (MVVM)

		/// <summary>
		/// Event for INotifyPropertyChanged
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Sets the field and raises the event when the value changes
		/// </summary>
		private void SetValue<T>(ref T field, T value, string info)
		{
			if (!Equals(field, value))
			{
				field = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs(info));
				}
			}
		}

		#endregion

		public override string ToString()
		{
			return string.IsNullOrEmpty(Artist) ? Title : Artist + " - " + Title;
		}
	}
}
