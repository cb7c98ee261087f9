using System;
using System.ComponentModel;

namespace ZENVAREX.Contracts.DataTypes
{
	/// <summary>
	/// Stores the properties of a charging song
	/// </summary>
	/// <remarks>
	/// PropertyChanged implementation for Song Class based on https://msdn.microsoft.com/en-us/library/ms743695%28v=vs.110%29.aspx
	/// </remarks>
	[Serializable]
	public class SongInfo : INotifyPropertyChanged
	{
		#region Private members

		/// <summary>
		/// Interpreter of song
		/// </summary>
		private string _Artist;
		/// <summary>
		/// Album of song
		/// </summary>
		private string _Album;
		/// <summary>
		/// Title of song
		/// </summary>
		private string _Title;

		/// <summary>
		/// Sam ple rate of song. Songs can't be mixed if they don't have the same sample rate.
		/// </summary>
		private int _SampleRate;

		/// <summary>
		/// Bit rate of song
		/// </summary>
		private int _BitRate;

		/// <summary>
		/// Length of song
		/// </summary>
		private PositionInfo _Duration;

		/// <summary>
		/// Gain factor of song
		/// </summary>
		private float _GainFactor = 0f;

		/// <summary>
		/// In cue point of song
		/// </summary>
		private PositionInfo _CueIn;
		/// <summary>
		/// Out cue point of song
		/// </summary>
		private PositionInfo _CueOut;

		#endregion

		#region Public methods

		/// <summary>
		/// Persisted. File path + name
		/// </summary>
		public string PathFileName { get; private set; }

		/// <summary>
		/// Persisted. Interpreter of song
		/// </summary>
		public string Artist
		{
			get { return _Artist; }
			set
			{
				// Strings compare by value, so equal text held in a different instance raises
				// nothing.
				if (_Artist != value)
				{
					_Artist = value;
					NotifyPropertyChanged("Artist");
				}
			}
		}
		/// <summary>
		/// Persisted. Album of song
		/// </summary>
		public string Album
		{
			get { return _Album; }
			set
			{
				if (_Album != value)
				{
					_Album = value;
					NotifyPropertyChanged("Album");
				}
			}
		}
		/// <summary>
		/// Persisted. Title of song
		/// </summary>
		public string Title
		{
			get { return _Title; }
			set
			{
				if (_Title != value)
				{
					_Title = value;
					NotifyPropertyChanged("Title");
				}
			}
		}

		/// <summary>
		/// Persisted. Sam ple rate of song. Songs can't be mixed if they don't have the same sample rate.
		/// </summary>
		public int SampleRate
		{
			get { return _SampleRate; }
			set
			{
				if (_SampleRate != value)
				{
					_SampleRate = value;
					NotifyPropertyChanged("SampleRate");
				}
			}
		}

		/// <summary>
		/// Bit rate of song
		/// </summary>
		public int BitRate
		{
			get { return _BitRate; }
			set
			{
				if (_BitRate != value)
				{
					_BitRate = value;
					NotifyPropertyChanged("BitRate");
				}
			}
		}

		/// <summary>
		/// Persisted. Length of song
		/// </summary>
		public PositionInfo Duration
		{
			get { return _Duration; }
			set
			{
				// Compared by reference, so assigning a new PositionInfo with equal numbers still
				// raises the event.
				if (_Duration != value)
				{
					if (_Duration != null) _Duration.PropertyChanged -= Duration_PropertyChanged;
					_Duration = value;
					if (_Duration != null) _Duration.PropertyChanged += Duration_PropertyChanged;
					NotifyPropertyChanged("Duration");
				}
			}
		}

		/// <summary>
		/// Factor to multiply by sample (Not to exceed 16 bits)
		/// </summary>
		public float GainFactor
		{
			get { return _GainFactor; }
			set
			{
				// Starts at 0f, and any exact float difference raises the event.
				if (_GainFactor != value)
				{
					_GainFactor = value;
					NotifyPropertyChanged("GainFactor");
				}
			}
		}

		/// <summary>
		/// First desired sound
		/// </summary>
		public PositionInfo CueIn
		{
			get { return _CueIn; }
			set
			{
				if (_CueIn != value)
				{
					if (_CueIn != null) _CueIn.PropertyChanged -= CueIn_PropertyChanged;
					_CueIn = value;
					if (_CueIn != null) _CueIn.PropertyChanged += CueIn_PropertyChanged;
					NotifyPropertyChanged("CueIn");
				}
			}
		}
		/// <summary>
		/// Last desired sound
		/// </summary>
		public PositionInfo CueOut
		{
			get { return _CueOut; }
			set
			{
				if (_CueOut != value)
				{
					if (_CueOut != null) _CueOut.PropertyChanged -= CueOut_PropertyChanged;
					_CueOut = value;
					if (_CueOut != null) _CueOut.PropertyChanged += CueOut_PropertyChanged;
					NotifyPropertyChanged("CueOut");
				}
			}
		}

		/// <summary>
		/// The three positions are created here, so they are never null on a new song. Changes
		/// inside them are forwarded with a prefix.
		/// </summary>
		public SongInfo(string pathFileName)
		{
			// Set only here, because the path has no public setter.
			PathFileName = pathFileName;
			this._Duration = new PositionInfo();
			this._Duration.PropertyChanged += Duration_PropertyChanged;
			this._CueIn = new PositionInfo();
			this._CueIn.PropertyChanged += CueIn_PropertyChanged;
			this._CueOut = new PositionInfo();
			this._CueOut.PropertyChanged += CueOut_PropertyChanged;
		}

		#endregion

		#region Private methods

		private void CueOut_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Listeners see dotted names such as "CueOut.InSeconds". A handler that matches only
			// "CueOut" misses edits made inside the position.
			this.NotifyPropertyChanged("CueOut." + e.PropertyName);
		}
		private void CueIn_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.NotifyPropertyChanged("CueIn." + e.PropertyName);
		}
		private void Duration_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.NotifyPropertyChanged("Duration." + e.PropertyName);
		}
		#endregion

		#region INotifyPropertyChanged (MVVM)

		/// <summary>
		/// Event for INotifyPropertyChanged
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Event handler for INotifyPropertyChanged
		/// </summary>
		/// <param name="info">Property name for which to raise the event</param>
		private void NotifyPropertyChanged(String info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		#endregion

		/// <summary>
		/// Joins the non-empty parts as "Artist - Title - Album" and skips empty ones. The flag
		/// stays true until a part has been written. Artist "A", empty Title and Album "B" give "A
		/// - B". When all three are null or empty, the file path is returned.
		/// </summary>
		public override string ToString()
		{
			bool isEmpty = true;
			string text = string.Empty;
			if (!string.IsNullOrEmpty(this._Artist))
			{
				text = this.Artist;
				isEmpty = false;
			}
			if (!string.IsNullOrEmpty(this._Title))
			{
				if (isEmpty)
				{
					text = this.Title;
					isEmpty = false;
				}
				else
				{
					text = text + " - " + this.Title;
				}
			}
			if (!string.IsNullOrEmpty(this._Album))
			{
				if (isEmpty)
				{
					text = this.Album;
					isEmpty = false;
				}
				else text = text + " - " + this.Album;
			}
			if (isEmpty) text = this.PathFileName;
			return text;
		}
	}
}
