#region Using Directives
using System;
#endregion Using Directives
namespace Discovery
{
	/// <summary>
	/// Factory defaults selected options of non-volatile menu data
	/// for Discovery.
	/// </summary>
	public class SetDefaultNVDataCommand : SetCommand<SerializableByte>
	{
		/// <summary>
		/// Factory defaults performed on instrument requires code responsiveness to this command
		/// tested against WIN32 OS context for ZA versus USB connectivity. OR'ed flags of
		/// reqDefaultingUSBdnd | reqDefaultingSettings .
		/// </summary>
		public SetDefaultNVDataCommand(ITransport transport, byte defaultingFlag)
			: base(transport, new SerializableByte(defaultingFlag))
		{
		}
		/// <summary>
		/// Defaults both categories: flag 1 or 2 gives 3.
		/// </summary>
		public SetDefaultNVDataCommand(ITransport transport)
			: base(transport, new SerializableByte(NVDataDefaultingFlag))
		{
		}
		#region Command
		public override CommandType CommandType { get { return CommandType.DefaultNVData; } }
		#endregion  Command
		/// <summary>
		/// Flags indicating which categories of NVData to default.
		/// </summary>
		public static byte USB_DND_CONFIG = 1; // drive,char,fstype,USBSerial
		/// <summary>
		/// Flags indicating which categories of NVData to default.
		/// </summary>
		public static byte USB_DND_SETTINGS = 2;
		/// <summary>
		/// Aggregated default to factory state.
		/// </summary>
		public static byte NVDataDefaultingFlag = (byte)(USB_DND_CONFIG | USB_DND_SETTINGS);
	} // end of Command class

} // namespace
