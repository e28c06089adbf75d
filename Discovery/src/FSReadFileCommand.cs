#region Using Directives
using System;
using System.IO;
#endregion Using Directives
namespace Discovery
{
	/// <summary>Discovery File System - Read data log file
	/// </summary>
	/// <remarks>
	/// Get the content of the Datalog file
	/// </remarks>
	/// <include file='XMLComments.xml' path='//super[@name="header1"]/*' />
	public class FSReadFileCommand : Command<FSReadFileRequestPayload, FSReadFileResponsePayload>
	{
		/// <summary>
		/// Reads the data log file identified by nodeUID.
		/// </summary>
		public FSReadFileCommand(ITransport transport, ushort nodeUID)
			: base(transport, new FSReadFileRequestPayload(nodeUID), new RequestResponseFactory<FSReadFileResponsePayload>()) { }
		#region Command
		public override CommandType CommandType { get { return CommandType.ReadLogFile; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
		/// <summary>
		/// Standard default implementations of "Command" encodes. Operation return no data, simply reflects an error response.
		/// </summary>
		public override bool DeserializeIfResponseNotAccepted { get { return false; } }
		#endregion  Command
	}
} // namespace
