/*
 * Pairs a song's information with its audio stream handle, waveform, bitmap, pre-amplifier and
 * processing state, and republishes change notifications for binding. Changes raised by the
 * wrapped SongInfo are relayed as this object's own PropertyChanged with a "SongInfo." prefix.
 * That subscription follows whichever SongInfo is currently assigned. The Bitmap and state setters
 * raise an event only when the new value differs from the stored one.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using ZENVAREX.Contracts.Enumerations;
using Un4seen.Bass.Misc;

namespace ZENVAREX.Contracts.DataTypes
{
    /// <summary>Bass stream information class</summary>
    public class BassInfo : INotifyPropertyChanged
    {
        #region - Private Attributes -
        private SongInfo _SongInfo;
        private BitmapImage _Bitmap;
        private BassInfoState _BassInfoState;
        #endregion
        #region - Constructor -
         
        /// <summary>Returns the song information</summary>
        public SongInfo SongInfoInstance 
        {   get { return _SongInfo; }
            // The handler is moved from the old SongInfo to the new one, so only the current
            // instance is relayed; without the unsubscribe, the old one would keep raising events
            // through this object.
            set 
            {   if (_SongInfo != value)
                {   if (_SongInfo != null) _SongInfo.PropertyChanged -= SongInfo_PropertyChanged;
                    _SongInfo = value;
                    if (_SongInfo != null) _SongInfo.PropertyChanged += SongInfo_PropertyChanged;
                    // Raised under the name "SongInfo", not under the property name
                    // SongInfoInstance.
                    NotifyPropertyChanged("SongInfo");
                }
            }
        }

        /// <summary>Returns the bass stream identifier</summary>
        public int Stream {get; set;}

        /// <summary>Returns the bass wave form object</summary>
        public WaveForm BassWaveForm {get; set;}

        /// <summary>Returns the bass bitmap object</summary>
        public BitmapImage Bitmap 
        {   get { return _Bitmap; }
            set 
            {   if (_Bitmap != value)
                {   _Bitmap = value;
                    NotifyPropertyChanged("Bitmap");
                }
            }
        }
        
        /// <summary>Returns the DSP_Gain object (pre-amplifier)</summary>
        public DSP_Gain PreGainAmplifier {get; set;}

        /// <summary>Returns member cancel</summary>
        public bool Cancel {get; set;}

        /// <summary>Returns the state</summary>
        public BassInfoState BassInfoState
        {   get { return _BassInfoState; }
            set 
            {   if (_BassInfoState != value)
                {   _BassInfoState = value;
                    NotifyPropertyChanged("BassInfoState");
                }
            }
        }
        

        /// <summary>Initializes a new instance of the BassInfo class</summary>
        public BassInfo ( SongInfo songInfo, int streamID) 
        {   _SongInfo = songInfo;
            // songInfo must not be null, because the subscription dereferences it. The field is
            // set directly, so no "SongInfo" notification is raised during construction.
            _SongInfo.PropertyChanged += new PropertyChangedEventHandler(SongInfo_PropertyChanged);
            Stream = streamID;
            Cancel = false;
            // Set through the field, so no BassInfoState notification is raised for the initial
            // value.
            _BassInfoState = BassInfoState.IsInitial;
        }

        /// <summary>Destructor</summary>
        ~BassInfo ( )
        {   BassWaveForm = null;
        }
        #endregion 

        #region - Handle PropertyChanged Event from Song Info-
        /// <summary>
        /// A change of property P on the SongInfo reaches listeners of this object as "SongInfo.P".
        /// </summary>
        private void SongInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {   NotifyPropertyChanged("SongInfo." + e.PropertyName);
        }
        #endregion
        #region - Notify PropertyChanged -
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {   if (this.PropertyChanged != null)
            {   this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
    }
}
