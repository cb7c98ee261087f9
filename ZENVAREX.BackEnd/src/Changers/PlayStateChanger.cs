/*
 * Carries out a Play, Pause or Stop command on a track's BASS stream and records the resulting
 * play state on the track. Pause and Stop both clear FadeInDone, so the next Play after either of
 * them takes the fade-aware path instead of a plain resume. Tracks that are null or fail IsValid
 * are ignored.
 */
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;
using Un4seen.Bass;

namespace ZENVAREX.BackEnd.Changers
{
    public class PlayStateChanger
    {
        /// <summary>
        /// Change play state of player or monitor
        /// </summary>
        /// <param name="playCommand">Play, Stop or Pause</param>
        /// <param name="trackInfo">Track whose play state is changed</param>
        public void In_ChangePlayState(PlayCommands playCommand, TrackInfo trackInfo)
        {
            #region Check incoming arguments

            if (trackInfo == null || !trackInfo.IsValid())
                return;

            #endregion
            switch (playCommand)
            {
                case PlayCommands.Play:
                    // Plain resume applies only to a stream that BASS reports as paused and whose
                    // fade-in already finished; its volume is left as it was.
                    BASSActive activeState = Bass.BASS_ChannelIsActive(trackInfo.BassInfoInstance.Stream);
                    if (activeState == BASSActive.BASS_ACTIVE_PAUSED && trackInfo.FadeInDone)
                    {
                        Bass.BASS_ChannelPlay(trackInfo.BassInfoInstance.Stream, false);
                        trackInfo.CurrentPlayState = PlayStates.Playing;
                    }
                    else
                    {
                        // A zero stream handle means there is no stream, so nothing is played and
                        // the play state stays unchanged.
                        if (trackInfo.BassInfoInstance.Stream != 0)
                        {
                            // Converts the configured seconds to milliseconds, e.g. 2.5 becomes
                            // 2500; Convert.ToInt32 rounds rather than truncating.
                            int crossFadeTime = System.Convert.ToInt32(AppConfig.Instance.GetValueAsDouble("PlayerCrossFadeTime") * 1000);
                            if (trackInfo.CurrentFadingState == FadeStates.FadingIn)
                            {
                                // Starting from silence and sliding to full volume over the
                                // cross-fade time produces the fade-in; the slide runs while the
                                // channel plays.
                                Bass.BASS_ChannelSetAttribute(trackInfo.BassInfoInstance.Stream, BASSAttribute.BASS_ATTRIB_VOL, 0);
                                Bass.BASS_ChannelSlideAttribute(trackInfo.BassInfoInstance.Stream, BASSAttribute.BASS_ATTRIB_VOL, 1.00f, crossFadeTime);
                            }
                            // Passing false for restart continues from the current position, so a
                            // Stop that rewound to 0 starts from the beginning.
                            Bass.BASS_ChannelPlay(trackInfo.BassInfoInstance.Stream, false);
                            trackInfo.CurrentPlayState = PlayStates.Playing;
                        }
                    }
                    break;
                case PlayCommands.Pause:
                    Bass.BASS_ChannelPause(trackInfo.BassInfoInstance.Stream);
                    trackInfo.CurrentPlayState = PlayStates.Paused;
                    trackInfo.FadeInDone = false;
                    break;
                case PlayCommands.Stop:
                    Bass.BASS_ChannelStop(trackInfo.BassInfoInstance.Stream);
                    trackInfo.CurrentPlayState = PlayStates.Stopped;
                    trackInfo.FadeInDone = false;
                    // Rewinding after stopping is what makes Stop differ from Pause on the next
                    // Play.
                    Bass.BASS_ChannelSetPosition(trackInfo.BassInfoInstance.Stream, 0);
                    break;
                default:
                    throw new System.NotImplementedException("BassManager.In_ChangePlayState: This is not possible!");
            }
        }
    }
}
