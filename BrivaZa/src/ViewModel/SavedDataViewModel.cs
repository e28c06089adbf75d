/*
 * Mirrors the instrument's folder and file tree, sends folder and file commands to the instrument,
 * and exports saved measurements to a CSV or text file. Each folder or file command goes through
 * CommandsToInstrument and then calls GetInfoFromInstrument. That call starts one background
 * refresh, which waits until the instrument's file system is idle and then rebuilds FolderList
 * with GenerateFolders. Download and DownloadAll hand a tree node to a BackgroundWorker;
 * DownloadDataHelper asks for a target file, counts and fetches each file's record with
 * TraverseTree, and writes one header row and one row per record. Folder and file commands do
 * nothing while an export runs, and a DispatcherTimer returns the progress label to idle five
 * seconds after an export with an opened file ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using BrivaZa.Model;
using Discovery;
using GalaSoft.MvvmLight.CommandWpf;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using log4net;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using System.Dynamic;

namespace BrivaZa.ViewModel
{
    /// <summary>
    /// Transport and EnableCommands come from BrivaZaViewModelBase; GetInfoFromInstrument,
    /// Transport_PropertyChanged and SetLanguageStrings override its hooks.
    /// </summary>
    public class SavedDataViewModel : BrivaZaViewModelBase
    {
        /// <summary>
        /// Replaced by a new factory on each export; DownloadDataHelper uses it to ask for the
        /// target path and open the output stream.
        /// </summary>
        private SaveFileDialogFactory _saveFileDialog;
        /// <summary>
        /// Column keys of the current export, chosen once from the first record by MakeColumns;
        /// BuildDataRow emits its cells in exactly this order so every row lines up with the
        /// header.
        /// </summary>
        private List<string> _columns;
        /// <summary>
        /// Runs DownloadDataHelper off the calling thread; its IsBusy flag is what the folder and
        /// file commands check so the tree is not changed during an export.
        /// </summary>
        private BackgroundWorker _bwDownloadData;
        private DispatcherTimer _downloadCompleteTimer;

        /// <summary>
        /// True only between opening an output stream and the worker's completion, so a cancelled
        /// save dialog leaves the progress label untouched.
        /// </summary>
        private bool _isDownload;

        /// <summary>
        /// The current tree refresh, if any; GetInfoFromInstrument starts a new one only when this
        /// is null or finished, and the finalizer waits on it.
        /// </summary>
        private Task _taskGenerateFolders = null;
        /// <summary>
        /// Its token is passed to every refresh; cancelling it, as the finalizer does, ends the
        /// busy-wait loop of a refresh in progress.
        /// </summary>
        private CancellationTokenSource _cts;

        /// <summary>
        /// Number of file nodes under the node being exported; GetDataRecords divides by it for
        /// progress and DownloadDataHelper compares the fetched record count with it.
        /// </summary>
        int _recordCount;
        /// <summary>
        /// Units and NOx factor are read from the instrument once per export, after the records are
        /// fetched, and used by BuildDataRow for every row.
        /// </summary>
        PressureUnits _pressureUnits;
        PollutionUnits _pollutionUnits;
        TemperatureUnits _temperatureUnits;
        float _NOxFactor;

        #region 'View, Folder view labels'
        private string m_sFolderViewLabel;  //Interface Language version of FolderView label
        public string FolderViewLabel
        {
            get { return m_sFolderViewLabel; }
            set { Set(ref m_sFolderViewLabel, value); }
        }

        private string m_sRenameLabel;  //Interface Language version of Rename label
        public string RenameLabel
        {
            get { return m_sRenameLabel; }
            set { Set(ref m_sRenameLabel, value); }
        }

        private string m_sDeleteLabel;  //Interface Language version of Delete label
        public string DeleteLabel
        {
            get { return m_sDeleteLabel; }
            set { Set(ref m_sDeleteLabel, value); }
        }

        private string m_sDeleteFilesLabel;
        public string DeleteFilesLabel
        {
            get { return m_sDeleteFilesLabel; }
            set { Set(ref m_sDeleteFilesLabel, value); }
        }

        private string m_sNewFolderLabel;   //Interface Language version of New Folder label
        public string NewFolderLabel
        {
            get { return m_sNewFolderLabel; }
            set { Set(ref m_sNewFolderLabel, value); }
        }

        private string m_sSetActiveFolderTip;
        public string SetActiveFolderTip
        {
            get { return m_sSetActiveFolderTip; }
            set { Set(ref m_sSetActiveFolderTip, value); }
        }

        private string m_sSetActiveFolderLabel;
        public string SetActiveFolderLabel
        {
            get { return m_sSetActiveFolderLabel; }
            set { Set(ref m_sSetActiveFolderLabel, value); }
        }

        private string m_sDownloadTip;
        public string DownloadTip
        {
            get { return m_sDownloadTip; }
            set { Set(ref m_sDownloadTip, value); }
        }

        private string m_sDownloadLabel;
        public string DownloadLabel
        {
            get { return m_sDownloadLabel; }
            set { Set(ref m_sDownloadLabel, value); }
        }

        private string m_sDownloadAllLabel;
        public string DownloadAllLabel
        {
            get { return m_sDownloadAllLabel; }
            set { Set(ref m_sDownloadAllLabel, value); }
        }

        private string m_sDownloadProgressLabel;
        public string DownloadProgressLabel
        {
            get { return m_sDownloadProgressLabel; }
            set { Set(ref m_sDownloadProgressLabel, value); }
        }

        private string m_sProgressBarLabel;
        public string ProgressBarLabel
        {
            get { return m_sProgressBarLabel; }
            set { Set(ref m_sProgressBarLabel, value); }
        }
        #endregion 

        /// <summary>
        /// Holds a single root FolderNode built by GenerateFolders, or null when no instrument is
        /// connected or no refresh has finished yet.
        /// </summary>
        private List<Node> m_FolderList;
        public List<Node> FolderList
        {
            get { return m_FolderList; }
            set { Set(ref m_FolderList, value); }
        }

        private Node m_SelectedTreeItem;
        public Node SelectedTreeItem
        {
            get { return m_SelectedTreeItem; }
            set
            {
                // HasSelected and IsModifiableFolder are computed from the selection, so their
                // change is raised here; the commands' CanExecute checks read them.
                if (Set(ref m_SelectedTreeItem, value))
                {
                    RaisePropertyChanged("HasSelected");
                    RaisePropertyChanged("IsModifiableFolder");
                }
            }
        }

        private bool m_bDownloadProgVisibility;
        public bool DownloadProgVisibility
        {
            get { return m_bDownloadProgVisibility; }
            set { Set(ref m_bDownloadProgVisibility, value); }
        }

        private string m_RenameFolderValue;
        public string RenameFolderValue
        {
            get { return m_RenameFolderValue; }
            set { Set(ref m_RenameFolderValue, value); }
        }

        private double m_dUpdateProgress;
        /// <summary>
        /// Percentage from 0 to 100 reported by the export worker; reset to 0 at the start of an
        /// export and again by the completion timer.
        /// </summary>
        public double UpdateProgress
        {
            get { return m_dUpdateProgress; }
            set { Set(ref m_dUpdateProgress, value); }
        }

        private bool _bIsFileSystemReady = false;
        /// <summary>
        /// module will signal when the file system is ready to be queried
        /// </summary>
        public bool IsFileSystemReady 
        {
            // Set by GetInfoFromInstrumentAsync on each poll: false while the instrument reports
            // its file system busy.
            get { return _bIsFileSystemReady; }
            set { Set(ref _bIsFileSystemReady, value); }
        }

        /// <summary>
        /// Rename, Delete and DeleteFiles act on SelectedTreeItem; NewFolder also works with
        /// nothing selected, and DownloadAll exports from the tree's root.
        /// </summary>
        public ICommand Rename { get; protected set; }
        public ICommand Delete { get; protected set; }
        public ICommand DeleteFiles { get; protected set; }
        public ICommand NewFolder { get; protected set; }

        public ICommand ActiveFolder { get; protected set; }
        public ICommand Download { get; protected set; }
        public ICommand DownloadAll { get; protected set; }

        public SavedDataViewModel(TransportManager transport) : base(transport)
        {
            // CanExecute predicates use the computed selection properties; NewFolder and
            // DownloadAll have none because their methods handle a missing selection or tree
            // themselves.
            Rename = new RelayCommand(RenameFolder, () => IsModifiableFolder);
            Delete = new RelayCommand(DeleteFolder, () => HasSelected);
            DeleteFiles = new RelayCommand(DeleteFilesRecursive, () => HasSelected);
            NewFolder = new RelayCommand(CreateNewFolder);
            Download = new RelayCommand(_Download, () => HasSelected);
            DownloadAll = new RelayCommand(_DownloadAll);

            DownloadProgressLabel = BrivaZaViewModelBase.LocRM.GetString("DownloadIdleLabel");

            _bwDownloadData = new BackgroundWorker();
            // GetDataRecords calls ReportProgress, so progress reporting must be on;
            // ProgressChanged and RunWorkerCompleted feed the bound progress and label properties.
            _bwDownloadData.WorkerReportsProgress = true;
            _bwDownloadData.DoWork += bwDownload_DoWork;
            _bwDownloadData.RunWorkerCompleted += bwDownload_RunWorkerCompleted;
            _bwDownloadData.ProgressChanged += bwDownload_ProgressChanged;


            _downloadCompleteTimer = new DispatcherTimer();
            // One-shot five second delay: started when an export ends and stopped by its own tick,
            // which restores the idle label and clears the bar.
            _downloadCompleteTimer.Interval = TimeSpan.FromMilliseconds(5000);
            _downloadCompleteTimer.Tick += new EventHandler(updateDownloadCompleteTimer_Tick);

            _isDownload = false;

            // Created before the first refresh, because GetInfoFromInstrument passes its token to
            // the task it starts.
            this._cts = new CancellationTokenSource();
            GetInfoFromInstrument();
            // Strings are set last; this also resets RenameFolderValue and the progress label to
            // their localized defaults.
            SetLanguageStrings();
        }
        ~SavedDataViewModel()
        {
            // need to stop the timer so the callback doesn't reference non-existent resources (the dangling ref to
            // DispatcherTimer(this)) will NOT prevent this class from being dereferenced / destructed.
            _downloadCompleteTimer.Stop();


            if(_taskGenerateFolders != null)
            {
                _cts.Cancel();
                // WaitAny does not rethrow a fault or cancellation on the finalizer thread.
                Task.WaitAny(_taskGenerateFolders);

            }
        }

        private void updateDownloadCompleteTimer_Tick(object sender, EventArgs e)
        {
            // Stops itself first so the reset happens once per finished export.
            _downloadCompleteTimer.Stop();
            DownloadProgressLabel = BrivaZaViewModelBase.LocRM.GetString("DownloadIdleLabel"); 
            UpdateProgress = 0;
        }

        #region private functions
        /// <summary>
        /// Renames the selected folder on the instrument to RenameFolderValue and refreshes the
        /// tree; a selected file is ignored, and nothing happens while an export runs.
        /// </summary>
        private void RenameFolder()
        {
            if (_bwDownloadData.IsBusy == false)
            {
                if (SelectedTreeItem is FolderNode)
                {
                    FolderNode folder = (FolderNode)SelectedTreeItem;
                    if (folder.Uid != 1)  // can't rename download folder
                    {
                        CommandsToInstrument.SetRenameFolder(Transport, folder.Uid, RenameFolderValue);
                        GetInfoFromInstrument();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the selected file or folder on the instrument and refreshes the tree once
        /// afterwards; nothing happens while an export runs.
        /// </summary>
        private void DeleteFolder()
        {
            if (_bwDownloadData.IsBusy == false)
            {
                if (SelectedTreeItem is FolderNode)
                {
                    FolderNode folder = (FolderNode)SelectedTreeItem;

                    // Uid 0 is the root built by GenerateFolders; instead of deleting it, each
                    // direct child folder and file is deleted. For example, a root holding folders
                    // 5 and 6 and file 9 sends two folder deletes and one file delete.
                    if( 0 == folder.Uid)
                    {
                        foreach(var node in folder.Items)
                        {
                            if(node is FolderNode)
                            {
                                CommandsToInstrument.SetDeleteFolder(Transport, node.Uid);
                            }
                            else if(node is FileNode)
                            {
                                CommandsToInstrument.SetDeleteFile(Transport, node.Uid);
                            }
                        }

                    } else {
                        CommandsToInstrument.SetDeleteFolder(Transport, folder.Uid);
                    }
                    GetInfoFromInstrument();

                } else if (SelectedTreeItem is FileNode)
                {
                    FileNode file = (FileNode)SelectedTreeItem;
                    CommandsToInstrument.SetDeleteFile(Transport, file.Uid);
                    GetInfoFromInstrument();
                }
            }
        }

        /// <summary>
        /// Traverse the tree from the root. When a node is visited, a method is invoked on it
        /// </summary>
        /// <param name="node">Starting node for the traversal</param>
        /// <param name="func">method to be invoked on each visited node</param>
        /// <returns></returns>
        static private bool TraverseTree(Node node, Func<Node,bool> func)
        {
            // Pre-order and depth-first: func sees a node before its children, and a null func
            // visits the whole tree. Once any call returns false, false is passed back up through
            // every level and the remaining siblings are skipped, so the walk stops there.
            bool rVal = true;
            if(func != null)
            {
                rVal = func(node);
            }
            if(rVal)
            {
                FolderNode f = node as FolderNode;
                if (f != null)
                {
                    foreach (Node child in ((FolderNode)node).Items)
                    {
                        rVal = TraverseTree(child, func);
                        if(!rVal)
                        {
                            break;
                        }
                    }
                }
            }
            return rVal;
        }
        /// <summary>
        /// Deletes every file below the selected node, leaving all folders in place, then refreshes
        /// once.
        /// </summary>
        private void DeleteFilesRecursive()
        {
            // while scanning tree delete all files.
            if (_bwDownloadData.IsBusy == false)
            {
                // Folders return true so the walk goes on; a file delete that returns false stops
                // the walk, and later files stay on the instrument.
                TraverseTree(SelectedTreeItem, (n) => n is FileNode ? CommandsToInstrument.SetDeleteFile(Transport, n.Uid) : true);
                GetInfoFromInstrument();
            }
        }
        /// <summary>
        /// Creates a folder with the localized default name. A selected folder becomes the parent,
        /// except folder 1, whose request goes to the root (0) instead; with nothing selected the
        /// root is used, and a selected file does nothing.
        /// </summary>
        private void CreateNewFolder()
        {
            if (_bwDownloadData.IsBusy == false)
            {
                if (SelectedTreeItem is FolderNode)
                {
                    FolderNode folder = (FolderNode)SelectedTreeItem;
                    if (folder.Uid != 1)
                    {
                        CommandsToInstrument.SetCreateNewFolder(Transport, folder.Uid, BrivaZaViewModelBase.LocRM.GetString("NewFolder")); 
                    }
                    else
                    {
                        CommandsToInstrument.SetCreateNewFolder(Transport, 0, BrivaZaViewModelBase.LocRM.GetString("NewFolder"));
                    }
                    GetInfoFromInstrument();

                }
                else if (SelectedTreeItem == null)
                {
                    CommandsToInstrument.SetCreateNewFolder(Transport, 0, BrivaZaViewModelBase.LocRM.GetString("NewFolder"));
                    GetInfoFromInstrument();
                    
                }
            }
        }

        private void _Download()
        {
            if (_bwDownloadData.IsBusy == false)
            {               
                // The node is passed as the worker argument, so the export works on the selection
                // as it was when started.
                _bwDownloadData.RunWorkerAsync(argument: SelectedTreeItem);
            }
        }

        private void _DownloadAll()
        {
            // Without a folder tree, from no instrument or no refresh yet, there is nothing to export.
            if (_bwDownloadData.IsBusy == false && FolderList != null)
            {
                // GenerateFolders returns a one-element list, so index 0 is the root and the whole
                // tree is exported.
                _bwDownloadData.RunWorkerAsync(argument: FolderList[0]);              
            }
        }

        private void bwDownload_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; the bool result, true only for a complete export, reaches
            // RunWorkerCompleted.
            e.Result = DownloadDataHelper((Node)e.Argument);
        }

        private void bwDownload_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UpdateProgress = e.ProgressPercentage;
        }

        private void bwDownload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Shows complete or failed only when a target file was opened, then arms the timer
            // that returns to the idle label.
            if (_isDownload == true)
            {
                // A worker that threw has no result and counts as a failed download.
                if (e.Error == null && (bool)e.Result)
                {
                    DownloadProgressLabel = BrivaZaViewModelBase.LocRM.GetString("DownloadComplete"); 
                }
                else
                {
                    DownloadProgressLabel = BrivaZaViewModelBase.LocRM.GetString("DownloadFailed"); 
                }
                _downloadCompleteTimer.Start();
            }
            _isDownload = false;
        }

        /// <summary>
        /// Asks for a .csv or .txt target, then writes one translated header row and one row per
        /// fetched record. Returns true only when a stream was opened and the number of fetched
        /// records equals the number of files under node; a cancelled dialog returns false without
        /// setting _isDownload.
        /// </summary>
        private bool DownloadDataHelper(Node node)
        {
            bool retval = false;
            Stream outputStream = null;

            // puts up save file dialog
            _saveFileDialog = new SaveFileDialogFactory();

            // Progress is reset and shown before the dialog, so the bar appears even when the
            // dialog is cancelled.
            UpdateProgress = 0;
            DownloadProgVisibility = true;
            _saveFileDialog.CreateNewDialog(filter: "CSV File (*.csv)|*.csv|Text file (*.txt)|*.txt");
            if(!String.IsNullOrEmpty(_saveFileDialog.GetFilePath()))
            {
                outputStream = _saveFileDialog.GetFileStream();
            }


            // No path or no stream means the user cancelled, and nothing else is done.
            if ( null != outputStream )
            {
                _isDownload = true;
                DownloadProgressLabel = BrivaZaViewModelBase.LocRM.GetString("DownloadProgressLabel"); 

                // Counted before fetching, because GetDataRecords divides by it to report
                // progress.
                _recordCount = GetRecordCount(node);

                List<Tuple<FileNode, PCA400DerivedValues>> records = GetDataRecords(node);

                // Columns come from the first record's equations flag; later records are written
                // into that same column set whatever their own flag.
                if (records != null && records.Count > 0)
                {
                    // create formatted csv file
                    _pressureUnits = (PressureUnits)(byte)CommandsToInstrument.GetPressureUnit(Transport);
                    // Unit codes are narrowed to a byte before being cast to the unit enums.
                    _pollutionUnits = (PollutionUnits)(byte)CommandsToInstrument.GetPollutionUnit(Transport);
                    _temperatureUnits = (TemperatureUnits)(byte)CommandsToInstrument.GetTemperatureUnit(Transport);
                    _NOxFactor = CommandsToInstrument.GetNOxFactor(Transport);


                    using (CsvFileWriter csv = new CsvFileWriter(outputStream))
                    {
                        // output the headers
                        _columns = MakeColumns(records[0].Item2.JalnolixEquations);

                        // Header cells are the localized text of each column key.
                        csv.WriteRow(TranslateStringsCsv(_columns));


                        foreach (Tuple<FileNode, PCA400DerivedValues> rec in records)
                        {
                            csv.WriteRow(BuildDataRow(rec.Item1, rec.Item2));

                        }
                    }
                }
                else
                {
                    // With no records no writer is created, so the stream is closed here. An empty
                    // selection still counts as success, because 0 records equals 0 files.
                    outputStream.Dispose();
                }
                // Example: 8 files under node and the 3rd fetch returns null; 2 rows are written
                // and 2 is not 8, so the export is reported as failed.
                retval = ( null != records &&  records.Count == _recordCount);
            }
            return retval;
        }
        
        /// <summary>
        /// Walks node in tree order, fetching each file's saved record. Progress is reported after
        /// each fetched file: the 3rd of 8 files reports 3 * 100 / 8 = 37 by integer division. The
        /// first null fetch sets success to false, which the lambda returns, so the walk stops and
        /// only the records before it are returned.
        /// </summary>
        private List<Tuple<FileNode, PCA400DerivedValues>> GetDataRecords(Node node)
        {
            List<Tuple<FileNode, PCA400DerivedValues>> retval = new List<Tuple<FileNode, PCA400DerivedValues>>();

            int count = 0;
            bool success = true;

            _bwDownloadData.ReportProgress(0);

            success = TraverseTree(node, 
                (n) => 
                 { 
                     if(n is FileNode)
                     {
                         PCA400DerivedValues pca = CommandsToInstrument.GetSavedFile(Transport, n.Uid);
                         if( null != pca)
                         {
                             retval.Add(new Tuple<FileNode,PCA400DerivedValues>(n as FileNode,pca));
                             _bwDownloadData.ReportProgress(++count * 100 / _recordCount);

                         } else {
                             success = false;
                         }
                     }
                     return success;
                 });

            return retval;
        }

        /// <summary>
        /// Returns the full UID list of children of one type under parentID, read in pages. Each
        /// page's NumNodes is added to startEntry, which is both the next request's offset and the
        /// write position: with pages of 10 and 5 entries, the second request starts at 10 and the
        /// result grows to 15. Returns null if the first page does not come.
        /// </summary>
        private ushort[] ExecuteQueryFileFolders(ushort parentID, byte type)
        {
            ushort[] files = null;
            ushort startEntry = 0;
            FSGetDirListResponsePayload response = CommandsToInstrument.GetDirList(Transport, parentID, type, startEntry);

            if (response != null)
            {
                files = ((ushort[])response.UIDList);
                startEntry += (byte)response.NumNodes;

                while (!response.Complete)
                {
                    response = CommandsToInstrument.GetDirList(Transport, parentID, type, startEntry);
                    // A page that does not come keeps the listing read so far.
                    if (response == null) break;

                    ushort[] allFiles = new ushort[startEntry + (byte)response.NumNodes];
                    ushort[] newFiles = ((ushort[])response.UIDList);

                    files.CopyTo(allFiles, 0);
                    newFiles.CopyTo(allFiles, startEntry);

                    startEntry += (byte)response.NumNodes;
                    files = allFiles;
                }

            }
            return files;
        }


        /// <summary>
        /// Counts the file nodes in the subtree; the lambda returns true so the whole subtree is
        /// visited.
        /// </summary>
        private int GetRecordCount(Node node)
        {
            int retval = 0;
            TraverseTree(node, (n) => 
                { 
                    if(n is FileNode) { ++retval; } 
                    return true; 
                } );
            return retval;
        }

        /// <summary>
        /// Fills a key-to-text map for this record from its measurement mode, then emits the cells
        /// in _columns order.
        /// </summary>
        private CsvRow BuildDataRow(FileNode node, PCA400DerivedValues data)
        {
            // build formatted data row

            Dictionary<String, String> forDisplay = new Dictionary<String, String>();

            // derived values formatted at the end: column key -> derived value name
            Dictionary<String, String> derivedValues = new Dictionary<String, String>();

            // Example: root > Site > Boiler > file pushes Boiler, then Site; Site is popped into
            // Folder1Label and Boiler into Folder2Label. A file directly in the root gets two
            // empty cells, and a deeper file keeps only its two outermost folders.
            Stack<String> folders = new Stack<string>();

            //get folder names below the top node, the outermost folder ends up on top
            for (Node n = node.Parent; n != null && n.Uid > 0; n = n.Parent)
                folders.Push(n.Name);
            

            // Date and time use the current culture's short date and long time patterns.
            forDisplay.Add("DateLabel", ((RealTimeClock)data.Timestamp).GetDateTime().ToShortDateString());
            forDisplay.Add("TimeLabel", ((RealTimeClock)data.Timestamp).GetDateTime().ToLongTimeString());

            for (int i = 1; i <= 2; i++)
                forDisplay.Add(String.Format("Folder{0}Label", i), folders.Count > 0 ? folders.Pop() : "");

            // Combustion modes. Entries in derivedValues use the indexer, so a later assignment to
            // a key replaces an earlier one; forDisplay uses Add, which throws on a repeated key,
            // so each display key must be added once per record.
            if (data.MeasurementMode == MeasurementType.Combustion
                || data.MeasurementMode == MeasurementType.CombustionAvg)
            {
                // put combustion measurement mode data into forDisplay...
                derivedValues["PercentO2String"] = "O2";
                derivedValues["COString"] = "CO";
                derivedValues["ppmCOParenO2String"] = "CO(#)";
                derivedValues["NOString"] = "NO";
                derivedValues["ppmNOParenO2String"] = "NO(#)";
                derivedValues["NO2String"] = "NO2";
                derivedValues["ppmNO2ParenO2String"] = "NO2(#)";
                derivedValues["NOxString"] = "NOx";
                derivedValues["ppmNOxParenO2String"] = "NOx(#)";
                derivedValues["SO2String"] = "SO2";
                derivedValues["ppmSO2ParenO2String"] = "SO2(#)";

                forDisplay.Add("PollutionUnitsString", FormatDV.GetPollutionUnits(_pollutionUnits));

                forDisplay.Add("COO2RefString", data.COO2Ref.Data.ToString());
                forDisplay.Add("NOxO2RefString", data.NOxO2Ref.Data.ToString());
                forDisplay.Add("SO2O2RefString", data.SO2O2Ref.Data.ToString());

                derivedValues["TStkString"] = "T-Stack";
                derivedValues["TAirString"] = "T-Air";
                derivedValues["FlowRateString"] = "Flow";

                forDisplay.Add("DilutionString", BrivaZaViewModelBase.LocRM.GetString(data.DilutionOn == 1 ? "BoolYesString" : "BoolNoString"));


                // The equations flag picks the fuel decoder and the set of efficiency values,
                // matching the two column sets in MakeColumns.
                if(data.JalnolixEquations == false)
                {
                    Fuel_Sieg siegFormat = new Fuel_Sieg(data.FuelCoef);

                    forDisplay.Add("FuelString", (String)siegFormat.FuelName);
                    derivedValues["LambdaString"] = "Lambda";
                    derivedValues["PercentCO2String"] = "CO2";
                    derivedValues["PercentEtaString"] = "Eta";
                    derivedValues["PercentQAString"] = "QA";
                    derivedValues["PercentEffString"] = "Eff";
                    derivedValues["COCO2RatioString"] = "CO/CO2";
                    derivedValues["AvgSmokeString"] = "AvgSmoke";
                    derivedValues["OilDeriveString"] = "OilDerive";
                    derivedValues["BoilerTempString"] = "BoilerTemp";
                    derivedValues["CO2MaxParenPercentString"] = "CO2Max";
                }
                else
                {
                    Fuel_Zaltero zalteroFormat = new Fuel_Zaltero(data.FuelCoef);

                    forDisplay.Add("FuelString", (String)zalteroFormat.FuelName);
                    derivedValues["PercentEffString"] = "Eff";
                    derivedValues["PercentCO2String"] = "CO2";
                    derivedValues["PercentEAString"] = "EA";
                }

                // Duration and Interval may throw InvalidCastException on the raw value; the cell
                // then reads INVALID with the raw data, and the export goes on.
                if (data.MeasurementMode == MeasurementType.CombustionAvg)
                {
                    String strBuff;
                    try
                    {
                        strBuff = data.CombAvgTime.Duration.ToString();
                    }
                    catch (InvalidCastException)
                    {
                        strBuff = String.Format("INVALID({0})", data.CombAvgTime.Data);
                    }
                    forDisplay.Add("AvgDurationString", strBuff);

                    try
                    {
                        strBuff = data.CombAvgTime.Interval.ToString();
                    }
                    catch (InvalidCastException)
                    {
                        strBuff = String.Format("INVALID({0})", data.CombAvgTime.Data);
                    }
                    forDisplay.Add("AvgIntervalString", strBuff);
                }
            }

            // PressureAndTemp enters both this block and the pressure block below, so it gets
            // temperature units, DeltaT, a pressure value and pressure units.
            if (data.MeasurementMode == MeasurementType.Combustion
                || data.MeasurementMode == MeasurementType.CombustionAvg
                || data.MeasurementMode == MeasurementType.PressureAndTemp || data.MeasurementMode == MeasurementType.Temperature)                
            {

                // common draft & combustion
                // put Draft & combustion measurement mode data into forDisplay...
                if (data.MeasurementMode == MeasurementType.PressureAndTemp || data.MeasurementMode == MeasurementType.Temperature)
                {
                    derivedValues["DeltaTString"] = "DeltaT";
                }
                forDisplay.Add("TempUnitsString", FormatDV.GetTempUnits(_temperatureUnits));

            }

            // Plain pressure modes get one derived pressure value; the leak-test modes instead use
            // the O2, CO, Tair and Tstack fields as start, end and change of pressure and test
            // time in seconds.
            if(data.MeasurementMode == MeasurementType.Pressure || data.MeasurementMode == MeasurementType.PressureAndTemp || data.MeasurementMode == MeasurementType.PressureLetBy || data.MeasurementMode == MeasurementType.PressureTightness )
            {
                if (data.MeasurementMode == MeasurementType.Pressure || data.MeasurementMode == MeasurementType.PressureAndTemp)
                {
                    derivedValues["PressureString"] = "Pressure";
                }
                else
                {
                    forDisplay.Add("StartPressString", FormatDV.FormatPressure((float) data.O2, data.Status.PressureStatus, _pressureUnits, FormatDV.FMT_PRESSURE));
                    forDisplay.Add("EndPressString", FormatDV.FormatPressure((float)data.CO, data.Status.PressureStatus, _pressureUnits, FormatDV.FMT_PRESSURE));
                    forDisplay.Add("ChangePressString", FormatDV.FormatPressure((float)data.Tair, data.Status.PressureStatus, _pressureUnits, FormatDV.FMT_PRESSURE));
                    forDisplay.Add("TestTimeString", FormatDV.FormatReading((float) data.Tstack, ReadingStatus.RS_GOOD, FormatDV.FMT_TEST_TIME));

                    forDisplay.Add("TestTimeUnitsString", "s");
                    if(data.MeasurementMode == MeasurementType.PressureLetBy)
                    {
                        forDisplay.Add("LeakTestType", BrivaZaViewModelBase.LocRM.GetString("LetByString"));
                    }
                    else if(data.MeasurementMode == MeasurementType.PressureTightness)
                    {
                        forDisplay.Add("LeakTestType", BrivaZaViewModelBase.LocRM.GetString("TightnessString"));
                    }                    
                }

                forDisplay.Add("PressureUnitsString", FormatDV.GetPressureUnits(_pressureUnits));


            }

            // Derived values are formatted last, with the units and NOx factor read for this
            // export.
            foreach (KeyValuePair<String, String> kv in derivedValues)
            {
                forDisplay.Add(kv.Key, DerivedValuesHelper.FormatDerivedValue(data, kv.Value, _pollutionUnits, _temperatureUnits, _NOxFactor, _pressureUnits));
            }

            CsvRow row = new CsvRow();

            // Cells follow _columns, so a row has exactly one cell per header even when the mode
            // fills only some of them.
            foreach (String s in _columns)
            {
                String v = "ERROR";
                forDisplay.TryGetValue(s, out v);

                row.Add(v);
            }

            return row;
        }
        /// <summary>
        /// Fixed header order: date, time, two folder levels, then the set for the equations flag,
        /// then columns shared by both sets. Keys are resource keys, translated for the header by
        /// TranslateStringsCsv and matched against BuildDataRow's map keys.
        /// </summary>
        private List<string> MakeColumns(bool bJalnolixEquations)
        {
            List<string> columns = new List<string>();

            // make the headers
            columns.Add("DateLabel");
            columns.Add("TimeLabel");
            columns.Add("Folder1Label");
            columns.Add("Folder2Label");

            if(bJalnolixEquations == false)
            {
                columns.Add("FuelString");
                columns.Add("PercentO2String");
                columns.Add("COString");
                columns.Add("ppmCOParenO2String");
                columns.Add("LambdaString");
                columns.Add("PercentCO2String");
                columns.Add("PercentEtaString");
                columns.Add("PercentQAString");
                columns.Add("PercentEffString");
                columns.Add("TStkString");
                columns.Add("TAirString");
                columns.Add("DeltaTString");
                columns.Add("TempUnitsString");
                columns.Add("NOString");
                columns.Add("ppmNOParenO2String");
                columns.Add("NO2String");
                columns.Add("ppmNO2ParenO2String");
                columns.Add("NOxString");
                columns.Add("ppmNOxParenO2String");
                columns.Add("SO2String");
                columns.Add("ppmSO2ParenO2String");
                columns.Add("COO2RefString");
                columns.Add("NOxO2RefString");
                columns.Add("SO2O2RefString");
                columns.Add("PollutionUnitsString");
                columns.Add("FlowRateString");
                columns.Add("AvgSmokeString");
                columns.Add("OilDeriveString");
                columns.Add("BoilerTempString");
                columns.Add("COCO2RatioString");
                columns.Add("CO2MaxParenPercentString");
                columns.Add("StartPressString");
                columns.Add("EndPressString");
                columns.Add("ChangePressString");
                columns.Add("TestTimeString");
                columns.Add("TestTimeUnitsString");
                columns.Add("LeakTestType");
            }
            else
            {
                columns.Add("FuelString");
                columns.Add("PercentO2String");
                columns.Add("COString");
                columns.Add("ppmCOParenO2String");
                columns.Add("PercentEffString");
                columns.Add("PercentCO2String");
                columns.Add("PercentEAString");
                columns.Add("TStkString");
                columns.Add("TAirString");
                columns.Add("DeltaTString");
                columns.Add("TempUnitsString");
                columns.Add("NOString");
                columns.Add("ppmNOParenO2String");
                columns.Add("NO2String");
                columns.Add("ppmNO2ParenO2String");
                columns.Add("NOxString");
                columns.Add("ppmNOxParenO2String");
                columns.Add("SO2String");
                columns.Add("ppmSO2ParenO2String");
                columns.Add("COO2RefString");
                columns.Add("NOxO2RefString");
                columns.Add("SO2O2RefString");
                columns.Add("PollutionUnitsString");
                columns.Add("FlowRateString");
            }
            // Shared tail for both sets.
            columns.Add("DilutionString");

            columns.Add("PressureString");
            columns.Add("PressureUnitsString");
            columns.Add("AvgDurationString");
            columns.Add("AvgIntervalString");

            return columns;
        }


        /// <summary>
        /// Maps each key to its localized text with the shared resource manager, keeping the order
        /// of the keys.
        /// </summary>
        private CsvRow TranslateStringsCsv(List<String> keys)
        {
            CsvRow output = new CsvRow();
            foreach(String s in keys)
            {
                output.Add(BrivaZaViewModelBase.LocRM.GetString(s));
            }
            return output;
        }

        #endregion

        public bool HasSelected
        {
            // Drives CanExecute of Delete, DeleteFiles and Download.
            get {return SelectedTreeItem != null; }
        }
        public bool IsModifiableFolder
        {
            // Uid 0, the root, and Uid 1 are excluded, so only other folders can be renamed.
            get { return HasSelected && SelectedTreeItem is FolderNode && SelectedTreeItem.Uid > 1; }
        }


        /// <summary>
        /// Polls the instrument once a second until its file system is not busy, then rebuilds the
        /// whole tree. Cancelling ct ends the wait with an OperationCanceledException, which leaves
        /// the task canceled and FolderList unchanged.
        /// </summary>
        private async Task GetInfoFromInstrumentAsync(CancellationToken ct)
        {
            IsFileSystemReady = !CommandsToInstrument.IsFileSystemBusy(Transport);
            while(!IsFileSystemReady)
            {
                ct.ThrowIfCancellationRequested();
                await Task.Delay(1000, ct);
                IsFileSystemReady = !CommandsToInstrument.IsFileSystemBusy(Transport);
            }
            // Starts at UID 0 with no parent and depth 0.
            FolderList = GenerateFolders(0, null, 0);
        }


        protected override void GetInfoFromInstrument()
        {
            // Starts a refresh only when commands are enabled and no refresh is running; a request
            // made while one runs is dropped, not queued.
            if(EnableCommands)
            {
                if(_taskGenerateFolders == null || _taskGenerateFolders.IsCanceled || _taskGenerateFolders.IsCompleted || _taskGenerateFolders.IsFaulted)
                {
                    _taskGenerateFolders = GetInfoFromInstrumentAsync(_cts.Token);
                }
            }
        } 

        protected override void Transport_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Transport_PropertyChanged(sender, e);

            // Clears the tree when neither USB nor Bluetooth is connected; while connected, any
            // transport property change requests a refresh, which the running-task check keeps to
            // one at a time.
            if (!Transport.USBConnected && !Transport.BluetoothConnected)
                FolderList = null;
            else if (Transport.USBConnected || Transport.BluetoothConnected)
                GetInfoFromInstrument();
        }

        protected override void SetLanguageStrings()
        {
            // Reloads every shown string from resources; RenameFolderValue and the progress label
            // are reset too, replacing typed rename text or a complete or failed message.
            FolderViewLabel = BrivaZaViewModelBase.LocRM.GetString("FolderViewLabel");
            RenameLabel = BrivaZaViewModelBase.LocRM.GetString("RenameLabel");
            DeleteLabel = BrivaZaViewModelBase.LocRM.GetString("DeleteLabel");
            DeleteFilesLabel = BrivaZaViewModelBase.LocRM.GetString("DeleteFilesLabel");
            NewFolderLabel = BrivaZaViewModelBase.LocRM.GetString("NewFolderLabel");
            SetActiveFolderTip = BrivaZaViewModelBase.LocRM.GetString("SetActiveFolderTip");
            SetActiveFolderLabel = BrivaZaViewModelBase.LocRM.GetString("SetActiveFolderLabel");
            DownloadTip = BrivaZaViewModelBase.LocRM.GetString("DownloadTip");
            DownloadLabel = BrivaZaViewModelBase.LocRM.GetString("DownloadLabel");
            RenameFolderValue = BrivaZaViewModelBase.LocRM.GetString("RenameFolderLabel");
            DownloadAllLabel = BrivaZaViewModelBase.LocRM.GetString("DownloadAllLabel");
            DownloadProgressLabel = BrivaZaViewModelBase.LocRM.GetString("DownloadIdleLabel");
            ProgressBarLabel = BrivaZaViewModelBase.LocRM.GetString("ProgressBarLabel");
        }


        /// <summary>
        /// Makes a tree structure of files and folders the recursive way. Does a depth first traversal of the file system.
        /// </summary>
        public List<Node> GenerateFolders(ushort UID, Node parent, int depth_level)
        {
            // Each call makes one folder node and returns it in a one-element list, which the
            // caller adds to its parent's Items with AddRange.
            FolderNode retval = new FolderNode { Parent = parent, Uid = UID };
            // The root gets a fixed display name; other folders read their name from the
            // instrument.
            retval.Name = UID == 0 ? "PCA 400" : CommandsToInstrument.GetNodeProperties(Transport, FilePropertyTypes.FOLDER_NAME, UID);

            List<Node> currentLevel = new List<Node>();

            currentLevel.Add(retval);                                      

            // depth_level limits how far down the tree the recursion goes; a deeper folder is shown
            // without its contents. Folders are listed before files, so sub folders come first in
            // Items.
            if (depth_level <= 2)
            {
                // With depth_level 0 at the root, folders at levels 0, 1 and 2 are listed; a
                // folder reached at level 3 keeps an empty Items list.
                int count = 0;
                ushort[] uids = ExecuteQueryFileFolders(UID, (byte)NodeTypes.FS_FOLDER);
                if(uids != null) { count = uids.Length; }
                for (int i = 0; i < count; i++)
                {
                    retval.Items.AddRange(GenerateFolders(uids[i], retval, depth_level + 1));
                }

                count = 0;
                uids = ExecuteQueryFileFolders(UID, (byte)NodeTypes.FS_FILE);
                if (uids != null) { count = uids.Length; }
                for (int i = 0; i < count; i++)
                {
                    // Each file costs one name query to the instrument, and its Parent link is
                    // what BuildDataRow walks to find folder names.
                    FileNode tempNode = new FileNode { Parent = retval, Uid = uids[i], Name = CommandsToInstrument.GetNodeProperties(Transport, FilePropertyTypes.FILE_NAME, uids[i]) };
                    retval.Items.Add(tempNode);
                }
            }
            return currentLevel;

        }

    }
}
