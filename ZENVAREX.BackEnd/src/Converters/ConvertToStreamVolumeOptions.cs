/*
 * Forwards the StreamVolumeOptionsInstance of either a MonitorOptions or a SinglePlayerOptions to
 * DefaultOutputPin subscribers.
 */
using System;

using ZENVAREX.Contracts.Controls;

namespace ZENVAREX.BackEnd.Converters
{
   public class ConvertToStreamVolumeOptions
   {
      /// <summary>
      /// Raised without a null check, so a handler must be attached before either method is called.
      /// </summary>
      public event Action<StreamVolumeOptions> DefaultOutputPin;

      public void MonitorOptionsInstance(MonitorOptions options)
      {
         this.DefaultOutputPin(options.StreamVolumeOptionsInstance);
      }
      public void SinglePlayerOptionsInstance(SinglePlayerOptions options)
      {
         this.DefaultOutputPin(options.StreamVolumeOptionsInstance);
      }
   }

}
