using System;
using System.Diagnostics;
using System.IO;

namespace Discovery
{
	/// <summary>
	/// This method is broken out of the ^Set command class for reusability into subsequent setter and getter PC-GUI commands.
	/// Break user logo data into multiple packets.
	/// </summary>
	public class SetFproUserLogoCommand
	{
		/// <summary>
		/// This method is broken out of the ^Set command class for reusability into subsequent setter and getter PC-GUI commands.
		/// </summary>
		/// <param name="transportItem">comm channel being used</param>
		public static EmptyPayload SendDefaultPayload(ITransport transportItem)
		{
			// Sends one empty chunk at offset 0 marked as last, so the instrument gets a finished
			// transfer with no logo bytes.
			SetUserLogo_APayload commandSet = new SetUserLogo_APayload(transportItem, 0, 0, true, new DataChunk(0u));
			commandSet.Execute().Wait();

			return commandSet.Response;
		}

		/// <summary>
		/// This method is broken out of the ^Set command class for reusability into subsequent setter and getter PC-GUI commands.
		/// Break user logo data into multiple packets.
		/// </summary>
		/// <param name="transportItem">comm channel being used</param>
		/// <param name="userLogoData">user logo struct magnified from size of image buffer</param>
		public static EmptyPayload SendSetPayloadInPackets(ITransport transportItem , UserLogoData userLogoData)
		{
			bool bDebug = false;
			EmptyPayload payloadResult = null;

			if (bDebug) Trace.WriteLine("Args: userLogoData.ActualWidth=" + userLogoData.UserLogoDim.ActualWidth + " userLogoData.ActualHeight=" + userLogoData.UserLogoDim.ActualHeight + " userLogoData.ArrayLength=" + userLogoData.UserLogoArray.Length);

			// Calc number of packets needed ...
			payloadResult = null;
			// Each packet holds at most 250 bytes of the combined header and image stream.
			int sizDataChunk = 250; // size of payload data chunk
			int sizUserLogoArray = userLogoData.UserLogoArray.Length;
			// The header is width and height, 2 bytes each, so 4 bytes total.
			int sizUserLogoHeader = 2 * sizeof(System.UInt16);
			// Rounds up: a 1000-byte image gives (4 + 1000 + 249) / 250 = 5 packets.
			int numPayloads = (sizUserLogoHeader + sizUserLogoArray + sizDataChunk - 1) / sizDataChunk;
			if (bDebug) Trace.WriteLine("Calc: numPayloads=" + numPayloads + " sizUserLogoArray=" + sizUserLogoArray + " sizUserLogoHeader=" + sizUserLogoHeader + " sizDataChunk=" + sizDataChunk);

			// ... then send packetized "user logo" data bitmap
			int chunkStartOffset = 0;
			DataChunk dataClump = new DataChunk();

			using (MemoryStream dataStream = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(dataStream))
				{
					// Width and height are written first, so packet 0 starts with the 4-byte
					// header.
					writer.Write(userLogoData.UserLogoDim.ActualWidth);
					writer.Write(userLogoData.UserLogoDim.ActualHeight);
					foreach (byte byt in userLogoData.UserLogoArray)
						writer.Write(byt);
					dataClump.DataChunkArray = dataStream.ToArray();
				}
			}
			DataChunk pktData = new DataChunk();
			for (int iPayload = 0; iPayload < numPayloads; iPayload++)
			{
				int iStartData = iPayload * sizDataChunk;
				int iEndData = iStartData + sizDataChunk;
				if (bDebug) Trace.WriteLine("chunkStartOffset=" + chunkStartOffset + " iStartData=" + iStartData + " iEndData=" + iEndData);
				using (MemoryStream dataStream = new MemoryStream())
				{
					using (BinaryWriter writer = new BinaryWriter(dataStream))
					{
						int iByte = 0;
						try
						{
							// The last packet runs past the array end; the index exception stops
							// it, leaving a short final chunk.
							for (iByte = iStartData; iByte < iEndData; iByte++)
							{
								writer.Write(dataClump.DataChunkArray[iByte]);
							}
						}
						catch (System.IO.EndOfStreamException eos)
						{
						}
						catch (System.IndexOutOfRangeException aore)
						{
							if (bDebug) Trace.WriteLine("iPayload=" + iPayload + " iByte=" + iByte + " iEndData=" + iEndData);
						}
						finally
						{
							// Runs even after the exception, so the partial last chunk is still
							// sent.
							pktData.DataChunkArray = dataStream.ToArray();
						}
					}
				}
				// Only the final packet carries the finished flag.
				bool flagLastPkt = (iPayload == (numPayloads - 1));
				if (bDebug) Trace.WriteLine("PKT: chunkStartOffset=" + chunkStartOffset + " pktData.DataChunkArray.Length=" + pktData.DataChunkArray.Length + " flagLastPkt=" + flagLastPkt);
				SetUserLogo_APayload commandSet = new SetUserLogo_APayload(transportItem, chunkStartOffset, pktData.DataChunkArray.Length, flagLastPkt, pktData);
				commandSet.Execute().Wait();
				// Only the last response is returned; earlier responses are dropped.
				payloadResult = commandSet.Response;
				if (bDebug) Trace.WriteLine("Received response: " + payloadResult.ToString());

				if (bDebug) Trace.WriteLine("Loop: iPayload=" + iPayload + " of numPayloads=" + numPayloads);

				// Offsets step by 250 because every packet but the last is full.
				chunkStartOffset += sizDataChunk;
			}
			return payloadResult;
		}
	}

	/// <summary>
	/// Define the payload for setCommand. This seems redundant.
	/// </summary>
	public class SetUserLogo_APayload : SetCommand<SerialChunkedPayload>
	{
		/// <summary>
		/// The offset is cast to UInt32 and the size to UInt16 on the wire.
		/// </summary>
		public SetUserLogo_APayload(ITransport transport, int chunkStartOffset, int chunkSize, bool flagLastPkt, DataChunk chunkData)
			: base(transport, new SerialChunkedPayload((UInt32)chunkStartOffset, (UInt16)chunkSize, flagLastPkt, chunkData))
		{
		}
		#region Command
		/// <summary> <inheritdoc/>
		/// </summary>
		public override CommandType CommandType { get { return CommandType.FproUserLogo; } }
		#endregion  Command
	}
}
