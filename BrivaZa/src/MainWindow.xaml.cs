using System.Windows;

namespace BrivaZa
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // Named elements from the XAML are null until this runs.
            InitializeComponent();
        }
    }
}
