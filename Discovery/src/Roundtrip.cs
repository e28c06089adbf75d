using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using log4net;

namespace Discovery
{
    /// <summary>
    /// One command/response exchange: frames the command type, flags and body, sends it and checks
    /// the reply header.
    /// </summary>
    public class Roundtrip : IRoundtrip
    {
        #region Properties

        private readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private IRoundtripInfo roundtripInfo;
        public Roundtrip(IRoundtripInfo roundtripInfo)
        {
           this.roundtripInfo = roundtripInfo;
        }
                   
        #endregion

        #region Methods

        /// <summary>
        /// Request frame: one command-type byte, one flags byte, then the body bytes. For example,
        /// type 0x05, flags 0x00 and body {0x01, 0x02} give 05 00 01 02.
        /// </summary>
        public Task<byte[]> Execute()
        {
            byte[] sendData = null;
            using (var sendStream = new MemoryStream())
            using (var sendWriter = new BinaryWriter(sendStream))
            {
                sendWriter.Write((byte) roundtripInfo.CommandType);
                sendWriter.Write(roundtripInfo.Flags);
                sendWriter.Write(roundtripInfo.Body);
                sendData = sendStream.ToArray();
            }

            // Log the bytes that will be sent.
            var logText = new System.Text.StringBuilder();
            logText.AppendFormat("Execute(): Sending {0} bytes:", sendData.Length);
            foreach (var b in sendData)
            {
                logText.AppendFormat(" {0:X2}", b);
            }
            _log.Debug(logText);

            // Then, send and receive bytes.
            return roundtripInfo.Transport.SendAndReceiveBytesAsync(sendData).ContinueWith<byte[]>(transportResult =>
            {
                byte[] responseData = null;
                // A null transport result yields null with nothing logged beyond the send.
                if (transportResult.Result != null)
                {
                    // Log the bytes the were just received.
                    logText =  new System.Text.StringBuilder();
                    logText.AppendFormat("Execute(): Received {0} bytes:", transportResult.Result.Length);
                    foreach (var b in transportResult.Result)
                    {
                        logText.AppendFormat(" {0:X2}", b);
                    }
                    _log.Debug(logText);

                    // Then, parse the response bytes.
                    try
                    {
                        using (var receiveStream = new MemoryStream(transportResult.Result))
                        using (var receiveReader = new BinaryReader(receiveStream))
                        {
                            // Reply frame mirrors the request: type byte, flags byte, then
                            // payload. A reply shorter than two bytes ends in EndOfStreamException
                            // and a null result.
                            var responseCommandType = receiveReader.ReadByte();
                            var responseFlags = receiveReader.ReadByte();

                            // A mismatched type or rejected flags also give null, so callers
                            // cannot tell them apart from a transport failure.
                            if (responseCommandType != (byte)roundtripInfo.CommandType)
                            {
                                _log.WarnFormat("Execute(): Received unexpected message type: Expected({0}), Received({1})", roundtripInfo.CommandType, responseCommandType);
                            }
                            else if (!roundtripInfo.ResponseFlagValidator(responseFlags))
                            {
                                _log.WarnFormat("Execute(): Command returned error: Flags({0})", responseFlags);
                            }
                            else
                            {
                                // The payload is everything after the two header bytes and may be
                                // empty but not null.
                                responseData = receiveReader.ReadBytes((int) (receiveStream.Length - receiveStream.Position));
                            }
                        }
                    }
                    catch (ArgumentNullException ex)
                    {
                        _log.Warn("Execute(): ArgumentNullException", ex);
                    }
                    catch (EndOfStreamException ex)
                    {
                        _log.Warn("Execute(): Read past end of stream", ex);
                    }
                }
                return responseData;
            });
        }

        /// <summary>
        /// Validates the response flags of the argument using the default requirements.
        /// </summary>
        /// <param name="responseFlags"></param>
        /// <returns>True if the response flags are valid, false if otherwise.</returns>
        public static bool DefaultResponseFlagValidator(byte responseFlags)
        {
            return ValidateResponseFlags(responseFlags, false);
        }

        /// <summary>
        /// Validates the response flags of the argument, even if the "Accepted" flag is unset.
        /// </summary>
        /// <param name="responseFlags"></param>
        /// <returns>True if the response flags are valid, false if otherwise.</returns>
        public static bool ValidIfNotAcceptedResponseFlagValidator(byte responseFlags)
        {
            return ValidateResponseFlags(responseFlags, true);
        }

        /// <summary>
        /// Validates the response flags, determining if "Accepted" validity is required or not.
        /// </summary>
        /// <param name="responseFlags"></param>
        /// <param name="validIfNotAccepted"></param>
        /// <returns>True if the response flags are valid, false if otherwise.</returns>
        private static bool ValidateResponseFlags(byte responseFlags, bool validIfNotAccepted)
        {
            // A reply is valid only if IsResponse is set and, unless validIfNotAccepted is true,
            // Accepted is set too.
            return (CheckFlag(Flag.IsResponse, responseFlags) &&
                    (CheckFlag(Flag.Accepted, responseFlags) || validIfNotAccepted));
        }

        /// <summary>
        /// Checks whether a given flag is set in a flags byte.
        /// </summary>
        /// <param name="flagToCheck"></param>
        /// <param name="flags"></param>
        /// <returns></returns>
        private static bool CheckFlag(Flag flagToCheck, byte flags)
        {
            bool retVal = false;
            // Flag values up to 0x0F are compared as a whole code against the low nibble; larger
            // ones are tested as single bits. For example, with flags 0x83 the code 0x03 matches,
            // but 0x01 does not.
            if ((byte)flagToCheck <= 0x0F)
	        {
                retVal = ((flags & 0x0F) == (byte)flagToCheck);
            }
            else
            {
			    retVal = ((flags & (byte)flagToCheck) != 0x00);
            }
            return retVal;
        }
        #endregion
    }
    }
