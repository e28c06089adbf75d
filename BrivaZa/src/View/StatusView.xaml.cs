using System.Windows.Controls;

namespace BrivaZa.View
{
    public partial class StatusView : UserControl
    {
        public StatusView()
        {
            // InitializeComponent loads this view's XAML; named controls exist only after it runs.
            InitializeComponent();
        }
    }
}
