/*
 * Tracks the track info loaded on a left and a right player. Whenever a deck is loaded, or a
 * deck's play or fading state changes, it works out again whether a fade-now is possible and
 * reports the result through Out_FadeNowIsPossible. In_FadeNow raises the fade event for whichever
 * deck is playing, checking the left deck first. The two TrackInfo fields are the shared state,
 * and this controller stays subscribed to PropertyChanged on each track while it is loaded.
 */
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;
using System;
using System.ComponentModel;

namespace ZENVAREX.BackEnd.Controllers
{
    public class FadeNowController
    {
        /// <summary>
        /// When both decks are playing, only the left deck's fade event fires; when neither is
        /// playing, no event fires. This method does not run the possibility check itself.
        /// </summary>
        public void In_FadeNow()
        {
            if (_LeftPlayerTrackInfo.CurrentPlayState == PlayStates.Playing)
                Out_LeftPlayerFadeNow(_LeftPlayerTrackInfo);
            else if (_RightPlayerTrackInfo.CurrentPlayState == PlayStates.Playing)
                Out_RightPlayerFadeNow(_RightPlayerTrackInfo);
        }

        public void In_LeftPlayerLoadedTrack(TrackInfo trackInfo)
        {
            // Detaching from the previous track first stops its later state changes from
            // triggering checks once it is no longer loaded; without this, a replaced track would
            // keep causing rechecks.
            if (_LeftPlayerTrackInfo != null)
                _LeftPlayerTrackInfo.PropertyChanged -= LeftPlayerTrackInfo_PropertyChanged;

            _LeftPlayerTrackInfo = trackInfo;

            // A null track leaves the deck empty, which makes the check below report false.
            if (trackInfo != null)
                _LeftPlayerTrackInfo.PropertyChanged += LeftPlayerTrackInfo_PropertyChanged;

            // The loaded track can change the answer, so the check runs at once rather than
            // waiting for a property change.
            CheckIfFadeNowIsPossible();
        }

        public void In_RightPlayerLoadedTrack(TrackInfo trackInfo)
        {
            if (_RightPlayerTrackInfo != null)
                _RightPlayerTrackInfo.PropertyChanged -= RightPlayerTrackInfo_PropertyChanged;

            _RightPlayerTrackInfo = trackInfo;

            if (trackInfo != null)
                _RightPlayerTrackInfo.PropertyChanged += RightPlayerTrackInfo_PropertyChanged;

            CheckIfFadeNowIsPossible();
        }

        private void LeftPlayerTrackInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only play-state and fading-state changes can alter the result, so changes to other
            // properties are ignored.
            if (e.PropertyName == "CurrentPlayState")
            {
                CheckIfFadeNowIsPossible();
            }
            else if (e.PropertyName == "CurrentFadingState")
            {
                CheckIfFadeNowIsPossible();
            }
        }

        public void RightPlayerTrackInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Mirrors the left-deck handler, so either deck's state change recomputes the same
            // shared result.
            if (e.PropertyName == "CurrentPlayState")
            {
                CheckIfFadeNowIsPossible();
            }
            else if (e.PropertyName == "CurrentFadingState")
            {
                CheckIfFadeNowIsPossible();
            }
        }

        /// <summary>
        /// A fade is possible only with both decks loaded and valid, neither deck fading in or
        /// fading out, and exactly one deck playing.
        /// </summary>
        private void CheckIfFadeNowIsPossible()
        {
            // Example: left Playing, right in any other play state and neither deck fading gives
            // true; both Playing, or neither Playing, gives false.
            if (_LeftPlayerTrackInfo == null || _RightPlayerTrackInfo == null)
                Out_FadeNowIsPossible(false);
            else if (_LeftPlayerTrackInfo.IsValid() && _RightPlayerTrackInfo.IsValid())
            {
                // A deck already fading in or fading out means a crossfade is under way.
                if (_LeftPlayerTrackInfo.CurrentFadingState == FadeStates.FadingOut || 
                    _LeftPlayerTrackInfo.CurrentFadingState == FadeStates.FadingIn)
                    Out_FadeNowIsPossible(false);
                else if (_RightPlayerTrackInfo.CurrentFadingState == FadeStates.FadingOut ||
                         _RightPlayerTrackInfo.CurrentFadingState == FadeStates.FadingIn)
                    Out_FadeNowIsPossible(false);
                else if (_LeftPlayerTrackInfo.CurrentPlayState == PlayStates.Playing && _RightPlayerTrackInfo.CurrentPlayState != PlayStates.Playing)
                    Out_FadeNowIsPossible(true);
                else if (_RightPlayerTrackInfo.CurrentPlayState == PlayStates.Playing && _LeftPlayerTrackInfo.CurrentPlayState != PlayStates.Playing)
                    Out_FadeNowIsPossible(true);
                else
                    Out_FadeNowIsPossible(false);
            }
            else
                Out_FadeNowIsPossible(false);
        }

        public event Action<TrackInfo> Out_LeftPlayerFadeNow;

        public event Action<TrackInfo> Out_RightPlayerFadeNow;

        public event Action<bool> Out_FadeNowIsPossible;

        /// <summary>
        /// Holds the currently loaded left track; it is null until a track is loaded or after null
        /// is loaded.
        /// </summary>
        private TrackInfo _LeftPlayerTrackInfo = null;

        private TrackInfo _RightPlayerTrackInfo = null;
    }
}
