/*
 * Forwards the PositionOptionsInstance of either a MonitorOptions or a SinglePlayerOptions to
 * DefaultOutputPin subscribers.
 */
using System;

using ZENVAREX.Contracts.Controls;

namespace ZENVAREX.BackEnd.Converters
{
   public class ConvertToPositionOptions
   {
      /// <summary>
      /// Raised without a null check, so a handler must be attached before either method is called.
      /// </summary>
      public event Action<PositionOptions> DefaultOutputPin;

      public void MonitorOptionsInstance(MonitorOptions options)
      {
         this.DefaultOutputPin(options.PositionOptionsInstance);
      }
      public void SinglePlayerOptionsInstance(SinglePlayerOptions options)
      {
         this.DefaultOutputPin(options.PositionOptionsInstance);
      }
   }
}
