/*
 * Lets the user tick languages from the full list of available languages and returns the ticked
 * ones as name-only list items. Assigning PreselectedStrings rebuilds LanguageItems through
 * LangHelper, marking the languages whose display names appear in the given list. The window binds
 * to itself, so the list it shows is LanguageItems. OK sets a positive DialogResult, and
 * GetSelectionList then reads the ticks.
 */
using Ellemex.Framework.UXLibrary.Controls;
using Ellemex.Recode.ViewModels;
using System.Windows;
using System.Collections.ObjectModel;

namespace Ellemex.Recode.Dialogs
{
    /// <summary>
    /// Interaktionslogik für DVDLanguageSelection.xaml
    /// </summary>
    public partial class DVDLanguageSelection : ToolWindow
    {
        public DVDLanguageSelection()
        {
            InitializeComponent();
            this.DataContext = this;
            // Assigning null still builds the full language list with nothing ticked, so
            // LanguageItems is filled before any caller sets preselections.
            PreselectedStrings = null;
        }

        private ObservableCollection<StringListItemWithDeleteButton> _preselectedStrings = null;
        public ObservableCollection<StringListItemWithDeleteButton> PreselectedStrings
        {
            set
            {
                _preselectedStrings = value;
                // Replacing the collection drops any ticks made in the previous one.
                _languageItems = LangHelper.CreateLanguageItems(_preselectedStrings);
            }
        }

        public ObservableCollection<StringListItemWithDeleteButton> GetSelectionList()
        {
            ObservableCollection<StringListItemWithDeleteButton> _selectedItems = new ObservableCollection<StringListItemWithDeleteButton>();            
            foreach (LanguageItem li in _languageItems)
            {
                // Only the language name is copied into each returned item.
                if (li.ItemIsSelected == true)
                {
                    StringListItemWithDeleteButton selItem = new StringListItemWithDeleteButton();
                    selItem.Name = li.LanguageName;
                    _selectedItems.Add(selItem);                    
                }                
            }
            return _selectedItems;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }
        
        ObservableCollection<LanguageItem> _languageItems = new ObservableCollection<LanguageItem>();
        public ObservableCollection<LanguageItem> LanguageItems
        {
            get
            {
                return _languageItems;
            }
        }
    }
}
