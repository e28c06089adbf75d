using System.Windows.Controls;

namespace BrivaZa.View
{
    public partial class InstalledSensorsView : UserControl
    {
        public InstalledSensorsView()
        {
            // InitializeComponent loads this view's XAML; named controls exist only after it runs.
            InitializeComponent();
        }
    }
}
