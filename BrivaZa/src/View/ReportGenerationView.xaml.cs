using System.Windows.Controls;

namespace BrivaZa.View
{
    public partial class ReportGenerationView : UserControl
    {
        public ReportGenerationView()
        {
            // InitializeComponent loads this view's XAML; named controls exist only after it runs.
            InitializeComponent();
        }
    }
}
