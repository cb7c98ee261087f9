/*
 * Sorts the catalog list box with three buttons. Next and Previous cycle through a fixed list of
 * sort keys, and the middle button both shows the current key and toggles the direction. The
 * current key lives in that button's Content and is saved in AppConfig under
 * "CatalogListBoxSortValue". The direction lives in _Ascending and resets to ascending whenever
 * the key changes. Each key change also swaps the list box's item template for one taken from the
 * window's resources, and every sort replaces the list's SortDescriptions with a single entry.
 */
namespace ZENVAREX.BackEnd.Presenters
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using AD4.AppDesigner.Core.Interfaces;
    using Contracts.Controls;
    using Contracts.DataTypes;
    using Wpf.HelperLibrary.Utils;


    //AD4.AppDesigner.Core
    public class CatalogItemSortPresenter : IInitialize
    {
        /// <summary>
        /// Sort keys in cycling order; each is used as a property name in a SortDescription, so it
        /// must name a property of the listed items.
        /// </summary>
        private List<string> _SortValues = null;
        /// <summary>
        /// Current direction; it is not saved, so Initialize always starts ascending.
        /// </summary>
        private bool _Ascending;

        //The only dependencies
        private Button _NextSortOrderButton = null;
        private Button _SortOrderButton = null;
        private Button _PreviousSortOrderButton = null;
        private ListBox _CatalogItemsListBox = null;

        //The only instance the UI controls are visible in
        public void Initialize(object args)
        {
            UIControls uiControls = (UIControls)args;

            _NextSortOrderButton = uiControls.CatalogAreaControls.CatalogSortByNextButton;
            _PreviousSortOrderButton = uiControls.CatalogAreaControls.CatalogSortByPreviousButton;
            _SortOrderButton = uiControls.CatalogAreaControls.CatalogSortOrderButton;
            _CatalogItemsListBox = uiControls.CatalogAreaControls.CatalogItemsListBox;

            // The order of these adds defines the Next and Previous sequence.
            _SortValues = new List<string>();
            _SortValues.Add("Title");
            _SortValues.Add("Artist");
            _SortValues.Add("Album");
            _SortValues.Add("Duration");
            _SortValues.Add("Genre");
            _SortValues.Add("Year");
            _SortValues.Add("BeatsPerMinute");

            //Wire up eventhandlers
            _NextSortOrderButton.Click +=
                new System.Windows.RoutedEventHandler(
                buttonCatalogSortNext_Click);

            _SortOrderButton.Click +=
                new System.Windows.RoutedEventHandler(
                    buttonCatalogSortOrder_Click);

            _PreviousSortOrderButton.Click +=
                new System.Windows.RoutedEventHandler(
                    buttonCatalogSortPrevious_Click);

            //Initial sorting (sometimes it does and sometimes it does not)...
            string sortValue = AppConfig.Instance.GetValueAsString("CatalogListBoxSortValue");
            // The stored value is used as it is; if it is not in _SortValues, IndexOf later
            // returns -1.
            _SortOrderButton.Content = sortValue;
            _Ascending = true;
            ApplyDataTemplate(sortValue);
            ApplySort(sortValue, true);
        }

        private void buttonCatalogSortNext_Click(object sender,
            RoutedEventArgs e)
        {
            string sortValue = _SortOrderButton.Content.ToString();
            // With an unknown key, IndexOf gives -1, so Next lands on index 0, which is Title.
            int index = _SortValues.IndexOf(sortValue);
            index++;
            // Wraps around: from BeatsPerMinute at index 6, index 7 reaches Count 7 and becomes 0,
            // which is Title.
            if (index >= _SortValues.Count) index = 0;
            sortValue = _SortValues[index];
            // Saving the key lets the next Initialize restore it.
            AppConfig.Instance.SetValue("CatalogListBoxSortValue", sortValue);
            _SortOrderButton.Content = sortValue;
            _Ascending = true;

            ApplyDataTemplate(sortValue);
            ApplySort(sortValue, _Ascending);
        }

        private void buttonCatalogSortOrder_Click(object sender,
            System.Windows.RoutedEventArgs e)
        {
            string sortValue = _SortOrderButton.Content.ToString();
            // Flips only the direction; the key and template stay, and nothing is saved.
            _Ascending = !_Ascending;
            ApplySort(sortValue, _Ascending);
        }

        private void buttonCatalogSortPrevious_Click(object sender,
            RoutedEventArgs e)
        {
            string sortValue = _SortOrderButton.Content.ToString();
            int index = _SortValues.IndexOf(sortValue);
            index--;
            // Wraps around: from Title at index 0, index -1 becomes 6, which is BeatsPerMinute. An
            // unknown key (-1 to -2) ends up there too.
            if (index < 0) index = _SortValues.Count - 1;
            sortValue = _SortValues[index];
            AppConfig.Instance.SetValue("CatalogListBoxSortValue", sortValue);
            _SortOrderButton.Content = sortValue;
            _Ascending = true;

            ApplyDataTemplate(sortValue);
            ApplySort(sortValue, _Ascending);
        }

        private void ApplyDataTemplate(string value)
        {
            // Walks up the visual tree to the Window that holds the resources; if there is none
            // yet, the current template is kept. FindResource throws if a key is missing.
            Window w = VisualTreeHelperEx.GetParentOfT<Window>(_SortOrderButton);
            if (w != null)
            {
                // Duration and BeatsPerMinute have no template of their own and fall through to
                // the title template.
                DataTemplate dataTemplate;
                /*
                <Window.Resources>
                    <DataTemplate x:Key="CatalogTitleSortTemplate">
                XAML.OnInitialize finds _SortOrderButton of type Button
                
                Then queries the GrandParent of type Window for the Key resources of this templates
                and assigns it to _CatalogItemsListBox.ItemTemplate of type ListBox
                */
                if (value == "Title")
                    dataTemplate = (DataTemplate)w.FindResource("CatalogTitleSortTemplate");
                else if (value == "Artist")
                    dataTemplate = (DataTemplate)w.FindResource("CatalogArtistSortTemplate");
                else if (value == "Album")
                    dataTemplate = (DataTemplate)w.FindResource("CatalogAlbumSortTemplate");
                else if (value == "Genre")
                    dataTemplate = (DataTemplate)w.FindResource("CatalogGenreSortTemplate");
               else if (value == "Year")
                    dataTemplate = (DataTemplate)w.FindResource("CatalogYearSortTemplate");
                else
                    dataTemplate = (DataTemplate)w.FindResource("CatalogTitleSortTemplate");

                _CatalogItemsListBox.ItemTemplate = dataTemplate;
            }
        }
        private void ApplySort(string value, bool ascending)
        {
            // Clearing first keeps exactly one sort key active at a time.
            _CatalogItemsListBox.Items.SortDescriptions.Clear();

            if (ascending)
            {
                _CatalogItemsListBox.Items.SortDescriptions.Add(
                    new SortDescription(value,
                        ListSortDirection.Ascending));
            }
            else
            {
                _CatalogItemsListBox.Items.SortDescriptions.Add(
                    new SortDescription(value,
                    ListSortDirection.Descending));
            }
        }
    }
}
