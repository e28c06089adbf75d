using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Discovery
{
	/// <summary>
	/// Get the instrument's display snapshot.
	/// Data are chunked in multiple packets.
	/// </summary>
	public class ColorScreenCaptureCommand
	{
		/// <summary>
		/// This method is broken out of the ^Get command class for reusability into subsequent setter and getter PC-GUI commands.
		/// </summary>
		/// <param name="transportItem">the comm channel being used</param>
		/// <param name="bitmapData">data struct to collect incoming bitmap data from instrument</param>
		public static SerialChunkedPayload SendGetPayloadInPackets(ITransport transportItem, ref DataChunk bitmapData)
		{
			// Tracing is on for every capture, so each packet writes several trace lines.
			bool bDebug = true;
			SerialChunkedPayload payloadResult = null;

			List<byte> lstReceived = new List<byte>();
			// The one-byte chunk sets the requested chunk size of 1 on every request; the
			// instrument decides how much it returns.
			DataChunk pktData = new DataChunk(1u);
			if (bDebug) Trace.WriteLine("Buffers: receivedData.Count=" + lstReceived.Count + " pktData.DataChunkArray.Length=" + pktData.DataChunkArray.Length);

			int chunkStartOffset = 0;
			int sizDataChunk = 0;
			bool flagLastPkt = false;
			if (bDebug) Trace.WriteLine("XmitInit: chunkStartOffset=" + chunkStartOffset + " sizDataChunk=" + sizDataChunk + " flagLastPkt=" + flagLastPkt);

			int iPkt = 0;
			// Loops until the instrument marks the transfer finished; a null response ends it
			// early.
			while (!flagLastPkt)
			{
				iPkt++;
				if (bDebug) Trace.WriteLine("PKT sent: iPkt=" + iPkt + " chunkStartOffset=" + chunkStartOffset + " pktData.DataChunkArray.Length=" + pktData.DataChunkArray.Length + " flagLastPkt=" + flagLastPkt);
				GetColorScreenCapture_APayload commandGet = new GetColorScreenCapture_APayload(transportItem, chunkStartOffset, pktData.DataChunkArray.Length, flagLastPkt, ref pktData);
				commandGet.Execute().Wait();
				payloadResult = commandGet.Response;
				if (payloadResult == null)
				{
					// Leaves bitmapData untouched and returns null so the caller can tell the
					// capture failed.
					break;
				}
				if (bDebug) Trace.WriteLine("Received response: " + payloadResult.ToString());

				sizDataChunk = payloadResult.ChunkSize.Data;
				flagLastPkt = payloadResult.FlagTransferFinished.Data;
				lstReceived.AddRange(payloadResult.ChunkData.Data.DataChunkArray);
				// The next request asks from the end of the bytes received so far, e.g. 0, then
				// 200 after a 200-byte chunk.
				chunkStartOffset += sizDataChunk;
			}

			// Only use valid data if Response contains payload data.
			if (payloadResult != null)
			{
				// Bytes are only copied out when the last response was not null.
				bitmapData.DataChunkArray = lstReceived.ToArray();
				if (bDebug) Trace.WriteLine("Xmit Done: receivedData.Count=" + lstReceived.Count + " pktData.Length=" + pktData.DataChunkArray.Length);
			}

			return payloadResult;
		}
	}

	/// <summary>
	/// Define the payload for GetCommand. This seems redundant.
	/// </summary>
	public class GetColorScreenCapture_APayload : SettingCommand<SerialChunkedPayload>
	{
		/// <summary>
		/// The offset is cast to UInt32 and the size to UInt16, so sizes above 65535 wrap.
		/// </summary>
		public GetColorScreenCapture_APayload(ITransport transport, int chunkStartOffset, int chunkSize, bool flagLastPkt, ref DataChunk chunkData)
			: base(transport, new SerialChunkedPayload((UInt32)chunkStartOffset, (UInt16)chunkSize, flagLastPkt, chunkData))
		{
		}
		#region Command
		/// <summary> <inheritdoc/>
		/// </summary>
		public override CommandType CommandType { get { return CommandType.ColorScreenCapture; } }
		/// <summary> <inheritdoc/>
		/// </summary>
		public override byte Flags { get { return REQUIRED_FLAGS; } }
		#endregion  Command
	}
}
