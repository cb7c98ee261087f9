/*
 * Holds string-keyed configuration values and a named set of bitmap images for the application.
 * The typed read and write helpers all go through the one string store. The most recently
 * constructed instance is reachable through the static Instance field. Setters raise
 * PropertyChanged only when a stored value actually changes, and they use the config key itself as
 * the property name, so bindings can observe single settings. A key must exist before SetValue or
 * any Get method is used with it, and AddNewValue is the only way to add one after construction.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using ZENVAREX.Contracts.Interfaces;

namespace ZENVAREX.Contracts.DataTypes
{
    /// <summary>DJ Player - Application configuration, that stores the config values and bitmap images</summary>
    public class AppConfig : INotifyPropertyChanged
    {
        #region - Public Attributes -
        /// <summary>
        /// Assigned in the constructor, so it refers to whichever AppConfig was created last and
        /// stays null until one is.
        /// </summary>
        public static AppConfig Instance = null;

        private Dictionary<string,BitmapImage> _BitmapImages;
        /// <summary>
        /// Replacing the whole dictionary raises PropertyChanged for "BitmapImages"; adding or
        /// removing entries inside it raises nothing.
        /// </summary>
        public Dictionary<string, BitmapImage> BitmapImages  { 
            get { return _BitmapImages; }
            set { _BitmapImages = value; NotifyPropertyChanged("BitmapImages"); }
        }

        /// <summary>Gets the MessageLogger</summary>
        public ILogger MessageLogger { get; private set; }

        #endregion
        #region - Constructor - 
        /// <summary>
        /// The dictionaries are kept by reference, so AddNewValue and SetValue also change the
        /// caller's dictionary, and the caller's later edits are seen here. The BitmapImages
        /// notification raised in this constructor reaches no handler, since none can be attached
        /// yet.
        /// </summary>
        public AppConfig (ILogger messageLogger, Dictionary<string,string> configValues, Dictionary<string,BitmapImage> bitmapImages)
        {   Instance = this;
            MessageLogger = messageLogger;           
            _ConfigValues = configValues;
            BitmapImages = bitmapImages;
        }

        /// <summary>
        /// Supplied by the caller, so key lookups use whatever comparer that dictionary was built
        /// with.
        /// </summary>
        private Dictionary<string, string> _ConfigValues;
        
        #endregion
        #region - Helper Methods - Read Attributes

        /// <summary>Returns the value of the attribute as a string</summary>
        public string GetValueAsString(string parameter)
        {   if (_ConfigValues.ContainsKey(parameter)) return _ConfigValues[parameter];
            else
                throw new ArgumentOutOfRangeException("name", "AppConfig: Unknown config name '" + parameter + "'");
        }

        /// <summary>Returns the value of the attribute as a boolean</summary>
        public Boolean GetValueAsBoolean(string parameter)
        {   return Boolean.Parse(GetValueAsString(parameter));
        }

        /// <summary>Returns the value of the attribute as an int</summary>
        public int GetValueToInt(string parameter)
        {   return Int32.Parse(GetValueAsString(parameter));
        }

        /// <summary>
        /// Doubles are stored as hundredths, matching SetValue(double): 0.75 is written as "75" and
        /// read back as 0.75. Anything past two decimals is lost on write, because "F0" rounds, so
        /// 0.123 is stored as "12" and reads back as 0.12.
        /// </summary>
        public double GetValueAsDouble(string parameter)
        {   return Double.Parse(GetValueAsString(parameter)) / 100;
        }

        #endregion 
        #region - Helper Methods - Read & Write Attributes
        /// <summary>Add a new config value</summary>
        public void AddNewValue(string parameter, string value) 
        {   if (!_ConfigValues.ContainsKey(parameter))
            {   _ConfigValues.Add(parameter, value);
            } else
                throw new ArgumentOutOfRangeException("parameter",  "AppConfig.AddNewValue: Duplicate parameter name '" + parameter + "'");
        }

        /// <summary>Update an existing config value</summary>
        public void SetValue(string parameter, String value)
        {   if (_ConfigValues.ContainsKey(parameter))
            {   string currentValue = _ConfigValues[parameter];
                // Writing an unchanged value is skipped, so a no-op write raises no notification.
                if (currentValue != value)
                {   _ConfigValues[parameter] = value;
                    // Listeners receive the config key here rather than a property name of this
                    // class.
                    NotifyPropertyChanged(parameter);
                }
            }
            else
                throw new ArgumentOutOfRangeException("name", "AppConfig: Unknown config name '" + parameter + "'");
        }

        /// <summary>Update an existing config value</summary>
        public void SetValue(string parameter, Boolean value)
        {   SetValue(parameter, value.ToString());            
        }

        /// <summary>Update an existing config value</summary>
        public void SetValue(string parameter, int value)
        {   SetValue(parameter, value.ToString());            
        }

        /// <summary>Update an existing config value</summary>
        public void SetValue(string parameter, double value)
        {   SetValue(parameter, (value * 100).ToString("F0"));
        }
        #endregion
        #region - Private Methods - 

        /// <summary>NotifyPropertyChanged</summary>
        private void NotifyPropertyChanged(String info)
        {   if (PropertyChanged != null)
            {   PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
        #region - PropertyChanged Event-Handler
        /// <summary>DataContext changed event-handler</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
