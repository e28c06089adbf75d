using System;
using System.Collections.Generic;
using Discovery;

namespace BrivaZa.ViewModel
{
    /// <summary>
    /// Base Node, composite design pattern, Useful for Tree-View markup
    /// </summary>
    public class Node
    {
        /// <summary>
        /// Node's Parent
        /// </summary>
        public Node Parent { get; set; }

        /// <summary>
        /// Node's Unique Id
        /// </summary>
        public ushort Uid { get; set; }

        /// <summary>
        /// Node's Name
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// Folder Node, composite design pattern, Useful for Tree-View markup
    /// </summary>
    public class FolderNode : Node
    {
        /// <summary>
        /// Folder child items list, contains both folders and files nodes
        /// </summary>
        public List<Node> Items { get; set; }

        /// <summary>
        /// Constructor, initializes items list
        /// </summary>
        public FolderNode()
        {
            Items = new List<Node>();
        }
    }

    /// <summary>
    /// File Node, composite design pattern, Useful for Tree-View markup
    /// </summary>
    public class FileNode : Node
    {
        // Uid and Name (Inherited)
        // Parent (Inherited)
    }

    /// <summary>
    /// Payload sent with live streaming data: a batch of graph points, a done flag, the sample time
    /// and the derived values for that sample.
    /// </summary>
    public class SendLiveData
    {
        public List<GraphData> Data { get; set; }
        public bool IsDone { get; set; }
        public DateTime Timestamp { get; set; }
        public PCA400DerivedValues Values { get; set; }
    }

    /// <summary>
    /// Parameters sent for a streaming run. Duration and Interval are typed as object, so receivers
    /// must cast them to whatever type the sender used.
    /// </summary>
    public class SendParameters
    {
        public object Duration { get; set; }
        public object Interval { get; set; }
        public int ParamCount { get; set; }
    }
}
