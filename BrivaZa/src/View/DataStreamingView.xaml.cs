using System.Windows.Controls;

namespace BrivaZa.View
{
    public partial class DataStreamingView : UserControl
    {
        public DataStreamingView()
        {
            // InitializeComponent loads this view's XAML; named controls exist only after it runs.
            InitializeComponent();
        }
    }
}
