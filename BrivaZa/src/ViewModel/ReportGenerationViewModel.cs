/*
 * Records live instrument readings into a MigraDoc table and saves them as a PDF report. The user
 * first picks up to MAX_PARAMS parameters through CanSelect and ParameterSelectionCheck. These
 * keep _reportParams and each GraphData's ReportEnabled flag in step, and broadcast the choice,
 * interval and duration as a SendParameters message. The first SendLiveData message builds the
 * document from the form fields and the current parameter list, then locks selection; every
 * message, that first one included, adds one table row. A message marked IsDone, or the Generate
 * command, closes the document with comments and sign-off, renders it and asks where to save it,
 * then clears the per-report state so the next reading starts a new document. Operator, company,
 * address and logo path are kept in application settings, while the other form fields live only in
 * this view model.
 */
using System;
using System.Linq;
using System.Windows.Input;

using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Discovery;
using System.Collections.Generic;
using System.IO;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using MigraDocCore.DocumentObjectModel.Shapes;
using System.Resources;
using BrivaZa.Model;

namespace BrivaZa.ViewModel
{
    public class ReportGenerationViewModel : BrivaZaViewModelBase
    {
        #region Class Members

        /// <summary>
        /// This class generates a PDF report
        /// </summary>

        private Document _reportDoc;

        /// <summary>
        /// Data table of the document being built. CreatePage creates it with one time column plus
        /// one column per entry in _reportParams, and FillContent appends a row to it for every
        /// live reading.
        /// </summary>
        private Table _contentTable;
        List<GraphData> liveData;

        /// <summary>
        /// Set by the first live message of a report and cleared by FinishReport. While it is true,
        /// incoming readings add rows to the existing document instead of starting a new one, and
        /// CanGenerateReport can return true.
        /// </summary>
        private bool _reportInitialized;
        /// <summary>
        /// Recreated for every save in FinishReport.
        /// </summary>
        private SaveFileDialogFactory _saveFileDialog;

        /// <summary>
        /// Latest derived values and their timestamp from a SendLiveData message. FillContent
        /// formats one table row from them, so ReceiveMessage stores them before calling it.
        /// </summary>
        private PCA400DerivedValues _dv;
        private DateTime _dvTime;

        /// <summary>
        /// Shared graph data collection. GraphList reads through it, so it must be set before any
        /// parameter selection code runs.
        /// </summary>
        IGraphDataCollection _gd;

        /// <summary>
        /// Parameters chosen for the report, in GraphList order. ParameterSelectionCheck(true)
        /// replaces this list, and CreatePage reads it when the first reading arrives to fix the
        /// data table's columns.
        /// </summary>
        private List<GraphData> _reportParams;

        /// <summary>
        /// Records that a SendParameters message has gone out for this report, so later changes are
        /// still sent even after the count falls to zero. FinishReport clears it.
        /// </summary>
        bool _wasSent;
        /// <summary>
        /// Upper limit on report parameters, enforced by CanSelect and by the ReportEnabled flags.
        /// With 2cm for time and 1.75cm per parameter, eight parameters make the data table 16cm
        /// wide.
        /// </summary>
        public const int MAX_PARAMS = 8;

        // View Model References
        private InstrumentConfigViewModel _configVm;
        /// <summary>
        /// Supplies the instrument serial number printed in the site table.
        /// </summary>
        private StatusViewModel _statusVm;

        // Localised Strings

        private string m_sReportNameLabel;
        /// <summary>
        /// Localised captions for the view are bound through these properties. SetLanguageStrings
        /// fills them from the resource manager, so they follow a language change.
        /// </summary>
        public string ReportNameLabel { get { return m_sReportNameLabel; } set { Set(ref m_sReportNameLabel, value); } }

        private string m_sReportStatusLabel;
        public string ReportStatusLabel { get { return m_sReportStatusLabel; } set { Set(ref m_sReportStatusLabel, value); } }
       
        private string m_sOperatorNameLabel;
        public string OperatorNameLabel { get { return m_sOperatorNameLabel; } set { Set(ref m_sOperatorNameLabel, value); } }
        
        private string m_sCompanyNameLabel;
        public string CompanyNameLabel { get { return m_sCompanyNameLabel; } set { Set(ref m_sCompanyNameLabel, value); } }
    
        private string m_sAddressOneLabel;
        public string AddressOneLabel { get { return m_sAddressOneLabel; } set { Set(ref m_sAddressOneLabel, value); } }
    
        private string m_sAddressTwoLabel;
        public string AddressTwoLabel { get { return m_sAddressTwoLabel; } set { Set(ref m_sAddressTwoLabel, value); } }
    
        private string m_sReportSiteLabel;
        public string ReportSiteLabel { get { return m_sReportSiteLabel; } set { Set(ref m_sReportSiteLabel, value); } }
    
        private string m_sGenerateReportLabel;
        public string GenerateReportLabel { get { return m_sGenerateReportLabel; } set { Set(ref m_sGenerateReportLabel, value); } }
    
        private string m_sIncludeDateLabel;
        public string IncludeDateLabel { get { return m_sIncludeDateLabel; } set { Set(ref m_sIncludeDateLabel, value); } }
    
        private string m_sIncludeSignoffLabel;
        public string IncludeSignoffLabel { get { return m_sIncludeSignoffLabel; } set { Set(ref m_sIncludeSignoffLabel, value); } }
    
        private string m_sCompanyLabel;
        public string CompanyLabel { get { return m_sCompanyLabel; } set { Set(ref m_sCompanyLabel, value); } }
    
        private string m_sTestLocationLabel;
        public string TestLocationLabel { get { return m_sTestLocationLabel; } set { Set(ref m_sTestLocationLabel, value); } }
    
        private string m_sTestPerformedByLabel;
        public string TestPerformedByLabel { get { return m_sTestPerformedByLabel; } set { Set(ref m_sTestPerformedByLabel, value); } }
        
        private string m_sEquipmentTypeOneLabel;
        public string EquipmentTypeOneLabel { get { return m_sEquipmentTypeOneLabel; } set { Set(ref m_sEquipmentTypeOneLabel, value); } }
   
        private string m_sEquipmentTypeTwoLabel;
        public string EquipmentTypeTwoLabel { get { return m_sEquipmentTypeTwoLabel; } set { Set(ref m_sEquipmentTypeTwoLabel, value); } }
        
        private string m_sPermitNumberLabel;
        public string PermitNumberLabel { get { return m_sPermitNumberLabel; } set { Set(ref m_sPermitNumberLabel, value); } }
        
        private string m_sReportSetupLabel;
        public string ReportSetupLabel { get { return m_sReportSetupLabel; } set { Set(ref m_sReportSetupLabel, value); } }
        
        private string m_sParameterSetupLabel;
        public string ParameterSetupLabel { get { return m_sParameterSetupLabel; } set { Set(ref m_sParameterSetupLabel, value); } }
       
        private string m_sDataInputLabel;
        public string DataInputLabel { get { return m_sDataInputLabel; } set { Set(ref m_sDataInputLabel, value); } }
        
        private string m_sDataSelectionOneLabel;
        public string DataSelectionOneLabel { get { return m_sDataSelectionOneLabel; } set { Set(ref m_sDataSelectionOneLabel, value); } }
        
        private string m_sDataSelectionTwoLabel;
        public string DataSelectionTwoLabel { get { return m_sDataSelectionTwoLabel; } set { Set(ref m_sDataSelectionTwoLabel, value); } }
       
        private string m_sLiveDataLabel;
        public string LiveDataLabel { get { return m_sLiveDataLabel; } set { Set(ref m_sLiveDataLabel, value); } }
       
        private string m_sSavedDataLabel;
        public string SavedDataLabel { get { return m_sSavedDataLabel; } set { Set(ref m_sSavedDataLabel, value); } }
       
        private string m_sToCheckLabel;
        public string ToCheckLabel { get { return m_sToCheckLabel; } set { Set(ref m_sToCheckLabel, value); } }
       
        private string m_sParameterLabel;
        public string ParameterLabel { get { return m_sParameterLabel; } set { Set(ref m_sParameterLabel, value); } }
       
        private string m_sLiveDataInfoLabel;
        public string LiveDataInfoLabel { get { return m_sLiveDataInfoLabel; } set { Set(ref m_sLiveDataInfoLabel, value); } }
        
        private string m_sCommentsLabel;
        public string CommentsLabel { get { return m_sCommentsLabel; } set { Set(ref m_sCommentsLabel, value); } }
        
        private string m_sIntervalChoiceLabel;
        public string IntervalChoiceLabel { get { return m_sIntervalChoiceLabel; } set { Set(ref m_sIntervalChoiceLabel, value); } }
        
        private string m_sDurationChoiceLabel;
        public string DurationChoiceLabel { get { return m_sDurationChoiceLabel; } set { Set(ref m_sDurationChoiceLabel, value); } }

        private string m_sClearLabel;
        public string ClearLabel { get { return m_sClearLabel; } set { Set(ref m_sClearLabel, value); } }

        private string m_sBrowseLabel;
        public string BrowseLabel { get { return m_sBrowseLabel; } set { Set(ref m_sBrowseLabel, value); } }

        private string m_sCompanyLogoLabel;
        public string CompanyLogoLabel { get { return m_sCompanyLogoLabel; } set { Set(ref m_sCompanyLogoLabel, value); } }
        
        private bool m_bIsLiveData;
        public bool IsLiveData { get { return m_bIsLiveData; } set { Set(ref m_bIsLiveData, value); } }

        private bool m_bIsSavedData;
        public bool IsSavedData { get { return m_bIsSavedData; } set { Set(ref m_bIsSavedData, value); } }
        
        private string m_sComment;
        /// <summary>
        /// Free text printed in the bordered comments box by FinishReport. An empty comment leaves
        /// the box without text.
        /// </summary>
        public string Comment { get { return m_sComment; } set { Set(ref m_sComment, value); } }
        
        private string m_sCompanyName;
        /// <summary>
        /// Client company name printed in the site table. This and the other plain fields below are
        /// set to empty only in the constructor, so FinishReport leaves them in place for the next
        /// report.
        /// </summary>
        public string CompanyName { get { return m_sCompanyName; } set { Set(ref m_sCompanyName, value); } }

        private string m_sAddressLine1Location;
        public string AddressLine1Location { get { return m_sAddressLine1Location; } set { Set(ref m_sAddressLine1Location, value); } }
        
        private string m_sAddressLine2Location;
        public string AddressLine2Location { get { return m_sAddressLine2Location; } set { Set(ref m_sAddressLine2Location, value); } }
        
        private string m_sEquipmentType1;
        public string EquipmentType1 { get { return m_sEquipmentType1; } set { Set(ref m_sEquipmentType1, value); } }
        
        private string m_sEquipmentType2;
        public string EquipmentType2 { get { return m_sEquipmentType2; } set { Set(ref m_sEquipmentType2, value); } }
        
        private string m_sPermitNumber;
        public string PermitNumber { get { return m_sPermitNumber; } set { Set(ref m_sPermitNumber, value); } }
        
        private string m_sReportName;
        /// <summary>
        /// Printed as the bold report title. While it is null or empty, CanGenerateReport returns
        /// false.
        /// </summary>
        public string ReportName { get { return m_sReportName; } set { Set(ref m_sReportName, value); } }
        
        /// <summary>
        /// Backed by application settings rather than a field. A changed value is saved to user
        /// settings at once and then announced, so it survives a restart; assigning the same value
        /// writes nothing.
        /// </summary>
        public string OperatorName
        {
            get { return BrivaZa.Properties.Settings.Default.ReportOperatorName; }
            set
            {
                if (OperatorName != value)
                {
                    BrivaZa.Properties.Settings.Default.ReportOperatorName = value;
                    BrivaZa.Properties.Settings.Default.Save();
                    RaisePropertyChanged("OperatorName");
                }
            }
        }

        /// <summary>
        /// Stored in settings like OperatorName, and printed beside the Company label in the site
        /// table.
        /// </summary>
        public string Company
        {
            get { return BrivaZa.Properties.Settings.Default.ReportCompany; }
            set
            {
                if (Company != value)
                {
                    BrivaZa.Properties.Settings.Default.ReportCompany = value;
                    BrivaZa.Properties.Settings.Default.Save();
                    RaisePropertyChanged("Company");
                }
            }
        }

        /// <summary>
        /// Path of the logo image, kept in settings. CreatePage adds the image to the page header
        /// only if File.Exists accepts the path when a report starts.
        /// </summary>
        public string CompanyLogoPath
        {
            get { return BrivaZa.Properties.Settings.Default.CompanyLogoPath; }
            set
            {
                if (CompanyLogoPath != value)
                {
                    BrivaZa.Properties.Settings.Default.CompanyLogoPath = value;
                    BrivaZa.Properties.Settings.Default.Save();
                    RaisePropertyChanged("CompanyLogoPath");
                }
            }
        }

        /// <summary>
        /// Settings-backed address line printed in the left half of the site table;
        /// AddressLine1Location is the right-half counterpart.
        /// </summary>
        public string AddressLine1
        {
            get { return BrivaZa.Properties.Settings.Default.ReportAddress1; }
            set
            {
                if (AddressLine1 != value)
                {
                    BrivaZa.Properties.Settings.Default.ReportAddress1 = value;
                    BrivaZa.Properties.Settings.Default.Save();
                    RaisePropertyChanged("AddressLine1");
                }
            }
        }

        /// <summary>
        /// Second settings-backed address line, paired with AddressLine2Location in the same table
        /// row.
        /// </summary>
        public string AddressLine2
        {
            get { return BrivaZa.Properties.Settings.Default.ReportAddress2; }
            set
            {
                if (AddressLine2 != value)
                {
                    BrivaZa.Properties.Settings.Default.ReportAddress2 = value;
                    BrivaZa.Properties.Settings.Default.Save();
                    RaisePropertyChanged("AddressLine2");
                }
            }
        }

        private string m_sSiteName;
        /// <summary>
        /// Printed beside the Site label in the site table.
        /// </summary>
        public string SiteName { get { return m_sSiteName; } set { Set(ref m_sSiteName, value); } }
       
        /// <summary>
        /// Report type names offered to the view; ResetDefaults selects the first one.
        /// </summary>
        public List<string> ReportTypeChoices { get; set; }
        
        private string m_sSelectedReportType;
        public string SelectedReportType { get { return m_sSelectedReportType; } set { Set(ref m_sSelectedReportType, value); } }
        
        private bool m_bIncludeSignoff;
        public bool IncludeSignoff { get { return m_bIncludeSignoff; } set { Set(ref m_bIncludeSignoff, value); } }
        
        private bool m_bIncludeDate;
        public bool IncludeDate { get { return m_bIncludeDate; } set { Set(ref m_bIncludeDate, value); } }

        /// <summary>
        /// Localised heading texts built in the constructor from the resource manager.
        /// </summary>
        public List<string> CustomHeaders { get; set; }

        /// <summary>
        /// Reads the list from _gd on every access, so the selection code below always works on the
        /// collection's current list.
        /// </summary>
        public List<GraphData> GraphList
        {
            get { return _gd.GraphList;}
        }
        
        private List<TimeSpan> m_IntervalChoices;
        /// <summary>
        /// Sampling interval choices: 30 seconds, 1 minute and 5 minutes, set in the constructor.
        /// </summary>
        public List<TimeSpan> IntervalChoices { get { return m_IntervalChoices; } set { Set(ref m_IntervalChoices, value); } }
        
        private TimeSpan m_selectedInterval;
        /// <summary>
        /// Besides notifying the view, each assignment calls TrySendParameters, which sends only
        /// once parameters have been chosen or a send has already happened.
        /// </summary>
        public TimeSpan SelectedInterval { get { return m_selectedInterval; } set { Set(ref m_selectedInterval, value); TrySendParameters(); } }
       
        private List<TimeSpan> m_DurationChoices;
        /// <summary>
        /// Recording duration choices: 5, 10, 15, 30 and 45 minutes and 1 hour.
        /// </summary>
        public List<TimeSpan> DurationChoices { get { return m_DurationChoices; } set { Set(ref m_DurationChoices, value); } }
        
        private TimeSpan m_SelectedDuration;

        /// <summary>
        /// Like SelectedInterval, each assignment calls TrySendParameters after the change
        /// notification.
        /// </summary>
        public TimeSpan SelectedDuration { get { return m_SelectedDuration; } set { Set(ref m_SelectedDuration, value); TrySendParameters(); } }
        
        private bool m_bSelectionEnabled;
        /// <summary>
        /// True while parameters may be changed. ReceiveMessage clears it when a report starts,
        /// FinishReport sets it again, and ParameterSelectionCheck folds it into every
        /// ReportEnabled flag.
        /// </summary>
        public bool SelectionEnabled { get { return m_bSelectionEnabled; } set { Set(ref m_bSelectionEnabled, value); } }
        
        // Commands
        public ICommand Generate { get; protected set; }
        /// <summary>
        /// Clear and Browse change the stored logo path, which only affects reports started
        /// afterwards.
        /// </summary>
        public ICommand ClearCompanyLogoCommand { get; protected set; }
        public ICommand BrowseCompanyLogoCommand { get; protected set; }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="transport">Transport.</param>
        public ReportGenerationViewModel(BrivaZa.Model.TransportManager transport, StatusViewModel statusVm, InstrumentConfigViewModel configVm, IGraphDataCollection gd)
            : base(transport)
        {
            _statusVm = statusVm;
            _configVm = configVm;
            _gd = gd;
            _gd.RegisterReportGeneration(this);
            // The list must exist before SelectedDuration and SelectedInterval are assigned below,
            // because their setters call TrySendParameters, which reads its Count.
            _reportParams = new List<GraphData>();
            ReportName = "";
            CompanyName = "";
            SiteName = "";
            AddressLine1Location = "";
            AddressLine2Location = "";
            EquipmentType1 = "";
            EquipmentType2 = "";
            PermitNumber   = "";
            Comment       = "";
            ReportStatusLabel = "";
            // Date tagline and sign-off table are both included by default.
            IncludeDate = true;
            IncludeSignoff = true;
            IntervalChoices = new List<TimeSpan>
            {
                new TimeSpan( 0, 0, 30 ),
                new TimeSpan( 0, 1, 0 ),
                new TimeSpan( 0, 5, 0 )
            };
            DurationChoices = new List<TimeSpan>
            {
                new TimeSpan( 0, 5, 0 ),
                new TimeSpan( 0, 10, 0 ),
                new TimeSpan( 0, 15, 0 ),
                new TimeSpan( 0, 30, 0 ),
                new TimeSpan( 0, 45, 0 ),
                new TimeSpan( 1, 0, 0 )
            };
            // These assignments send nothing, since no parameter is selected yet and _wasSent is
            // still false.
            SelectedDuration = DurationChoices[0];
            SelectedInterval = IntervalChoices[0];
            SelectionEnabled = true;
            // Must be created before ResetDefaults runs, which selects its first entry.
            ReportTypeChoices = new List<string>
            {
                "Default",
                "Linearity and Interference",
                "Calibration (Pre-Test)",
                "Calibration (Post-Test)",
                "Periodic Monitoring",
                "Stability",
                "Custom..."
            };

            // Generate runs FinishReport directly; CanGenerateReport decides when it may run.
            Generate = new RelayCommand( FinishReport, CanGenerateReport );
            ClearCompanyLogoCommand = new RelayCommand(ClearCompanyLogo );
            BrowseCompanyLogoCommand = new RelayCommand( BrowseCompanyLogo );
            ResetDefaults();
            // Each SendLiveData message sent through the default MVVM Light messenger is handled
            // by ReceiveMessage, which drives the whole recording cycle.
            Messenger.Default.Register<SendLiveData>( this, ReceiveMessage );
            CustomHeaders = new List<string>
            {
                 BrivaZaViewModelBase.LocRM.GetString("AsFoundLabel"),
                 BrivaZaViewModelBase.LocRM.GetString("AsLeftLabel")
            };
            // Fills the label properties in the current language.
            SetLanguageStrings();
        }
        #region Public Methods
        #region Migradoc
        /// <summary>
        /// Converts a byte array into an image filename that migradoc understands
        /// </summary>
        /// <param name="image">An image file in byte format</param>
        /// <returns>An image filename which can be fed into a MigraDoc document</returns>
        static string MigraDocFilenameFromByteArray(byte[] image)
        {
            // Prefixes the Base64 text with the base64: scheme that MigraDoc accepts as an image
            // name. For example, the bytes 1, 2 and 3 give base64:AQID.
            return @"base64:" + Convert.ToBase64String(image);
        }
        #endregion
        #endregion
        #region Private Methods
        /// <summary>
        /// Broadcasts duration, interval and parameter count as a SendParameters message. Nothing
        /// is sent until at least one parameter has been chosen. After the first send, every later
        /// call sends, including one with a count of zero, so the receiver also learns when the
        /// selection is emptied.
        /// </summary>
        private void TrySendParameters( )
        {
            if( ( _reportParams.Count > 0 ) || _wasSent )
            {
                var sendParams = new SendParameters
                {
                    Duration = SelectedDuration,
                    Interval = SelectedInterval,
                    ParamCount = _reportParams.Count,
                };
                Messenger.Default.Send( sendParams );
                _wasSent = true;
            }
        }
        /// <summary>
        /// Handles every live reading. The first reading after a reset builds the document from the
        /// form fields and the current _reportParams, shows the recording status and locks
        /// parameter selection. Each reading then adds a row, and a reading marked IsDone ends the
        /// report at once.
        /// </summary>
        private void ReceiveMessage( SendLiveData action )
        {
            liveData = action.Data;
            _dv = action.Values;
            _dvTime = action.Timestamp;
            if(!_reportInitialized)
            {
                CreateReport();
                // The status text is shown only while a report is recording.
                ReportStatusLabel = BrivaZaViewModelBase.LocRM.GetString("ReportStatusLabel");
                _reportInitialized = true;
                // With selection disabled, ParameterSelectionCheck(false) turns every
                // ReportEnabled flag off while rows are being recorded.
                SelectionEnabled = false;
                ParameterSelectionCheck( false );
            }
            // Runs after CreateReport has set _contentTable, and uses the _dv and _dvTime just
            // stored.
            FillContent();
            if (action.IsDone == true)
            {
                FinishReport();
            }
        }
        /// <summary>
        /// Generate is enabled only when a live reading has started the report and the report has
        /// a non-empty name.
        /// </summary>
        private bool CanGenerateReport( ) 
        { 
            return _reportInitialized && !string.IsNullOrEmpty( ReportName ); 
        }
        private void ResetDefaults( )
        {
            // Selects the first report type, Default.
            SelectedReportType = ReportTypeChoices.FirstOrDefault( );
        }
        private void CreateReport( )
        {
            // Replaces any earlier document with a new one built from the current form fields and
            // parameter list.
            _reportDoc = CreateDocument( );
        }
        /// <summary>
        /// Runs both from the Generate command and when the final live message arrives, once a live
        /// message has created _reportDoc. Afterwards it resets all per-report
        /// state, so the next incoming reading starts a fresh document.
        /// </summary>
        private void FinishReport( )
        {
            // Adds to the last section, which is the single section CreatePage made, below the
            // data table.
            Section s = _reportDoc.LastSection;
            Paragraph para = s.AddParagraph();

            // Add the Comment area of the report
            para.AddText(BrivaZaViewModelBase.LocRM.GetString("CommentsLabel"));
            // The comments heading sits 1cm below the data table.
            para.Format.SpaceBefore = "1cm";

            // Add the comments text box
            para = s.AddParagraph();
            // Borders on this paragraph draw the comment box, so the box is added even when the
            // comment is empty.
            para.Format.Borders.Width = 0.75;
            para.Format.Borders.Distance = 3;
            if (!Comment.Equals(""))
            {
                para.AddText(Comment);
            }
            
            // Leaves 2.5cm between the comment box and the sign-off table.
            para.Format.SpaceAfter = "2.5cm";

            // Add the Signature area of the report
            Table table = s.AddTable();

            // White borders give the sign-off table no visible grid, matching the site table.
            table.Borders.Color = Color.Parse("White");
            table.Borders.Width = 0.25;
            table.Borders.Left.Width = 0.5;
            table.Borders.Right.Width = 0.5;
            table.Rows.LeftIndent = 0;

            // When sign-off is off, the table is left without columns or rows.
            if (IncludeSignoff == true)
            {
                // Same 2.5, 6, 2.5 and 6 cm columns as the site table: captions go in columns 0
                // and 2, and the wide columns 1 and 3 stay blank for a handwritten signature and
                // date.
                table.AddColumn("2.5cm").Format.Alignment = ParagraphAlignment.Center;
                table.AddColumn("6cm").Format.Alignment = ParagraphAlignment.Center;
                table.AddColumn("2.5cm").Format.Alignment = ParagraphAlignment.Center;
                table.AddColumn("6cm").Format.Alignment = ParagraphAlignment.Center;

                Row row = table.AddRow();
                row.HeadingFormat = false;
                row.Format.Alignment = ParagraphAlignment.Left;
                row.VerticalAlignment = VerticalAlignment.Bottom;
                // Bottom alignment and 1cm of space after leave writing room beside the captions.
                row.Format.SpaceAfter = "1cm";

                row.Cells[0].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("SignatureLabel") + ":");
                row.Cells[2].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("DateLabel") + ":");
            }

            // Rendering happens before the save dialog, so the whole document is laid out even if
            // no file is then written. The true argument selects Unicode text encoding in the PDF.
            PdfDocumentRenderer renderer = new PdfDocumentRenderer(true);
            renderer.Document = _reportDoc;
            renderer.RenderDocument();

            _saveFileDialog = new SaveFileDialogFactory();
            _saveFileDialog.CreateNewDialog("PDF File (*.pdf)|*.pdf");
            // If the returned path is null or empty, nothing is written, but the reset below still
            // runs, so the recorded rows are discarded.
            string sPath = _saveFileDialog.GetFilePath();
            if (!string.IsNullOrEmpty(sPath))
            {
                renderer.Save(sPath);
            }
            // Order matters: SelectionEnabled must be true before ParameterSelectionCheck(false)
            // recomputes the ReportEnabled flags. With the old _reportParams still in place, a
            // full list of MAX_PARAMS keeps unticked entries disabled until the ToReport loop
            // empties it.
            _reportInitialized = false;
             _wasSent = false;
            // Clears the recording status shown while the report was running.
            ReportStatusLabel = "";
            SelectionEnabled = true;
            ParameterSelectionCheck(false);
            // Clearing each ToReport rebuilds _reportParams through ParameterSelectionCheck(true),
            // down to an empty list.
            foreach (GraphData g in GraphList)
                g.ToReport = false;
            // Restoring the defaults goes through the setters, which send them with the count of
            // zero when clearing a parameter sent it.
            SelectedDuration = DurationChoices[0];
            SelectedInterval = IntervalChoices[0];
        }
        private void ClearCompanyLogo()
        {
            // Stores an empty path in settings, so later reports are built without a logo.
            CompanyLogoPath = "";
        }
        private void BrowseCompanyLogo()
        {
            OpenFileDialogFactory openFileDialog = new OpenFileDialogFactory();
            openFileDialog.CreateNewDialog("Image File (*.bmp;*.jpg;*.png;*.gif)|*.bmp;*.jpg;*.png;*.gif");
            // Only a non-empty path from the dialog replaces the stored logo path; otherwise the
            // previous one is kept.
            string sPath = openFileDialog.GetFilePath();
            if (!string.IsNullOrEmpty(sPath))
            {
                CompanyLogoPath = sPath;
            }
        }

        /// <summary>
        /// Fills the '#' placeholder of an O2-referenced parameter name with the matching reference
        /// from the instrument configuration. CO uses COO2Reference, NO, NO2 and NOx share
        /// NOxO2Reference, and SO2 uses SO2O2Reference. For example, with NOxO2Reference at 15,
        /// NO2(#) becomes NO2(15).
        /// </summary>
        private string GetO2RefString( string paramName )
        {
            string x = "#";
            switch ( paramName )
            {
                case "CO(#)":
                    x = _configVm.COO2Reference.ToString( );
                    break;
                case "NO(#)":
                case "NO2(#)":
                case "NOx(#)":
                    x = _configVm.NOxO2Reference.ToString( );
                    break;
                case "SO2(#)":
                    x = _configVm.SO2O2Reference.ToString( );
                    break;
            }
            // Any other name keeps its '#', because x still holds '#' and the replacement changes
            // nothing.
            return paramName.Replace( "#", x );
        }
        #endregion
        #region Internal Methods
        /// <summary>
        /// Determines whether the provided parameter can be selected, ignoring the selection if the limit is reached
        /// or selection is disabled.
        /// </summary>
        public bool CanSelect( GraphData param, bool addOrRemove )
        {
            bool selectable = false;
            if( SelectionEnabled )
            {
                // Entering "true" represents an addition to the tree
                if( addOrRemove )
                {
                    // Adding is refused at the limit: with 8 parameters already chosen, a ninth
                    // returns false, while removing one is allowed whatever the count. With
                    // selection disabled, both return false.
                    if( _reportParams.Count < MAX_PARAMS )
                    {
                        selectable = true;
                    }
                }
                else
                    selectable = true;
            }
            return selectable;
        }
        /// <summary>
        /// Keeps _reportParams and each GraphData's ReportEnabled flag in step. With
        /// updateParamList true, the list is rebuilt from GraphList entries that are ticked,
        /// enabled and globally enabled, and then sent through TrySendParameters. With false, only
        /// the flags are recomputed from the current list.
        /// </summary>
        public void ParameterSelectionCheck( bool updateParamList )
        {
            List<GraphData> reportParams = _reportParams;
            if( updateParamList )
            {
                // ReportEnabled is read here before the loop below recomputes it, so an entry
                // counts only if it was selectable before this call.
                reportParams = GraphList.Where( ( GraphData d ) => d.ToReport && d.ReportEnabled && d.GlobalEnable ).ToList( );                
            }
            foreach( GraphData d in GraphList )
            {
                // An entry stays enabled while selection is allowed, it is globally enabled, and
                // it is either already ticked or there is still room. With 8 parameters chosen,
                // ticked entries stay enabled so they can be removed and unticked ones are
                // disabled; with 7, every globally enabled entry is enabled.
                d.ReportEnabled = SelectionEnabled && ( d.ToReport || reportParams.Count < MAX_PARAMS ) && d.GlobalEnable;
            }
            if( updateParamList )
            {
                // The list is replaced before sending, so the SendParameters count matches the new
                // selection.
                _reportParams = reportParams;
                TrySendParameters( );
            }
        }
        /// <summary>
        /// Builds a fresh document. DefineStyles runs first, since CreatePage assigns the Reference
        /// and Table styles that it adds.
        /// </summary>
        public Document CreateDocument()
        {
            Document doc = new Document();

            DefineStyles(doc);
            CreatePage(doc);

            return doc;
        }
        #endregion
        #region Styling and Layout
        /// <summary>
        /// Defines the style used in the document.
        /// </summary>
        void DefineStyles(Document doc)
        {
            // Get the predefined style Normal.
            doc.Styles["Normal"].Font.Name = "Verdana";

            // Right tab at 16cm in the header and centre tab at 8cm in the footer, half of that
            // width.
            doc.Styles[StyleNames.Header].ParagraphFormat.AddTabStop((Unit)"16cm", TabAlignment.Right);
            doc.Styles[StyleNames.Footer].ParagraphFormat.AddTabStop((Unit)"8cm", TabAlignment.Center);
           
            // Create a new style called Table based on style Normal
            Style style = doc.Styles.AddStyle("Table", "Normal");
            
            // Create a new style called Reference based on style Normal
            style = doc.Styles.AddStyle("Reference", "Normal");
            // Reference, used for the report title, adds 5mm above and below and a right tab at
            // 16cm.
            style.ParagraphFormat.SpaceBefore = "5mm";
            style.ParagraphFormat.SpaceAfter = "5mm";
            style.ParagraphFormat.TabStops.AddTabStop("16cm", TabAlignment.Right);
        }

        /// <summary>
        /// Creates the document body containing the header,
        /// the site information table and the results table
        /// </summary>
        void CreatePage(Document doc)
        {
            // Each MigraDoc document needs at least one section.
            Section section = doc.AddSection();
            // The 4.5cm top margin leaves room for the header, which holds the 2.5cm high logo and
            // the date tagline.
            section.PageSetup.TopMargin = Unit.FromCentimeter(4.5);
            section.PageSetup.BottomMargin = Unit.FromCentimeter(2.0);
            // Try loading the company logo if possible, given the filepath is valid
            try
            {

                // The logo is read only when the report starts. A missing file skips it, and any
                // exception raised while loading or placing it is caught below, so the report is
                // built without a logo.
                if (File.Exists(CompanyLogoPath))
                {
                    //Copy the logo contents into an image object
                    MigraDocCore.DocumentObjectModel.Shapes.Image image;
                    image = section.Headers.Primary.AddImage(MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource.FromFile(CompanyLogoPath));

                    image.Height = "2.5cm";
                    image.LockAspectRatio = true;
                    // Placed at the top left of the header relative to the line and margin.
                    // Through wrapping lets header text such as the right-aligned date share the
                    // same area.
                    image.RelativeVertical = RelativeVertical.Line;
                    image.RelativeHorizontal = RelativeHorizontal.Margin;
                    image.Top = ShapePosition.Top;
                    image.Left = ShapePosition.Left;
                    image.WrapFormat.Style = WrapStyle.Through;
                }
            }
            catch
            {
            }

            // Create tagline
            if (IncludeDate)
            {
                // Uses today's date when the report starts, not the timestamp of any reading.
                Paragraph date = section.Headers.Primary.AddParagraph(BrivaZaViewModelBase.LocRM.GetString("ReportGenString")
                  + " " + DateTime.Today.ToShortDateString());
                date.Format.Alignment = ParagraphAlignment.Right;
            }
            
            // Add a paragraph for the report name
            Paragraph paragraph = section.AddParagraph();
            paragraph.Format.Alignment = ParagraphAlignment.Center;
            paragraph.Style = "Reference";
            // The title is taken from ReportName as it stands when the first reading arrives;
            // later edits do not change it.
            paragraph.AddFormattedText(ReportName, TextFormat.Bold);
            paragraph.Format.Font.Size = "16";
            paragraph.Format.SpaceAfter = "1cm";
            
            // Add a table for company, instrument and site info
            Table table = section.AddTable();

            // White borders give the site table no visible grid. Columns alternate caption and
            // value: 2.5cm captions and 6cm values, 17cm in all.
            table.Borders.Color = Color.Parse("White");
            table.Borders.Width = 0.25;
            table.Borders.Left.Width = 0.5;
            table.Borders.Right.Width = 0.5;
            table.Rows.LeftIndent = 0;

            // Before you can add a row, you must define the columns
            table.AddColumn("2.5cm").Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn("6cm").Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn("2.5cm").Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn("6cm").Format.Alignment = ParagraphAlignment.Center;
            
            // Row 1 heads each half in italics: the test performer on the left and the test
            // location on the right, with cells 1 and 3 left empty.
            Row row = table.AddRow();
            row.HeadingFormat = false;
            row.Format.Alignment = ParagraphAlignment.Center;
            row.VerticalAlignment = VerticalAlignment.Center;
            row.Format.SpaceAfter = "0.45cm";
            row.Format.SpaceBefore = "0.25cm";
            #region Row 1
            row.Cells[0].AddParagraph().AddFormattedText(BrivaZaViewModelBase.LocRM.GetString("TestPerformedByLabel"), TextFormat.Italic);
            row.Cells[2].AddParagraph().AddFormattedText(BrivaZaViewModelBase.LocRM.GetString("TestLocationLabel"), TextFormat.Italic);
            #endregion
            #region Row 2
            row = table.AddRow( );
            row.HeadingFormat = false;
            row.Format.Alignment = ParagraphAlignment.Left;
            row.VerticalAlignment = VerticalAlignment.Center;
            row.Format.SpaceAfter = ".5cm";
            // The left half holds operator, company and instrument details, and the right half
            // holds site details typed for this report.
            row.Cells[0].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("OperatorNameLabel"));
            row.Cells[1].AddParagraph(OperatorName);
            row.Cells[2].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("CompanyNameLabel"));
            row.Cells[3].AddParagraph(CompanyName);
            #endregion
            #region Row 3
            row = table.AddRow( );
            row.HeadingFormat = false;
            row.Format.Alignment = ParagraphAlignment.Left;
            row.VerticalAlignment = VerticalAlignment.Center;
            row.Format.SpaceAfter = ".5cm";
            row.Cells[0].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("CompanyLabel"));
            row.Cells[1].AddParagraph(Company);
            row.Cells[2].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("SiteLabel"));
            row.Cells[3].AddParagraph(SiteName);
            #endregion
            #region Row 4
            row = table.AddRow( );
            row.HeadingFormat = false;
            row.Format.Alignment = ParagraphAlignment.Left;
            row.VerticalAlignment = VerticalAlignment.Center;
            row.Format.SpaceAfter = ".5cm";
            row.Cells[0].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("AddressOneLabel"));
            row.Cells[1].AddParagraph(AddressLine1);
            row.Cells[2].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("AddressOneLabel"));
            row.Cells[3].AddParagraph(AddressLine1Location);
            #endregion
            #region Row 5
            row = table.AddRow( );
            row.HeadingFormat = false;
            row.Format.Alignment = ParagraphAlignment.Left;
            row.VerticalAlignment = VerticalAlignment.Center;
            row.Format.SpaceAfter = ".5cm";
            row.Cells[0].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("AddressTwoLabel"));
            row.Cells[1].AddParagraph(AddressLine2);
            row.Cells[2].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("AddressTwoLabel"));
            row.Cells[3].AddParagraph(AddressLine2Location);
            #endregion
            #region Row 6
            row = table.AddRow( );
            row.HeadingFormat = false;
            row.Format.Alignment = ParagraphAlignment.Left;
            row.VerticalAlignment = VerticalAlignment.Center;
            row.Format.SpaceAfter = ".5cm";
            row.Cells[0].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("InstrModelLabel"));
            // The instrument model is a fixed text.
            row.Cells[1].AddParagraph("PCA 400");
            row.Cells[2].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("EquipmentTypeOneLabel"));
            row.Cells[3].AddParagraph(EquipmentType1);
            #endregion
            #region Row 7
            row = table.AddRow( );
            row.HeadingFormat = false;
            row.Format.Alignment = ParagraphAlignment.Left;
            row.VerticalAlignment = VerticalAlignment.Center;
            row.Format.SpaceAfter = ".5cm";
            row.Cells[0].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("SerialNumberLabel"));
            // Serial number as held by the status view model when the report starts.
            row.Cells[1].AddParagraph(_statusVm.SerialNumber);
            row.Cells[2].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("EquipmentTypeTwoLabel"));
            row.Cells[3].AddParagraph(EquipmentType2);
            #endregion
            #region Row 8
            row = table.AddRow( );
            row.HeadingFormat = false;
            row.Format.Alignment = ParagraphAlignment.Left;
            row.VerticalAlignment = VerticalAlignment.Center;
            row.Format.SpaceAfter = "1cm";
            // Only the right half is filled; 1cm of space after separates the table from the data
            // heading.
            row.Cells[2].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("PermitNumberLabel"));
            row.Cells[3].AddParagraph(PermitNumber);
            #endregion
            Paragraph para = section.AddParagraph(  );
            para.AddFormattedText(BrivaZaViewModelBase.LocRM.GetString("ReportDataLabel"), TextFormat.Bold);
            para.Format.Alignment = ParagraphAlignment.Left;
            para.Format.SpaceAfter = ".75cm";
            // Add the content table
            _contentTable = section.AddTable( );
            // Rows may break across pages, since a long recording adds one row per reading.
            _contentTable.KeepTogether = false;
            _contentTable.Format.Alignment = ParagraphAlignment.Center;
            _contentTable.Style = "Table";

            _contentTable.Borders.Color = Color.Parse("Black");
            _contentTable.Borders.Width = 0.25;
            _contentTable.Borders.Left.Width = 0.5;
            _contentTable.Borders.Right.Width = 0.5;
            _contentTable.Rows.LeftIndent = 0;
            // Column 0 holds the reading time. One 1.75cm column per selected parameter follows,
            // fixed here for the rest of the report.
            _contentTable.AddColumn( "2cm" ).Format.Alignment = ParagraphAlignment.Center;
            // for each parameter
            foreach( GraphData d in _reportParams )
            {
                _contentTable.AddColumn("1.75cm");
            }
            row = _contentTable.AddRow();
            // As a heading row, it is repeated at the top of each page the table spans.
            row.HeadingFormat = true;
            row.Format.Alignment = ParagraphAlignment.Center;
            row.Format.Font.Bold = false;
            row.Shading.Color = Color.Parse( "LightBlue" );
            row.Cells[0].AddParagraph(BrivaZaViewModelBase.LocRM.GetString("TimeLabel"));
            for( int i = 0; i < _reportParams.Count; i++ )
            {
                int offset = i + 1;
                string paramName = _reportParams[i].Parameter;
                // O2-referenced names get their configured reference filled in; other names are
                // printed as they are.
                if( _reportParams[i].RefdO2 )
                    paramName = GetO2RefString( paramName );
                row.Cells[offset].AddParagraph( paramName );
                row.Cells[offset].VerticalAlignment = VerticalAlignment.Bottom;
            }
            // The second row holds each parameter's units from the current unit settings, read
            // once when the report starts; cell 0 stays empty.
            row = _contentTable.AddRow();
            for( int i = 0; i < _reportParams.Count; i++ )
            {
                int offset = i + 1;
                row.Cells[offset].AddParagraph( DerivedValuesHelper.GetUnits( _reportParams[i].Parameter, 
                    _configVm.TemperatureUnits, _configVm.PollutionUnits, _configVm.PressureUnits ) );
            }
        }
        /// <summary>
        /// Appends one row for the latest reading. Cell 0 gets the time from _dvTime, and cell i
        /// gets the value of _reportParams[i - 1], formatted from _dv with the current unit
        /// settings and NOx factor. With three parameters, the loop runs for i = 0 to 3, filling
        /// the time and three values.
        /// </summary>
        private void FillContent()
        {            
            int i;
            int prev = 0;
            // Read once per row, so every cell of the row uses the same factor.
            float NOxFactor = _configVm.NOxFactor;
            Row row = _contentTable.AddRow();
            // Runs Count + 1 times because of the leading time column.
            for (i = 0; i < _reportParams.Count + 1; i++)
            {
                prev = i - 1;
                if (i == 0)
                {
                    // ToLongTimeString uses the current culture's long time format.
                    row.Cells[i].AddParagraph(_dvTime.ToLongTimeString());
                }
                else
                {
                    string value = DerivedValuesHelper.FormatDerivedValue( _dv, _reportParams[prev].Parameter, _configVm.PollutionUnits, _configVm.TemperatureUnits, NOxFactor, _configVm.PressureUnits );
                    row.Cells[i].AddParagraph( value );
                }
            }
        }
        #endregion

        /// <summary>
        /// Refreshes every bound label from the resource manager for the current language.
        /// </summary>
        protected override void SetLanguageStrings()
        {
            ReportNameLabel = BrivaZaViewModelBase.LocRM.GetString("ReportNameLabel");
            OperatorNameLabel = BrivaZaViewModelBase.LocRM.GetString("OperatorNameLabel");
            CompanyNameLabel = BrivaZaViewModelBase.LocRM.GetString("CompanyNameLabel");
            AddressOneLabel = BrivaZaViewModelBase.LocRM.GetString("AddressOneLabel");
            AddressTwoLabel = BrivaZaViewModelBase.LocRM.GetString("AddressTwoLabel");
            ReportSiteLabel = BrivaZaViewModelBase.LocRM.GetString("ReportSiteLabel");
            GenerateReportLabel = BrivaZaViewModelBase.LocRM.GetString("GenerateReportLabel");
            IncludeDateLabel = BrivaZaViewModelBase.LocRM.GetString("IncludeDateLabel");
            IncludeSignoffLabel = BrivaZaViewModelBase.LocRM.GetString("IncludeSignoffLabel");
            TestLocationLabel = BrivaZaViewModelBase.LocRM.GetString("TestLocationLabel");
            TestPerformedByLabel = BrivaZaViewModelBase.LocRM.GetString("TestPerformedByLabel");
            EquipmentTypeOneLabel = BrivaZaViewModelBase.LocRM.GetString("EquipmentTypeOneLabel");
            EquipmentTypeTwoLabel = BrivaZaViewModelBase.LocRM.GetString("EquipmentTypeTwoLabel");
            PermitNumberLabel = BrivaZaViewModelBase.LocRM.GetString("PermitNumberLabel");
            CompanyLabel = BrivaZaViewModelBase.LocRM.GetString("CompanyLabel");
            ReportSetupLabel = BrivaZaViewModelBase.LocRM.GetString("ReportSetupLabel");
            ParameterSetupLabel = BrivaZaViewModelBase.LocRM.GetString("ParameterSetupLabel");
            DataInputLabel = BrivaZaViewModelBase.LocRM.GetString("DataInputLabel");
            DataSelectionOneLabel = BrivaZaViewModelBase.LocRM.GetString("DataSelectionOneLabel");
            DataSelectionTwoLabel = BrivaZaViewModelBase.LocRM.GetString("DataSelectionTwoLabel");
            LiveDataLabel = BrivaZaViewModelBase.LocRM.GetString("LiveDataLabel");
            SavedDataLabel = BrivaZaViewModelBase.LocRM.GetString("SavedDataLabel");
            ToCheckLabel = BrivaZaViewModelBase.LocRM.GetString("ToCheckLabel");
            ParameterLabel = BrivaZaViewModelBase.LocRM.GetString("ParameterLabel");
            LiveDataInfoLabel = BrivaZaViewModelBase.LocRM.GetString("LiveDataInfoLabel");
            CommentsLabel = BrivaZaViewModelBase.LocRM.GetString("CommentsLabel");
            IntervalChoiceLabel = BrivaZaViewModelBase.LocRM.GetString("IntervalChoiceLabel");
            DurationChoiceLabel = BrivaZaViewModelBase.LocRM.GetString("DurationChoiceLabel");

            ClearLabel = BrivaZaViewModelBase.LocRM.GetString("ClearLabel");
            BrowseLabel = BrivaZaViewModelBase.LocRM.GetString("BrowseLabel");
            CompanyLogoLabel = BrivaZaViewModelBase.LocRM.GetString("CompanyLogoLabel");

            // The status label is refreshed only while a report is recording; otherwise it stays
            // empty, as FinishReport leaves it.
            if(_reportInitialized)
            {
                ReportStatusLabel = BrivaZaViewModelBase.LocRM.GetString("ReportStatusLabel");
            }

            
        }
    }
}
