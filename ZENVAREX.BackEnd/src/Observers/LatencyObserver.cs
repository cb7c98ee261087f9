/*
 * On Initialize, subscribes to AppConfig.Instance.PropertyChanged and applies the integer Latency
 * setting through a new BassWrapper whenever that setting changes.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;
using System.ComponentModel;

namespace ZENVAREX.BackEnd.Observers
{
    public class LatencyObserver : IInitialize
    {
        public void Initialize(object args)
        {
            AppConfig.Instance.PropertyChanged += AppConfig_PropertyChanged;
        }

        // Latency changed => apply new latency
        private void AppConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property names are ignored. The new value is re-read from AppConfig, because
            // the event args carry only the property name.
            if (e.PropertyName == "Latency")
            {
                var bassWrapper = new BassWrapper();
                bassWrapper.SetLatency("LatencyObserver.AppConfig_PropertyChanged", AppConfig.Instance.GetValueToInt("Latency"));
            }
        }

    }
}
