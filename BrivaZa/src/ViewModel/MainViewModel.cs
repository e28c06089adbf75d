/*
 * View model for the main window that holds the localized captions of six tabs and one flag for
 * whether the tabs are enabled. SetLanguageStrings fills the captions from LocRM, and every setter
 * hands its own name as a string to the base class Set. Any property change on the shared
 * transport re-derives the enabled flag from its FirmwareUpdate state, and Cleanup stops the
 * transport before the base cleanup runs.
 */
using BrivaZa.Model;
using System.ComponentModel;

namespace BrivaZa.ViewModel
{
    public class MainViewModel : BrivaZaViewModelBase
    {
        #region private member variables
        private string m_sDataStreamTabLabel;
        private string m_sReportTabLabel;
        private string m_sSavedDataTabLabel;
        private string m_sCalTabLabel;
        private string m_sConfigTabLabel;
        private string m_sStatusTabLabel;

		/// <summary>
		/// Backs TabsEnabled and is the inverse of Transport.FirmwareUpdate, as last seen at a
		/// transport property change.
		/// </summary>
		private bool m_bTabsEnabled;
		#endregion
		#region public properties

		public string DataStreamTabLabel
        {
            get { return m_sDataStreamTabLabel; }
            // The name string passed to Set has to be kept in step with the property name whenever
            // a property is renamed.
            set { Set("DataStreamTabLabel", ref m_sDataStreamTabLabel, value); }
        }
        public string ReportTabLabel
        {
            get { return m_sReportTabLabel; }
            set { Set("ReportTabLabel", ref m_sReportTabLabel, value); }
        }
        public string SavedDataTabLabel
        {
            get { return m_sSavedDataTabLabel; }
            set { Set("SavedDataTabLabel", ref m_sSavedDataTabLabel, value); }
        }
        public string CalTabLabel
        {
            get { return m_sCalTabLabel; }
            set { Set("CalTabLabel", ref m_sCalTabLabel, value); }
        }
        public string ConfigTabLabel
        {
            get { return m_sConfigTabLabel; }
            set { Set("ConfigTabLabel", ref m_sConfigTabLabel, value); }
        }
        public string StatusTabLabel
        {
            get { return m_sStatusTabLabel; }
            set { Set("StatusTabLabel", ref m_sStatusTabLabel, value); }
        }

		public bool TabsEnabled
		{
			get { return m_bTabsEnabled; }
			set { Set("TabsEnabled", ref m_bTabsEnabled, value); }
		}
		#endregion

		public MainViewModel(TransportManager transport)
            :base(transport)
        {
			// Starts enabled, so the tabs are usable until the transport first reports a property
			// change.
			TabsEnabled = true;
        }

        public override void Cleanup()
        {
            // Transport is stopped before base.Cleanup runs.
            Transport.Stop();
            base.Cleanup();
        }

        protected override void SetLanguageStrings()
        {
            // Each resource key is the same as the name of the property it fills.
            DataStreamTabLabel = LocRM.GetString("DataStreamTabLabel");
            ReportTabLabel = LocRM.GetString("ReportTabLabel");
            SavedDataTabLabel = LocRM.GetString("SavedDataTabLabel");
            CalTabLabel = LocRM.GetString("CalTabLabel");
            ConfigTabLabel = LocRM.GetString("ConfigTabLabel");
            StatusTabLabel = LocRM.GetString("StatusTabLabel");
        }

		protected override void Transport_PropertyChanged(object sender, PropertyChangedEventArgs e
			)
		{
			// The base handling runs first, and the flag is then recomputed on every transport
			// property change, whatever property changed.
			base.Transport_PropertyChanged(sender, e);
			// For example, FirmwareUpdate true gives TabsEnabled false, and it becomes true again
			// once FirmwareUpdate is false.
			TabsEnabled = !Transport.FirmwareUpdate;

		}
	}
}
