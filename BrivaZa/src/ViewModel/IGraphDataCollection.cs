using System.Collections.Generic;
using Discovery;
using BrivaZa.Model;

namespace BrivaZa.ViewModel
{
    /// <summary>
    /// Holds list of GraphData that is updated every second by data from instrument.
    /// </summary>
    public interface IGraphDataCollection
    {
        /// <summary>
        /// List of GraphData
        /// </summary>
        List<GraphData> GraphList { get; }

        /// <summary>
        /// Registers a DataStreamingViewModel to obtain event notification when
        /// number of vents changes between models.
        /// </summary>
        /// <param name="vm"></param>
        void RegisterDataStreaming(DataStreamingViewModel vm);

        /// <summary>
        /// Registers a ReportGenerationViewModel to obtain additional calculation data
        /// when requesting report
        /// </summary>
        /// <param name="vm"></param>
        void RegisterReportGeneration(ReportGenerationViewModel vm);
    }
}
