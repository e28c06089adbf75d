/*
 * Builds the fixed set of twenty GraphData entries, each with its starting plot range,
 * O2-reference flag and resolution, and then attaches the streaming and report view models to
 * every entry. The Register methods must run before ToGraph or ToReport on any entry can take
 * effect.
 */
using System.Collections.Generic;

namespace BrivaZa.ViewModel
{
    public class GraphDataCollection : IGraphDataCollection
    {
        public List<GraphData> GraphList { get; private set; }

        public GraphDataCollection()
        {
            GraphList = new List<GraphData>();
            GraphList.Add(new GraphData("O2", -1, 25, false, 0.1));
            GraphList.Add(new GraphData("CO", -1, 80000, false, 1.0));
            GraphList.Add(new GraphData("NO", -1, 6000, false, 1.0));
            GraphList.Add(new GraphData("NO2", -1, 1000, false, 1.0));
            GraphList.Add(new GraphData("NOx", -1, 7000, false, 1.0));
            GraphList.Add(new GraphData("SO2", -1, 10000, false, 1.0));
            GraphList.Add(new GraphData("T-Stack", -4, 2200, false, 1.0));
            GraphList.Add(new GraphData("T-Air", -4, 1000, false, 0.1));
            GraphList.Add(new GraphData("Eff", -1, 100, false, 0.1));
            GraphList.Add(new GraphData("CO2", -1, 25, false, 0.1));
            // The five parameters marked (#) are created with refO2 true; all others are created
            // with it false.
            GraphList.Add(new GraphData("CO(#)", -1, 10000, true, 1.0));
            GraphList.Add(new GraphData("NO(#)", -1, 10000, true, 1.0));
            GraphList.Add(new GraphData("NO2(#)", -1, 10000, true, 1.0));
            GraphList.Add(new GraphData("SO2(#)", -1, 10000, true, 1.0));
            GraphList.Add(new GraphData("NOx(#)", -1, 10000, true, 1.0));
            GraphList.Add(new GraphData("EA", -1, 250, false, 1.0));
            // Lambda is the one entry whose range starts at 1 rather than below zero.
            GraphList.Add(new GraphData("Lambda", 1, 10,false, 0.01));
            GraphList.Add(new GraphData("CO/CO2", -1, 3500, false, 1.0));
            GraphList.Add(new GraphData("QA", -1, 100, false, 1.0));
            GraphList.Add(new GraphData("Eta", -1, 115, false, 1.0));
        }
        public void RegisterDataStreaming(DataStreamingViewModel vm)
        {
            // Overwrites any view model assigned earlier; every entry ends up sharing the same
            // instance.
            foreach(GraphData data in GraphList)
            {
                data.GraphVm = vm;
            }
        }
        public void RegisterReportGeneration(ReportGenerationViewModel vm)
        {
            foreach (GraphData data in GraphList)
            {
                data.ReportVm = vm;
            }
        }
    }
}
