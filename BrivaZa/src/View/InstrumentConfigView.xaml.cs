using System.Windows.Controls;

namespace BrivaZa.View
{
    public partial class InstrumentConfigView : UserControl
    {
        public InstrumentConfigView()
        {
            // InitializeComponent loads this view's XAML; named controls exist only after it runs.
            InitializeComponent();
        }
    }
}
