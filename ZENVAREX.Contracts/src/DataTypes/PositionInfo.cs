using System;
using System.ComponentModel;

namespace ZENVAREX.Contracts.DataTypes
{
	/// <summary>
	/// Stores a position in a song, both in bytes and in seconds
	/// </summary>
	public class PositionInfo : INotifyPropertyChanged
	{
		#region Private members

		/// <summary>
		/// Position in bytes
		/// </summary>
		private long _InBytes;
		/// <summary>
		/// Position in seconds
		/// </summary>
		private double _InSeconds;

		#endregion

		#region Public methods

		/// <summary>
		/// Position in bytes
		/// </summary>
		public long InBytes
		{
			get { return _InBytes; }
			// InBytes and InSeconds are stored independently. Setting one never updates the other,
			// so callers must keep them in step.
			set
			{
				if (_InBytes != value)
				{
					_InBytes = value;
					NotifyPropertyChanged("InBytes");
				}
			}
		}

		/// <summary>
		/// Position in seconds
		/// </summary>
		public double InSeconds
		{
			get { return _InSeconds; }
			set
			{
				// This is an exact comparison, so any difference in the double raises the event.
				if (_InSeconds != value)
				{
					_InSeconds = value;
					NotifyPropertyChanged("InSeconds");
				}
			}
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
			// The event is null while nobody is subscribed.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		#endregion
	}
}
