/*
 * Reads and writes the instrument's BSmart calibration text through a get and a set command
 * sharing the BSmartCalib command type. ProcessBSmartData splits a received reply into two
 * ten-character fields. It accepts a single trailing NUL character after either length.
 */
using System;

namespace Discovery
{
	#region BSmart calibration data
	/// <summary>
	/// Retrieves the instrument's BSmart calibration data.
	/// </summary>
	public class GetBSmartCalibCommand : GetCommand<BSmartCalibPayload>
	{
		public GetBSmartCalibCommand(ITransport transport) : base(transport) { }

#region ICommand Members
		public override CommandType CommandType { get { return CommandType.BSmartCalib; } }
		public override byte Flags => REQUIRED_FLAGS;
#endregion ICommand Members

		/// <summary>
		/// Returns null for a null response. For any other length, or for an 11 or 21 character
		/// text whose last character is not NUL, it returns an object whose two fields are never
		/// assigned.
		/// </summary>
		public static BSmartCalibData ProcessBSmartData(BSmartCalibPayload response)
		{
			BSmartCalibData storedBSmartCalibData = null;
			if (null != response)
			{
				storedBSmartCalibData = new BSmartCalibData();
				string strCalibData = (string)response.BSmartCalibText;
				// && binds tighter than ||, so this reads: exactly 10 characters, or 11 with a NUL
				// at index 10.
				if((10 == strCalibData.Length) ||
					(11 == strCalibData.Length) && (0 == strCalibData[10]))
				{
					storedBSmartCalibData.BSmartFromCalibData = strCalibData.Substring(0, 10);
					storedBSmartCalibData.BSmartCalib = "";
				}
				else if((20 == strCalibData.Length) ||
					(21 == strCalibData.Length) && (0 == strCalibData[20]))
				{
					// Example: a 21-character text ending in NUL gives characters 0 to 9 here and
					// 10 to 19 below, and the NUL is dropped.
					storedBSmartCalibData.BSmartFromCalibData = strCalibData.Substring(0, 10);
					if(20 == strCalibData.Length)
					{
						storedBSmartCalibData.BSmartCalib = strCalibData.Substring(10, 10);
					}
					else
					{
						storedBSmartCalibData.BSmartCalib = strCalibData.Substring(10, 10);
					}
				}
			}
			return storedBSmartCalibData;
		}
	}

	/// <summary>
	/// Sets the instrument's BSmart calibration data.
	/// </summary>
	public class SetBSmartCalibCommand : SetCommand<BSmartCalibPayload>
	{
		public SetBSmartCalibCommand(ITransport transport, bool trialFlag, string bSmartCalib)
			: base(transport, new BSmartCalibPayload(trialFlag, bSmartCalib))
		{
		}

#region ICommand Members
		public override CommandType CommandType { get { return CommandType.BSmartCalib; } }
		public override byte Flags => COMMAND_PROCESSED;
#endregion ICommand Members
	}
	#endregion BSmart calibration data
}
