/*
 * Builds a set command that tells the instrument to delete file system nodes, either a single node
 * by UID or several UIDs of one node type.
 */
namespace Discovery
{
	/// <summary> File System: Delete Files and Folders </summary>
	public class FSDeleteNodeCommand : SetCommand<FSDeleteNodePayload>
	{
		public FSDeleteNodeCommand(ITransport transport, ushort nodeUID)
			: base(transport, new FSDeleteNodePayload(nodeUID))
		{
		}
		/// <summary>
		/// The count is passed on separately from the array.
		/// </summary>
		public FSDeleteNodeCommand(ITransport transport, byte nodeType, ushort[] nodeUIDs, byte numNodes)
			: base(transport, new FSDeleteNodePayload(nodeType, nodeUIDs, numNodes))
		{
		}
		#region Command
		public override CommandType CommandType { get { return CommandType.DeleteFileFolder; } }
		public override byte Flags { get { return COMMAND_PROCESSED; } }
		#endregion  Command
	} // class Command
} // namespace
