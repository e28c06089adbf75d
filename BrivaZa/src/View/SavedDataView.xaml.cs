using System.Windows;
using System.Windows.Controls;
using BrivaZa.ViewModel;

namespace BrivaZa.View
{
    public partial class SavedDataView : UserControl
    {
        public SavedDataView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A tree view's selected item can't be bound, so it is handed to the view model here.
        /// </summary>
        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            ((SavedDataViewModel)DataContext).SelectedTreeItem = e.NewValue as Node;
        }
    }
}
