using BrivaZa.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;

namespace BrivaZa.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
            // This must run before any GetInstance call, because every view model property below
            // resolves through ServiceLocator.Current.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            // The designer gets mock graph data, so bindings render without a connected
            // instrument.
            if (ViewModelBase.IsInDesignModeStatic)
            {
                SimpleIoc.Default.Register<IGraphDataCollection, MockGraphDataCollection>();
            }
            else
            {
                SimpleIoc.Default.Register<IGraphDataCollection, GraphDataCollection>();
            }
            
            // The true argument creates the TransportManager at registration, so a single
            // transport exists before any view model that takes it in its constructor is built.
            SimpleIoc.Default.Register<TransportManager>(true);
            // Each view model is registered once, and SimpleIoc returns the same instance on every
            // GetInstance call, so all bindings share one view model.
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<DataStreamingViewModel>();
            SimpleIoc.Default.Register<SavedDataViewModel>();
            SimpleIoc.Default.Register<ReportGenerationViewModel>();
            SimpleIoc.Default.Register<InstrumentConfigViewModel>();
            SimpleIoc.Default.Register<InstalledSensorsViewModel>();
            SimpleIoc.Default.Register<StatusViewModel>();
            SimpleIoc.Default.Register<CalibrationViewModel>();
        }

        /// <summary>
        /// Gets the Main property.
        /// </summary>
        /// <returns>The view model instance</returns>
        public MainViewModel Main
        {
            get
            {
                return ServiceLocator.Current.GetInstance<MainViewModel>();
            }
        }

        /// <summary>
        /// Gets the DataStreaming property.
        /// </summary>
        /// <returns>The view model instance</returns>
        public DataStreamingViewModel DataStreaming
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DataStreamingViewModel>();
            }
        }

        /// <summary>
        /// Gets the SavedData property.
        /// </summary>
        /// <returns>The view model instance</returns>
        public SavedDataViewModel SavedData
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SavedDataViewModel>();
            }
        }

        /// <summary>
        /// Gets the ReportGeneration property.
        /// </summary>
        /// <returns>The view model instance</returns>
        public ReportGenerationViewModel ReportGeneration
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ReportGenerationViewModel>();
            }
        }

        /// <summary>
        /// Gets the InstrumentConfig property.
        /// </summary>
        /// <returns>The view model instance</returns>
        public InstrumentConfigViewModel InstrumentConfig
        {
            get
            {
                return ServiceLocator.Current.GetInstance<InstrumentConfigViewModel>();
            }
        }

        /// <summary>
        /// Gets the InstalledSensors property.
        /// </summary>
        /// <returns>The view model instance</returns>
        public InstalledSensorsViewModel InstalledSensors
        {
            get
            {
                return ServiceLocator.Current.GetInstance<InstalledSensorsViewModel>();
            }
        }

        /// <summary>
        /// Gets the Status property.
        /// </summary>
        /// <returns>The view model instance</returns>
        public StatusViewModel Status
        {
            get
            {
                return ServiceLocator.Current.GetInstance<StatusViewModel>();
            }
        }

        /// <summary>
        /// Gets the Calibration property.
        /// </summary>
        /// <returns>The view model instance</returns>
        public CalibrationViewModel Calibration
        {
            get
            {
                return ServiceLocator.Current.GetInstance<CalibrationViewModel>();
            }
        }

        /// <summary>
        /// Called on exit: the main view model's cleanup stops the transport.
        /// </summary>
        public static void Cleanup()
        {
            ServiceLocator.Current.GetInstance<MainViewModel>().Cleanup();
        }
    }
}
