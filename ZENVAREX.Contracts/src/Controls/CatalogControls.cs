/*
 * Gathers references to ten WPF objects (five buttons, a text block, a filter text box, two list
 * boxes and a grid column definition) into one object so they can be handed on together. Each
 * property only stores or returns its backing field, with no checks, copies or change events, so a
 * reference stays null until it is set.
 */
using System.Windows.Controls;

namespace ZENVAREX.Contracts.Controls
{
    public class CatalogControls
    {
        #region Private label fields

        /// <summary>
        /// All fields start null, and this class never creates controls itself; it only keeps the
        /// references it is given.
        /// </summary>
        private Button _appendFromCatalogItemsToWaitListButton;

        private Button _catalogInfoNewButton;

        private Button _catalogSortOrderButton;

        private Button _catalogSortByPreviousButton;

        private Button _catalogSortByNextButton;

        private TextBlock _catalogInfoTextBlock;

        private TextBox _catalogItemsFilterTextBox;

        private ListBox _catalogItemsListBox;

        /// <summary>
        /// Unlike the other fields, this holds a layout definition rather than a control, but it is
        /// stored the same way.
        /// </summary>
        private ColumnDefinition _gridColumnDefinition;

        private ListBox _rootFolderListBox;

        #endregion Private label fields

        #region Public properties
        public Button AppendFromCatalogItemsToWaitListButton
        {
            get { return _appendFromCatalogItemsToWaitListButton; }
            // The setter raises no change notice because the class does not implement
            // INotifyPropertyChanged, so a binding on this property would not see a new reference.
            set
            {
                _appendFromCatalogItemsToWaitListButton = value;
            }
        }

        public Button CatalogInfoNewButton
        {
            get { return _catalogInfoNewButton; }
            set { _catalogInfoNewButton = value; }
        }

        public Button CatalogSortOrderButton
        {
            get { return _catalogSortOrderButton; }
            set { _catalogSortOrderButton = value; }
        }

        public Button CatalogSortByPreviousButton
        {
            get { return _catalogSortByPreviousButton; }
            set { _catalogSortByPreviousButton = value; }
        }

        public Button CatalogSortByNextButton
        {
            get { return _catalogSortByNextButton; }
            set { _catalogSortByNextButton = value; }
        }

        public TextBlock CatalogInfoTextBlock
        {
            get { return _catalogInfoTextBlock; }
            set
            {
                _catalogInfoTextBlock = value;
            }
        }

        public TextBox CatalogItemsFilterTextBox
        {
            get { return _catalogItemsFilterTextBox; }
            set
            {
                _catalogItemsFilterTextBox = value;
            }
        }

        public ListBox CatalogItemsListBox
        {
            get { return _catalogItemsListBox; }
            set
            {
                _catalogItemsListBox = value;
            }
        }

        public ColumnDefinition GridColumnDefinition
        {
            get { return _gridColumnDefinition; }
            set
            {
                _gridColumnDefinition = value;
            }
        }

        public ListBox RootFolderListBox
        {
            get { return _rootFolderListBox; }
            set
            {
                _rootFolderListBox = value;
            }
        }

        #endregion Public properties
    }
}
