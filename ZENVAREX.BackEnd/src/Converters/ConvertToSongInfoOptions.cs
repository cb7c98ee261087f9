/*
 * Forwards a SinglePlayerOptions' SongInfoOptionsInstance to DefaultOutputPin, which must have a
 * handler attached first.
 */
using System;

using ZENVAREX.Contracts.Controls;

namespace ZENVAREX.BackEnd.Converters
{
  public class ConvertToSongInfoOptions
  {
      public event Action<SongInfoOptions> DefaultOutputPin;

      public void SinglePlayerOptionsInstance(SinglePlayerOptions options)
      {
          this.DefaultOutputPin(options.SongInfoOptionsInstance);
      }
   }

}
