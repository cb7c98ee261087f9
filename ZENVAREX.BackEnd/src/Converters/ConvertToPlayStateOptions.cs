/*
 * Forwards the PlayStateOptionsInstance of either a MonitorOptions or a SinglePlayerOptions to
 * DefaultOutputPin subscribers.
 */
using System;

using ZENVAREX.Contracts.Controls;

namespace ZENVAREX.BackEnd.Converters
{
   public class ConvertToPlayStateOptions
   {
      /// <summary>
      /// Raised without a null check, so a handler must be attached before either method is called.
      /// </summary>
      public event Action<PlayStateOptions> DefaultOutputPin;

      public void MonitorOptionsInstance(MonitorOptions options)
      {
         this.DefaultOutputPin(options.PlayStateOptionsInstance);
      }
      public void SinglePlayerOptionsInstance(SinglePlayerOptions options)
      {
         this.DefaultOutputPin(options.PlayStateOptionsInstance);
      }
   }
}
