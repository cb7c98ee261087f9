/*
 * Offers the "Day" and "Night" skins in a combo box, restores the saved choice at start-up and
 * applies it. Each new selection is saved to the config and applied immediately by loading that
 * skin's SkinStyle.xaml, from the Skins folder beside the entry assembly, as the application's
 * only merged resource dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Presenters
{
    public class SkinPresenter : IInitialize
    {
        private UIControls _UIControls;
        private string _AppPath = null;

        // ########################################### IInitialize ###########################################

        public void Initialize(object args)
        {
            _UIControls = (UIControls)args;

            List<string> skinList = new List<string>();
            skinList.Add("Day");
            skinList.Add("Night");
            _UIControls.SkinComboBox.ItemsSource = skinList;

            string selectedSkin = AppConfig.Instance.GetValueAsString("Skin");
            // The selection is made before the handler is attached, so start-up does not write the
            // config back; a saved name not in the list selects nothing but is still passed to
            // SetSkin.
            _UIControls.SkinComboBox.SelectedItem = selectedSkin;
            _UIControls.SkinComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(comboBoxSkin_SelectionChanged);
            // SetSkin builds its path from this value, so it must be set before the first SetSkin
            // call.
            _AppPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            
            SetSkin(selectedSkin);
        }

        private void comboBoxSkin_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string selectedSkin = _UIControls.SkinComboBox.SelectedItem.ToString();
            AppConfig.Instance.SetValue("Skin", selectedSkin);
            SetSkin(selectedSkin);
        }

        private void SetSkin(string skinName)
        {
            // For example, "Night" gives <application folder>\Skins\Night\SkinStyle.xaml.
            string tPathToSkin = Path.Combine(_AppPath, "Skins", skinName, "SkinStyle.xaml");
            System.Windows.ResourceDictionary tResourceDictionary = new System.Windows.ResourceDictionary();
            tResourceDictionary.Source = new Uri(tPathToSkin);
            // Clearing first removes every merged dictionary, including the previous skin, so
            // styles from two skins never mix.
            System.Windows.Application.Current.Resources.MergedDictionaries.Clear();
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(tResourceDictionary);
        }
    }
}
