using System.Windows.Controls;

namespace BrivaZa.View
{
    public partial class CalibrationView : UserControl
    {
        public CalibrationView()
        {
            // InitializeComponent loads this view's XAML; named controls exist only after it runs.
            InitializeComponent();
        }
    }
}
