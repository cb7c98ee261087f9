/*
 * Holds the playback status of one track around a BassInfo object and reports changes for data
 * binding. Each status setter raises PropertyChanged only when the value actually differs. Changes
 * inside the wrapped BassInfo are re-raised with a "BassInfo." prefix, so a listener on the track
 * sees them too. IsValid and ToString read through BassInfoInstance to its song data and handle a
 * missing BassInfo or song.
 */
using ZENVAREX.Contracts.Enumerations;
using System;
using System.ComponentModel;

namespace ZENVAREX.Contracts.DataTypes
{
	/// <summary>
	/// Class to store status info of a song played by either stream
	/// </summary>
	public class TrackInfo : INotifyPropertyChanged
	{
		#region Private variables

		private bool _FadeInDone = false;
		private PlayStates _CurrentPlayState;
		private FadeStates _CurrentFadingState;
		private PlaybackDevices _PlaybackDevice;

		#endregion

		/// <summary>
		/// Set only by the constructor and may be null; in that case no forwarding is wired and the
		/// state fields keep their enum defaults.
		/// </summary>
		public BassInfo BassInfoInstance { get; private set; }

		#region Properties

		/// <summary>
		/// Indicates if Fade In is done
		/// </summary>
		public bool FadeInDone
		{
			get { return _FadeInDone; }
			set
			{
				if (_FadeInDone != value)
				{
					_FadeInDone = value;
					NotifyPropertyChanged("FadeInDone");
				}
			}
		}

		/// <summary>
		/// The play state
		/// </summary>
		public PlayStates CurrentPlayState
		{
			get { return _CurrentPlayState; }
			set
			{
				if (_CurrentPlayState != value)
				{
					_CurrentPlayState = value;
					NotifyPropertyChanged("CurrentPlayState");
				}
			}
		}

		public FadeStates CurrentFadingState
		{
			get { return _CurrentFadingState; }
			set
			{
				if (_CurrentFadingState != value)
				{
					_CurrentFadingState = value;
					NotifyPropertyChanged("CurrentFadingState");
				}
			}
		}

		/// <summary>
		/// PlaybackDevice
		/// </summary>
		public PlaybackDevices PlaybackDevice
		{
			get { return _PlaybackDevice; }
			set
			{
				if (_PlaybackDevice != value)
				{
					_PlaybackDevice = value;
					NotifyPropertyChanged("PlaybackDevice");
				}
			}
		}

		/// <summary>
		/// Plain auto-property: unlike the other properties, changing it raises no PropertyChanged.
		/// </summary>
		public float CurrentStreamVolume { get; set; }


		#endregion

		#region Constructor

		public TrackInfo(BassInfo bassInfo)
		{
			BassInfoInstance = bassInfo;
			if (bassInfo != null)
			{
				BassInfoInstance.PropertyChanged += BassInfoInstance_PropertyChanged;

				_CurrentPlayState = PlayStates.Loaded;
				// Goes through the setter, but no handler can be attached yet inside the
				// constructor, so the event reaches no listener.
				CurrentFadingState = FadeStates.NoFading;
				_FadeInDone = false;
			}
		}
		#endregion
	
		#region private methods

		private void BassInfoInstance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			NotifyPropertyChanged("BassInfo." + e.PropertyName);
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

		public override string ToString()
		{
			if (BassInfoInstance == null || BassInfoInstance.SongInfoInstance == null) return "(NO SONG!)";
			else return BassInfoInstance.SongInfoInstance.ToString();
		}
		public bool IsValid()
		{
			// The checks run in order so that each later one can dereference what the earlier ones
			// proved non-null; a Stream of 0 or a null or empty file path also makes the track
			// invalid.
			if (BassInfoInstance == null) return false;
			else if (BassInfoInstance.Stream == 0) return false;
			else if (BassInfoInstance.SongInfoInstance == null) return false;
			else if (String.IsNullOrEmpty(BassInfoInstance.SongInfoInstance.PathFileName)) return false;
			else return true;
		}
	}
}
