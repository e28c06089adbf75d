/*
 * Wraps the instrument's request/response commands in static helpers that block until each reply
 * arrives and return plain values or fall back to defaults. A cached description of the
 * instrument, filled by GetInstrumentInformation, is shared by every other member:
 * IsCommandSupported checks each request against its list of supported command ids, and ChangeMode
 * reads its operating mode. GetInstrumentInformation must therefore succeed before any other call;
 * until then, nearly every getter returns its default and every setter does nothing.
 * FlashApplication combines the mode changes, the support checks and the programming commands into
 * one sequence that reports its progress to a BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Discovery;
using System.Threading;

namespace BrivaZa.Model
{
    /// <summary>
    /// All members are static, so every caller in the process shares one instrument cache and one
    /// display flag; the class holds no per-connection state apart from those two.
    /// </summary>
    public class CommandsToInstrument
    {
        /// <summary>
        /// The logger is named after the declaring type, found by reflection, so log output from
        /// this class is grouped under its full type name.
        /// </summary>
        protected static readonly log4net.ILog _log = log4net.LogManager.GetLogger(
                                                          System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Time allowed for an ordinary mode change, in milliseconds; ChangeMode turns it into a
        /// count of one-second polls, 3000 giving 3 tries.
        /// </summary>
        private const int MODE_SWITCH_TIME = 3000;
        /// <summary>
        /// Longer allowance for transitions into Final or Switch, which ChangeMode turns into 6
        /// one-second polls.
        /// </summary>
        private const int POWER_SWITCH_TIME = 6000;

        /// <summary>
        /// Holds the last successful GetInstrumentInformation result; a failed query leaves the
        /// previous value in place, so it can be stale after a disconnect. Null until the first
        /// success, which makes IsCommandSupported return false for everything.
        /// </summary>
        private static InstrumentInformation devInfo = null;  // local storage

        /// <summary>
        /// When set, a failed support check also opens a modal message box naming the command,
        /// which blocks the calling thread until the user dismisses it.
        /// </summary>
        public static bool flagDisplayUnsupportedCmd = false;

        /// <summary>
        /// Returns true only if the cached instrument information lists cmdId. Returns false with
        /// no message when nothing has been cached yet.
        /// </summary>
        public static bool IsCommandSupported(CommandType cmdId)
        {
            bool ret = false;
            // Both null cases fall through to false without the message box, because the flag
            // check sits inside this block.
            if (null != devInfo && null != devInfo.devSupportedCommands)
            {
                // Length of the supported-command list as reported by the instrument. The next
                // line indexes its final entry.
                int sizCmdArray = devInfo.devSupportedCommands.Length;
                // Uses the final entry as an upper bound: an id above it is rejected without
                // scanning. For the list {1, 5, 9}, id 12 skips the loop and returns false, while
                // id 5 is found by the loop at index 1.
                if (cmdId <= (CommandType)devInfo.devSupportedCommands[sizCmdArray - 1])
                {
                    // Linear scan over the byte ids, with each one cast to CommandType so it can
                    // be compared with the requested command.
                    for (int i = 0; i < sizCmdArray; i++)
                    {
                        if (cmdId == (CommandType)devInfo.devSupportedCommands[i])
                        {
                            ret = true;
                            break;
                        }
                    }
                }

                // The message box is shown only for an actual miss against a loaded list and only
                // while flagDisplayUnsupportedCmd is on.
                if ((ret == false) && flagDisplayUnsupportedCmd)
                {
                    ShowUnsupportedCommand(cmdId);
                }
            }

            return ret;
        }

        /// <summary>
        /// Reports an unsupported command to the user through a WPF message box with an OK button
        /// only.
        /// </summary>
        private static void ShowUnsupportedCommand(CommandType cmdId)
        {
            // Prints the enum name, then the byte value in decimal and in hex; a command whose
            // value is 26 reads "26 or 0x1a".
            string sMsg = string.Format("Command '{0}' ({1:d} or 0x{1:x}) is not supported by the instrument", cmdId.ToString(), (byte)cmdId);
            string sTitle = "Command";
            System.Windows.MessageBoxButton mbButtons = System.Windows.MessageBoxButton.OK;
            System.Windows.MessageBox.Show(sMsg, sTitle, mbButtons);
        }

        /// <summary>
        /// Sends the instrument type/status query and, on a reply, rebuilds the shared devInfo
        /// cache that IsCommandSupported, FlashApplicationCapable, GetInstrumentVersion and
        /// ChangeMode rely on. Returns the raw payload, or null on failure.
        /// </summary>
        public static InstrumentInformationPayload GetInstrumentInformation(ITransport transport)
        {
            InstrumentTypeStatusCommand cmd = new InstrumentTypeStatusCommand(transport);
            // Blocks the calling thread until the command's task completes, which is the pattern
            // used by every command in this class.
            cmd.Execute().Wait();
            InstrumentInformationPayload resp = cmd.Response;

            //can be null if error
            if (null != resp)
            {
                // The reply's count of supported commands sizes the new InstrumentInformation
                // before its fields are filled.
                int cntCmds = resp.SupportedCommands.Data.Length;
                // A fresh object replaces the cache, so no supported commands or mode carry over
                // from the previous query.
                devInfo = new InstrumentInformation(cntCmds);

                devInfo.devModelClass = (ModelClass)resp.InstrumentModelClass;

                devInfo.devOperatingMode = (OperatingMode)resp.OperatingMode;
                devInfo.maxReceiveBufferSize = (ushort)resp.MaximumReceiveSize;
                devInfo.maxTransmitBufferSize = (ushort)resp.MaximumTransmitSize;
                devInfo.devVersion = (string)resp.VersionString;

                // The supported list is taken in the order the instrument sends it.
                // IsCommandSupported relies on this order when it treats the final entry as the
                // largest id.
                devInfo.devSupportedCommands = (byte[])resp.SupportedCommands;

                //The following are for debugging
                _log.Debug("InstrumentInformation");
                _log.Debug("  devModelClass: " + devInfo.devModelClass.ToString());

                _log.Debug("  devSupportedCommands count: " + cntCmds.ToString());
                _log.Debug("  devSupportedCommands: ");
                _log.Debug("    idx CmdType");
                // Logs each supported command with a 1-based index; entry 0 holding command 10
                // prints as "001 010 0xa".
                for (int i = 0; i < cntCmds; i++)
                {
                    // The same argument is formatted twice, as a three-digit decimal and in hex.
                    _log.DebugFormat("    {0:d3} {1:d3} 0x{1:x}", (i + 1), devInfo.devSupportedCommands[i]);
                }
            }

            // Returns the payload even though the cache is already updated, so callers can treat a
            // null result as a communication failure.
            return resp;
        }

        /// <summary>
        /// Does not send anything; it returns the version captured by the last successful
        /// GetInstrumentInformation, or an empty string if none exists.
        /// </summary>
        public static string GetInstrumentVersion(ITransport transport)
        {
            // Both the cache and its version string must be present; otherwise an empty string
            // comes back.
            if (null != devInfo && null != devInfo.devVersion)
            {
                return devInfo.devVersion;
            }
            return string.Empty;
        }

        /// <summary>
        /// Decides from the cached mode and command list whether flashing can proceed; false when
        /// nothing is cached.
        /// </summary>
        public static bool FlashApplicationCapable()
        {
            bool ret = false;

            // Guards the switch below, which would otherwise dereference a null cache.
            if (null == devInfo)
            {
                return false;
            }

            switch (devInfo.devOperatingMode)
            {
                // In Boot mode, all five programming and mode-reset commands must be listed,
                // because FlashApplication uses each of them after entering this mode.
                case OperatingMode.Boot:
                    ret = IsCommandSupported(CommandType.ProgFlashInfo)
                            && IsCommandSupported(CommandType.ProgPrepare)
                            && IsCommandSupported(CommandType.ProgWrite)
                            && IsCommandSupported(CommandType.ProgVerify)
                            && IsCommandSupported(CommandType.ResetAndChangeMode);
                    break;

                // Outside boot mode only the flash-info command is required, which lets a caller
                // learn that the instrument can be flashed before switching it to boot.
                case OperatingMode.Normal:
                case OperatingMode.Switch:
                case OperatingMode.Final:
                    ret = IsCommandSupported(CommandType.ProgFlashInfo);
                    break;

                // An unrecognised mode leaves ret false.
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Asks the instrument to reset into the requested mode and then polls once a second until
        /// it reports the expected mode or the allowance runs out. Reads devInfo.devOperatingMode
        /// directly, so GetInstrumentInformation must have succeeded first.
        /// </summary>
        public static bool ChangeMode(USBTransport transport, OperatingMode mode)
        {
            bool success = false;
            // Default allowance of 3 seconds; a transition to Final or Switch raises it to 6
            // seconds.
            int waitMs = MODE_SWITCH_TIME;
            // The mode to wait for can differ from the one requested, as the Boot and Switch
            // branches below show.
            OperatingMode expectedMode = mode;  // by default, expect to get the requested mode

            // Transition table keyed on the current cached mode. Any pair not listed returns false
            // without sending a command, and requesting the current mode returns true at once.
            switch (devInfo.devOperatingMode)
            {
                case OperatingMode.Normal:
                    switch (mode)
                    {
                        case OperatingMode.Boot:
                            break;

                        case OperatingMode.Normal:
                            // Returning here skips the reset command, so a request for the current
                            // mode costs no round trip.
                            return true;  // by definition, we are already there

                        case OperatingMode.Final:
                        case OperatingMode.Switch:
                            // Normal to Final or Switch uses the longer 6-second allowance and
                            // expects the requested mode itself.
                            waitMs = POWER_SWITCH_TIME;
                            break;

                        default:
                            return false;  // there is no mode transition that is defined
                    }
                    break;

                // From Boot only Normal is accepted (Boot itself returns true); Final and Switch
                // are refused.
                case OperatingMode.Boot:
                    switch (mode)
                    {
                        case OperatingMode.Normal:
                            // A Normal request from Boot counts as done once the instrument
                            // reports Switch, not Normal.
                            expectedMode = OperatingMode.Switch;
                            break;

                        case OperatingMode.Boot:
                            return true;  // by definition, we are already there

                        default:
                            // Boot to Final or Switch has no defined transition, so nothing is
                            // sent.
                            return false;
                    }
                    break;

                // From Switch, Normal and Boot keep the 3-second allowance and expect the
                // requested mode.
                case OperatingMode.Switch:
                    switch (mode)
                    {
                        case OperatingMode.Normal:
                        case OperatingMode.Boot:
                            break;

                        case OperatingMode.Switch:
                            return true;  // by definition, we are already there

                        // Switch to Final waits 6 seconds and counts as done once the instrument
                        // reports Normal.
                        case OperatingMode.Final:
                            waitMs = POWER_SWITCH_TIME;
                            // Paired with the Boot-to-Normal case, this gives FlashApplication's
                            // exit sequence: Boot to Switch, then Switch to Normal.
                            expectedMode = OperatingMode.Normal;
                            break;

                        default:
                            return false;
                    }
                    break;

                // A current mode of Final, or any other value, refuses every request.
                default:
                    return false;
            }

            // The command carries the requested mode, not expectedMode; the instrument decides
            // where it lands.
            SetResetAndChangeModeCommand setModeCmd =
                    new SetResetAndChangeModeCommand(transport, mode);
            setModeCmd.Execute().Wait();
            // With no reply to the reset, polling is skipped and the method returns false.
            if (null != setModeCmd.Response)
            {
                //
                // Give the device time to change modes...
                // First check to see if transport is needed to restart
                //
                int cntSeconds = waitMs / 1000;
                // One try per second: 3000 ms gives 3 tries and 6000 ms gives 6.
                int tryLimit = cntSeconds;

                // The post-decrement tests the old value, so with tryLimit 3 the loop runs exactly
                // 3 times unless success ends it early.
                while (!success && tryLimit-- > 0)
                {
                    // The delay comes before each query, giving the instrument a full second to
                    // reset before the first poll.
                    Thread.Sleep(1000);
                    // Re-querying replaces devInfo, so the mode checked next is fresh and the
                    // cache reflects the new mode on return.
                    if (null != CommandsToInstrument.GetInstrumentInformation(transport))
                    {
                        // Only the expected mode counts. A reply that reports another mode simply
                        // leads to another try.
                        if (devInfo.devOperatingMode == expectedMode)
                        {
                            success = true;
                        }
                    }
                    else //Disconnected
                    {
                        // A failed query is treated as a dropped USB link, and the transport is
                        // stopped and started again before the next poll.
                        transport.Stop();
                        transport.Start();
                    }
                    // The try number is cntSeconds minus the decremented limit, so the first pass
                    // with 3 tries logs 3 - 2 = 1. "Connected" is logged only once the expected
                    // mode is reached.
                    _log.InfoFormat("ChangeMode: Try #{00}: USB {1}, mode={2}"
                                    , (cntSeconds - tryLimit), (success ? "Connected" : "Disconnected"), devInfo.devOperatingMode
                                    );
                }
            }

            // False if the reset got no reply or if the expected mode was not seen within the
            // allowance.
            return success;
        }

        /// <summary>
        /// Programs the package at pkgPath into the instrument: the package's CRC and model are
        /// checked, the instrument goes to boot mode, the flash range is prepared, every block is
        /// written and then verified, and the instrument goes back to the application through the
        /// switch and final modes. The worker gets the percentage done and the CommandType of the
        /// step (ProgWrite or ProgVerify). On failure frc tells why.
        /// </summary>
        public static bool FlashApplication(USBTransport transport, string pkgPath, ref BackgroundWorker worker,
                                            out FlashingResponseCode frc, out ModelClass modelClass)
        {
            // The package is read from pkgPath, and its Data part supplies the model, CRC, start
            // address and program image.
            FlashPkgData pkg = FlashTesting.DeserializeFlashPackage(pkgPath).Data;
            modelClass = pkg.PkgInstrumentModel;

            // The package's stored CRC is checked against one computed from its contents before
            // the instrument is touched.
            if (!pkg.IsCRCValid(pkg.GenerateCRC16()))
            {
                frc = FlashingResponseCode.InvalidPackage;
                return false;
            }
            // Refreshes the cache so that the model comparison and ChangeMode below act on the
            // current instrument state.
            if (null == GetInstrumentInformation(transport))
            {
                frc = FlashingResponseCode.CommFailed;
                return false;
            }
            // A package built for another model class is refused before any mode change.
            if (devInfo.devModelClass != pkg.PkgInstrumentModel)
            {
                frc = FlashingResponseCode.IncompatiblePkg;
                return false;
            }
            // ChangeMode refreshes the cache, so FlashApplicationCapable then checks the five
            // commands that Boot mode requires.
            if (!ChangeMode(transport, OperatingMode.Boot) || !FlashApplicationCapable())
            {
                frc = FlashingResponseCode.ModeChangeFailed;
                return false;
            }

            // The whole image is held in memory and cut into blocks later.
            byte[] image = pkg.PkgProgramData.FlashPgmData;
            // The flash-info reply supplies the block size used to split the image.
            GetProgFlashInfoCommand infoCmd = new GetProgFlashInfoCommand(transport);
            infoCmd.Execute().Wait();
            if (null == infoCmd.Response)
            {
                frc = FlashingResponseCode.CommFailed;
                return false;
            }
            // Prepares the range that starts at the package start address and covers the whole
            // image length.
            SetProgPrepareCommand prepareCmd = new SetProgPrepareCommand(transport, pkg.PkgStartAddress, (uint)image.Length);
            prepareCmd.Execute().Wait();
            // A missing reply maps to CommFailed; otherwise the instrument's own response code
            // becomes frc, and anything but Success stops the flash.
            frc = (null == prepareCmd.Response) ? FlashingResponseCode.CommFailed : (FlashingResponseCode)prepareCmd.Response.ResponseCode;
            if (frc != FlashingResponseCode.Success)
            {
                return false;
            }

            // The reply's block size is converted to int so it can step the offsets below.
            int blockSize = (int)(uint)infoCmd.Response.BlockSize;
            // Two passes over the same block boundaries: every block is written first, then every
            // block is verified. Each pass reports its own progress from the start up to 100.
            foreach (CommandType step in new[] { CommandType.ProgWrite, CommandType.ProgVerify })
            {
                // For a 1000-byte image and 256-byte blocks, the offsets are 0, 256, 512 and 768.
                for (int offset = 0; offset < image.Length; offset += blockSize)
                {
                    // The last block is shortened to what remains; in the example above it holds
                    // 1000 - 768 = 232 bytes.
                    FlashProgramData block = new FlashProgramData((uint)Math.Min(blockSize, image.Length - offset));
                    Array.Copy(image, offset, block.FlashPgmData, 0, block.FlashPgmData.Length);
                    // Each block targets the package start address plus its offset in the image,
                    // so the blocks are contiguous in flash.
                    uint address = pkg.PkgStartAddress + (uint)offset;

                    ProgWriteVerifyResponsePayload response;
                    if (step == CommandType.ProgWrite)
                    {
                        SetProgWriteCommand writeCmd = new SetProgWriteCommand(transport, address, block);
                        writeCmd.Execute().Wait();
                        response = writeCmd.Response;
                    }
                    else
                    {
                        // The verify command takes the address as int, so the uint address is cast
                        // before use.
                        SetProgVerifyAPayload verifyCmd = new SetProgVerifyAPayload(transport, (int)address, block);
                        verifyCmd.Execute().Wait();
                        response = verifyCmd.Response;
                    }
                    // Each block's response code is kept in frc; the first failure aborts both
                    // passes and leaves the instrument in boot mode.
                    frc = (null == response) ? FlashingResponseCode.CommFailed : (FlashingResponseCode)response.ResponseCode;
                    if (frc != FlashingResponseCode.Success)
                    {
                        return false;
                    }
                    // Integer percentage of bytes done: in the example, 256*100/1000 = 25, then
                    // 51, 76 and 100. The step is passed as user state so the UI can tell writing
                    // from verifying.
                    worker.ReportProgress((offset + block.FlashPgmData.Length) * 100 / image.Length, step);
                }
            }

            // From Boot, a Normal request waits for Switch, then a Final request from Switch waits
            // for Normal, so a successful flash ends in Normal mode.
            if (!ChangeMode(transport, OperatingMode.Normal) || !ChangeMode(transport, OperatingMode.Final))
            {
                frc = FlashingResponseCode.ModeChangeFailed;
                return false;
            }
            // On success, frc still holds the Success code set by the last block, or by the
            // prepare step when the image is empty.
            return true;
        }

        /**
         * Get Beep (on button press)
         */
        public static bool GetButtonSound(ITransport transport)
        {
            // Defaults to true when the command is unsupported or gets no reply, so a caller
            // cannot tell these cases from a real "on".
            bool rval = true;

            if (IsCommandSupported(CommandType.ButtonSound))
            {
                GetButtonSoundCommand cmd = new GetButtonSoundCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.Data;
                }
            }
            return rval;
        }

        // **************************************
        //           The Get...() Methods
        // **************************************
        public static string GetCalibPassword(ITransport transport)
        {
            // An empty string, which is both the default result and the value handed to the
            // command constructor.
            string rval = new string('\0', 0);

            if (IsCommandSupported(CommandType.CalibPassword))
            {
                // The command is built with the empty string as an argument even though this is a
                // read.
                GetCalibrationPasswordCommand cmd =
                    new GetCalibrationPasswordCommand(transport, rval);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = (string)cmd.Response;
                }
            }
            return rval;
        }

        public static CustomFuelDataPacket GetCustomFuel(ITransport transport, byte idxFuel)
        {
            // Null means unsupported or no reply; otherwise the caller receives the fuel packet
            // for idxFuel.
            CustomFuelDataPacket rval = null;

            if (IsCommandSupported(CommandType.CustomFuel))
            {
                GetCustomFuelCommand cmd = new GetCustomFuelCommand(transport, idxFuel);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.FuelData.Data;
                }
            }
            return rval;
        }

        public static float GetCO2Max(ITransport transport)
        {
            // A -1 sentinel marks unsupported or failed reads, the same convention the int getters
            // below follow.
            float rval = -1;

            if (IsCommandSupported(CommandType.CO2Max))
            {
                GetCO2MaxCommand cmd = new GetCO2MaxCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.Data;
                }
            }
            return rval;
        }

        /// <summary>
        /// Returns the limit as text, converted with the current culture, so SetCOAppValLowerLimit
        /// can parse it back; an empty string means no value.
        /// </summary>
        public static string GetCOAppValLowerLimit(ITransport transport) //PCACO: Get CO Application Validation Lower Limit
        {
            string rval = "";

            if (IsCommandSupported(CommandType.COAppValLowerLimit))
            {
                GetCOAppValLowerLimitCommand cmd = new GetCOAppValLowerLimitCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.Data.ToString();
                }
            }
            return rval;
        }

        /// <summary>
        /// True is the fallback here too, so a read that fails looks identical to a stored true.
        /// </summary>
        public static bool GetDateFormat(ITransport transport)
        {
            bool rval = true;

            if (IsCommandSupported(CommandType.DateFormat))
            {
                GetDateFormatCommand cmd =
                    new GetDateFormatCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.Data;
                }
            }
            return rval;
        }

        /// <summary>
        /// Same pattern as GetDateFormat, with true as the fallback.
        /// </summary>
        public static bool GetTimeFormat(ITransport transport)
        {
            bool rval = true;

            if (IsCommandSupported(CommandType.TimeFormat))
            {
                GetTimeFormatCommand cmd =
                    new GetTimeFormatCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.Data;
                }
            }
            return rval;
        }

        public static EquationTypes GetEquation(ITransport transport)
        {
            // Jalnolix is returned whenever the equation cannot be read, so that value is
            // ambiguous on failure.
            EquationTypes rval = EquationTypes.Jalnolix;

            if (IsCommandSupported(CommandType.EquationType))
            {
                GetEquationTypeCommand cmd = new GetEquationTypeCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    // The reply's enum id is cast straight to EquationTypes without a range check.
                    rval = (EquationTypes)cmd.Response.EnumValueId.Data;
                }
            }
            return rval;
        }

        /// <summary>
        /// Returns the instrument's fuel index, or -1 when it cannot be read.
        /// </summary>
        public static int GetFuelIndex(ITransport transport)
        {
            int rval = -1;

            if (IsCommandSupported(CommandType.FuelIndex))
            {
                GetFuelIndexCommand cmd = new GetFuelIndexCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.Data;
                }
            }
            return rval;
        }

        public static string GetFuelName(ITransport transport, int idxList)
        {
            string rval = "";

            if (IsCommandSupported(CommandType.FuelName))
            {
                // The list index is cast to byte, so values above 255 wrap around.
                GetFuelNameCommand cmd = new GetFuelNameCommand(transport, (byte)idxList);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = (string)cmd.Response;
                }
            }
            return rval;
        }

        /// <summary>
        /// Returns the enum id, not a duration; GetAllInactivityPeriods gives the matching text
        /// list. -1 means unread.
        /// </summary>
        public static int GetInactivityTimeout(ITransport transport)
        {
            int rval = -1;

            if (IsCommandSupported(CommandType.InactivityTimeout))
            {
                GetInactivityTimeoutCommand cmd = new GetInactivityTimeoutCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.EnumValueId.Data;
                }
            }
            return rval;
        }

        /// <summary>
        /// Returns the language as a raw enum id, or -1.
        /// </summary>
        public static int GetLanguage(ITransport transport)
        {
            int rval = -1;

            if (IsCommandSupported(CommandType.Language))
            {
                GetLanguageCommand cmd = new GetLanguageCommand(transport);
                cmd.Execute().Wait();
                // The reply is typed as a Languages enum payload, and only its numeric id is
                // passed on.
                Enums<Enum>.EnumByteTypePayload<Languages> response = cmd.Response;
                if (null != response)
                {
                    rval = response.EnumValueId.Data;
                }
            }
            return rval;
        }

        /// <summary>
        /// An empty string means unsupported or no reply.
        /// </summary>
        public static string GetModelNumber(ITransport transport)
        {
            string rval = "";

            if (IsCommandSupported(CommandType.ModelNumber))
            {
                GetModelNumberCommand cmd = new GetModelNumberCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = (string)cmd.Response;
                }
            }
            return rval;
        }

        /// <summary>
        /// True is the fallback when the method cannot be read.
        /// </summary>
        public static bool GetNOxMethod(ITransport transport)
        {
            bool rval = true;

            if (IsCommandSupported(CommandType.NOxMethod))
            {
                GetNOxMethodCommand cmd = new GetNOxMethodCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    // The reply is converted to bool by an explicit cast.
                    rval = (bool)cmd.Response;
                }
            }
            return rval;
        }

        /// <summary>
        /// -1 is returned when the factor cannot be read.
        /// </summary>
        public static float GetNOxFactor(ITransport transport)
        {
            float rval = -1;

            if (IsCommandSupported(CommandType.NOxFactor))
            {
                GetNOxFactorCommand cmd = new GetNOxFactorCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.Data;
                }
            }
            return rval;
        }

        /// <summary>
        /// Reads the O2 reference for one pollutant; -1 when unsupported or no reply.
        /// </summary>
        public static int GetO2Reference(ITransport transport, PollutantRefO2 pollutant)
        {
            int rval = -1;

            if (IsCommandSupported(CommandType.O2Reference))
            {
                GetO2ReferenceCommand cmd = new GetO2ReferenceCommand(transport, pollutant);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    // The reply's reference value is widened to int.
                    rval = cmd.Response.O2ReferenceValue.Data;
                }
            }
            return rval;
        }


        /// <summary>
        /// Returns the enum id of the selected unit, which indexes the list from
        /// GetAllPollutionUnits; -1 when unread.
        /// </summary>
        public static int GetPollutionUnit(ITransport transport)
        {
            int rval = -1;

            if (IsCommandSupported(CommandType.PollutionUnits))
            {
                GetPollutionUnitsCommand cmd = new GetPollutionUnitsCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.EnumValueId.Data;
                }
            }
            return rval;
        }

        /// <summary>
        /// Same enum-id convention as the other int getters, with -1 as the fallback.
        /// </summary>
        public static int GetPostPurgePeriod(ITransport transport)
        {
            int rval = -1;
            if (IsCommandSupported(CommandType.PostPurgePeriod))
            {
                GetPostPurgePeriodCommand cmd = new GetPostPurgePeriodCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.EnumValueId.Data;
                }
            }
            return rval;
        }

        //PressureTypes
        public static int GetPressureType(ITransport transport)
        {
            int rval = -1;
            if (IsCommandSupported(CommandType.PressureType))
            {
                GetPressureTypeCommand cmd = new GetPressureTypeCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.EnumValueId.Data;
                }
            }
            return rval;
        }
        //PressureUnits
        public static int GetPressureUnit(ITransport transport)
        {
            int rval = -1;

            if (IsCommandSupported(CommandType.PressureUnits))
            {
                GetPressureUnitsCommand cmd = new GetPressureUnitsCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.EnumValueId.Data;
                }
            }
            return rval;
        }

        /// <summary>
        /// True is the fallback, as for the other bool getters.
        /// </summary>
        public static bool GetPrintPressure(ITransport transport)
        {
            bool rval = true;
            if (IsCommandSupported(CommandType.PrintPressure))
            {
                GetPrintPressureCommand cmd = new GetPrintPressureCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.Data;
                }
            }
            return rval;
        }

        //PCA RTC command returns time as Unix time, so need to add
        //the difference between reference time instead of constructing
        //complicated leap year, etc from atomic clock time.
        private static DateTime referenceTime = new DateTime(1970, 1, 1);
        /// <summary>
        /// The instrument reports whole seconds since 1970-01-01 (see the note above); ticks are
        /// added to that base. An unsupported command or a missing reply yields the base date
        /// itself.
        /// </summary>
        public static DateTime GetRTC(ITransport transport)
        {
            uint ms;
            long ticks;

            // Despite its name, the variable holds seconds, because it is multiplied by
            // TicksPerSecond.
            ms = 0;
            if (IsCommandSupported(CommandType.FproRTC))
            {
                GetFproRTC_Command cmd = new GetFproRTC_Command(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    // Seconds are taken as a uint, so the range runs up to about 136 years past
                    // the base.
                    ms = cmd.Response.Data;
                }
            }
            // The uint is promoted to long before the multiplication, so the largest value still
            // fits. For example, 86400 seconds gives exactly one day, 1970-01-02 00:00.
            ticks = ms * TimeSpan.TicksPerSecond;
            // The base was created without a DateTimeKind, so the result has an unspecified kind
            // and no time-zone conversion is applied.
            return new DateTime(referenceTime.Ticks + ticks);
        }


        /// <summary>
        /// Reads the format held in one run/hold slot; -1 when unread.
        /// </summary>
        public static int GetRunHoldFormat(ITransport transport, int idxSlot)
        {
            int rval = -1;

            if (IsCommandSupported(CommandType.RunHoldFormat))
            {
                GetRunHoldFormatCommand cmd = new GetRunHoldFormatCommand(transport, (byte)idxSlot);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    // The slot value is cast to byte first, then widened to int.
                    rval = (byte)cmd.Response.SlotValue;
                }
            }
            return rval;
        }

        /// <summary>
        /// An empty string means unsupported or no reply.
        /// </summary>
        public static string GetSerialNumber(ITransport transport)
        {
            string rval = "";

            if (IsCommandSupported(CommandType.SerialNumber))
            {
                GetSerialNumberCommand cmd = new GetSerialNumberCommand(transport);
                cmd.Execute().Wait();
                SerializableString response = cmd.Response;
                if (null != response)
                {
                    rval = (string)response;
                }
            }
            return rval;
        }

        /// <summary>
        /// idxList is cast to SettingCountList to choose which count to read; -1 when unread.
        /// </summary>
        public static int GetSettingCount(ITransport transport, int idxList)
        {
            int rval = -1;

            if (IsCommandSupported(CommandType.SettingCount))
            {
                // The int is cast straight to the enum, without a range check.
                SettingCountList countItem = (SettingCountList)idxList;
                GetSettingCountCommand cmd = new GetSettingCountCommand(transport, countItem);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = (int)cmd.Response.Data;
                }
            }
            return rval;
        }

        //TemperatureTypes
        public static int GetTemperatureType(ITransport transport)
        {
            int rval = -1;

            if (IsCommandSupported(CommandType.TemperatureType))
            {
                GetTemperatureTypeCommand cmd = new GetTemperatureTypeCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.EnumValueId.Data;
                }
            }
            return rval;
        }
        //TemperatureUnits
        public static int GetTemperatureUnit(ITransport transport)
        {
            int rval = -1;

            if (IsCommandSupported(CommandType.TemperatureUnits))
            {
                GetTemperatureUnitsCommand cmd = new GetTemperatureUnitsCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.EnumValueId.Data;
                }
            }
            return rval;
        }

        /// <summary>
        /// The instrument stores the meter in tenths of an hour; this turns the value into "h:mm"
        /// text, or an empty string if it cannot be read.
        /// </summary>
        public static string GetTimeMeter(ITransport transport, TimeMeterTypes meterType)
        {
            string rval = "";

            if (IsCommandSupported(CommandType.TimeMeter))
            {
                GetTimeMeterCommand cmd = new GetTimeMeterCommand(transport, meterType);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    // For example, 125 tenths is 12.5 hours.
                    uint inTenths = cmd.Response.TimeInTenthsOfHour.Data;
                    // Whole hours: 125 / 10 = 12.
                    uint h = inTenths / 10;
                    // Despite its name, m is the hours expressed back in tenths (120), and is used
                    // only to find the remainder.
                    uint m = h * 10;
                    // get minutes from remainder (factor of 6)
                    uint mins = (inTenths - m) * 6;
                    // Remainder 125 - 120 = 5 tenths, times 6 = 30 minutes, giving "12:30".
                    // Minutes always come out as a multiple of 6.
                    rval = string.Format("{0}:{1:00}", h , mins);
                }
            }
            return rval;
        }

        /// <summary>
        /// Reads one numbered line of user info; an empty string on failure.
        /// </summary>
        public static string GetUserInfo(ITransport transport, byte line)
        {
            string rval = "";

            if (IsCommandSupported(CommandType.Username))
            {
                GetUsernameCommand cmd = new GetUsernameCommand(transport, line);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = (string)cmd.Response;
                }
            }
            return rval;
        }

        /// <summary>
        /// -1 when the zoom level cannot be read.
        /// </summary>
        public static int GetZoomLevel(ITransport transport)
        {
            int rval = -1;

            if (IsCommandSupported(CommandType.ZoomLevel))
            {
                GetZoomLevelCommand cmd = new GetZoomLevelCommand(transport);
                cmd.Execute().Wait();
	            if (null != cmd.Response)
	            {
                    rval = cmd.Response.EnumValueId.Data;
                }
            }
            return rval;
        }
        /// <summary>
        /// Returns the live derived values, or null when unsupported or no reply came back.
        /// </summary>
        public static PCA400DerivedValues GetLiveData(ITransport transport)
        {
            PCA400DerivedValues rval = null;

            if (IsCommandSupported(CommandType.DataCapture))
            {
                LiveDataCommand cmd = new LiveDataCommand(transport);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    rval = cmd.Response.Values;
                }
            }
            return rval;
        }

        ////////////////////////////////
        //
        // FPro FileSystem Functions
        //
        ////////////////////////////////
        #region FPro FileSystem Functions
        public static Boolean IsFileSystemBusy(ITransport transport)
        {
            // Defaults to busy, so a poll on an instrument without this command, or one that does
            // not answer, keeps reporting busy.
            bool busy = true;

            if (IsCommandSupported(CommandType.FileSystemBusy))
            {
                FSBusyCommand cmd = new FSBusyCommand(transport);
                cmd.Execute().Wait();

                if (cmd.Response != null)
                {
                    busy = (bool)cmd.Response;
                }
            }
            return busy;
        }

        /// <summary>
        /// Null means the command is unsupported or failed; otherwise the whole reply payload is
        /// returned.
        /// </summary>
        public static FSGetDirListResponsePayload GetDirList(ITransport transport, ushort parentID, byte type)
        {
            FSGetDirListResponsePayload retVal = null;

            if (IsCommandSupported(CommandType.QueryFilesFolders))
            {
                FSGetDirListCommand cmd = new FSGetDirListCommand(transport, parentID, type);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    retVal = cmd.Response;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same as the overload above, except that offset is passed through to the command.
        /// </summary>
        public static FSGetDirListResponsePayload GetDirList(ITransport transport, ushort parentID, byte type, ushort offset)
        {
            FSGetDirListResponsePayload retVal = null;

            if (IsCommandSupported(CommandType.QueryFilesFolders))
            {
                FSGetDirListCommand cmd = new FSGetDirListCommand(transport, parentID, type, offset);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    retVal = cmd.Response;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads one property of a file-system node as text; null, rather than an empty string,
        /// when it cannot be read.
        /// </summary>
        public static string GetNodeProperties(ITransport transport, FilePropertyTypes type, ushort UID)
        {
            string retVal = null;

            if (IsCommandSupported(CommandType.FSNodeProperties))
            {
                GetFSNodePropertiesCommand cmd = new GetFSNodePropertiesCommand(transport, type, UID);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    retVal = cmd.Response.PropertyText.Data ;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads a saved log file by node id.
        /// </summary>
        public static PCA400DerivedValues GetSavedFile(ITransport transport, ushort UID)
        {
            // Unlike GetLiveData, a failure returns an empty PCA400DerivedValues object, never
            // null.
            PCA400DerivedValues retVal = new PCA400DerivedValues();

            if (IsCommandSupported(CommandType.ReadLogFile))
            {
                FSReadFileCommand cmd = new FSReadFileCommand(transport, UID);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    retVal = cmd.Response.SavedLogged;
                }
            }
            return retVal;
        }
        #endregion

        #region PCA3
        /// <summary>
        /// Reads one measurement for the given sensor type.
        /// </summary>
        public static PCA3MeasurementPayload GetPCA3Measurement(ITransport transport, PCA3_MeasureTypes eSensor)
        {
            PCA3MeasurementPayload retVal = null;

            if (IsCommandSupported(CommandType.PCA3Measurement))
            {
                GetPCA3MeasurementCommand cmd = new GetPCA3MeasurementCommand(transport, eSensor);
                cmd.Execute().Wait();
                // The reply is returned as is, so null covers both an unsupported command and a
                // missing reply.
                retVal = cmd.Response;
            }
            return retVal;
        }

        /// <summary>
        /// Asks which sensor type sits in a physical position.
        /// </summary>
        public static PCA3_MeasureTypes GetSensorInPosition(ITransport transport, byte nSensorPosition)
        {
            // Cast 255 is returned when nothing could be read.
            PCA3_MeasureTypes retVal = (PCA3_MeasureTypes)255;

            if (IsCommandSupported(CommandType.SensorInPosition))
            {
                GetSensorInPositionCommand cmd = new GetSensorInPositionCommand(transport, nSensorPosition);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    retVal = (PCA3_MeasureTypes)cmd.Response.Sensor;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads calibration text for one sensor; an empty string on failure.
        /// </summary>
        public static string GetBSmartString(ITransport transport, PCA3_BSmartSensors bsmartType)
        {
            string retVal = "";

            if (IsCommandSupported(CommandType.PCA3BSmartCalib))
            {
                GetPCA3BSmartCalibCommand cmd = new GetPCA3BSmartCalibCommand(transport, bsmartType);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    retVal = (string)cmd.Response.BSmartCalibText;
                }
            }
            return retVal;
        }
        #endregion

        #region Setting List Functions

        /// <summary>
        /// All the GetAll... methods below send the same setting-list command with a different list
        /// selector and return the instrument's display strings, or null. Each is gated on
        /// SettingList support, not on support for the setting itself.
        /// </summary>
        public static string[] GetAllZoomLevels(ITransport transport)
        {
            string[] retVal = null;

            if (IsCommandSupported(CommandType.SettingList))
            {
                GetSettingListCommand cmd = new GetSettingListCommand(transport, SettingCountList.ZoomLevels);
                cmd.Execute().Wait();

                if (null != cmd.Response)
                {
                    retVal = cmd.Response.Data;
                }
            }
            return retVal;
        }

        public static string[] GetAllPressureUnits(ITransport transport)
        {
            string[] retVal = null;

            if (IsCommandSupported(CommandType.SettingList))
            {
                GetSettingListCommand cmd = new GetSettingListCommand(transport, SettingCountList.PressureUnits);
                cmd.Execute().Wait();

                if (null != cmd.Response)
                {
                    retVal = cmd.Response.Data;
                }
            }
            return retVal;
        }

        public static string[] GetAllTemperatureUnits(ITransport transport)
        {
            string[] retVal = null;

            if (IsCommandSupported(CommandType.SettingList))
            {
                GetSettingListCommand cmd = new GetSettingListCommand(transport, SettingCountList.TemperatureUnits);
                cmd.Execute().Wait();

                if (null != cmd.Response)
                {
                    retVal = cmd.Response.Data;
                }
            }
            return retVal;
        }

        public static string[] GetAllPollutionUnits(ITransport transport)
        {
            string[] retVal = null;

            if (IsCommandSupported(CommandType.SettingList))
            {
                GetSettingListCommand cmd = new GetSettingListCommand(transport, SettingCountList.PollutionUnits);
                cmd.Execute().Wait();

                if (null != cmd.Response)
                {
                    retVal = cmd.Response.Data;
                }
            }
            return retVal;
        }

        public static string[] GetAllLanguages(ITransport transport)
        {
            string[] retVal = null;

            if (IsCommandSupported(CommandType.SettingList))
            {
                GetSettingListCommand cmd = new GetSettingListCommand(transport, SettingCountList.Languages);
                cmd.Execute().Wait();

                if (null != cmd.Response)
                {
                    retVal = cmd.Response.Data;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same pattern as the list getters above, with the inactivity-period list as the selector.
        /// </summary>
        public static string[] GetAllInactivityPeriods(ITransport _transport)
        {
            string[] retVal = null;

            if (IsCommandSupported(CommandType.SettingList))
            {
                GetSettingListCommand cmd = new GetSettingListCommand(_transport, SettingCountList.InactivityPeriods);
                cmd.Execute().Wait();

                if (null != cmd.Response)
                {
                    retVal = cmd.Response.Data;
                }
            }
            return retVal;
        }

        public static string[] GetAllPostPurgePeriods(ITransport _transport)
        {
            string[] retVal = null;

            if (IsCommandSupported(CommandType.SettingList))
            {
                GetSettingListCommand cmd = new GetSettingListCommand(_transport, SettingCountList.PostPurgePeriods);
                cmd.Execute().Wait();

                if (null != cmd.Response)
                {
                    retVal = cmd.Response.Data;
                }
            }
            return retVal;
        }

        public static string[] GetAllRunHoldFormats(ITransport _transport)
        {
            string[] retVal = null;

            if (IsCommandSupported(CommandType.SettingList))
            {
                GetSettingListCommand cmd = new GetSettingListCommand(_transport, SettingCountList.RunHoldFormats);
                cmd.Execute().Wait();

                if (null != cmd.Response)
                {
                    retVal = cmd.Response.Data;
                }
            }
            return retVal;
        }

        public static string[] GetAllRunHoldSlots(ITransport _transport)
        {
            string[] retVal = null;

            if (IsCommandSupported(CommandType.SettingList))
            {
                GetSettingListCommand cmd = new GetSettingListCommand(_transport, SettingCountList.RunHoldSlots);
                cmd.Execute().Wait();

                if (null != cmd.Response)
                {
                    retVal = cmd.Response.Data;
                }
            }
            return retVal;
        }

        #endregion

        // **************************************
        //           The Set...() Methods
        // **************************************
        public static void SetUserInfo(ITransport transport, string value, byte line)
        {
            // The setters below share one pattern: they do nothing if the command is unsupported,
            // send it and wait, and ignore the reply, so failures are silent.
            if (IsCommandSupported(CommandType.Username))
            {
                SetUsernameCommand cmd = new SetUsernameCommand(transport, line, value);
                cmd.Execute().Wait();
            }
        }

        /// <summary>
        /// Sends the value unchanged as the backlight setting.
        /// </summary>
        public static void SetBacklight(ITransport transport, uint value)
        {
            if (IsCommandSupported(CommandType.FproBacklightControl))
            {
                SetFproBacklightControlCommand cmd = new SetFproBacklightControlCommand(transport, value);
                cmd.Execute().Wait();
            }
        }

        public static void SetButtonSound(ITransport transport, bool value)
        {
            if (IsCommandSupported(CommandType.ButtonSound))
            {
                SetButtonSoundCommand cmd = new SetButtonSoundCommand(transport, value);
                cmd.Execute().Wait();
            }
        }

        public static void SetBuzz(ITransport transport, uint value)
        {
            if (IsCommandSupported(CommandType.FproBuzz))
            {
                SetFproBuzzCommand cmd = new SetFproBuzzCommand(transport, value);
                cmd.Execute().Wait();
            }
        }

        public static void SetCalibPassword(ITransport transport, string value)
        {
            if (IsCommandSupported(CommandType.CalibPassword))
            {
                SetCalibrationPasswordCommand cmd =
                    new SetCalibrationPasswordCommand(transport, value);
                cmd.Execute().Wait();
            }
        }

        public static void SetCO2Max(ITransport transport, float devValue)
        {
            if (IsCommandSupported(CommandType.CO2Max))
            {
                SetCO2MaxCommand cmd = new SetCO2MaxCommand(transport, devValue);
                cmd.Execute().Wait();
            }
        }

        public static void SetCOAppValLowerLimit(ITransport transport, string value) //PCACO: Set CO Application Validation Lower Limit
        {
            if (IsCommandSupported(CommandType.COAppValLowerLimit))
            {
                // Parses with the current culture, which matches the ToString in
                // GetCOAppValLowerLimit; text that is not a number throws FormatException before
                // anything is sent.
                float devValue = float.Parse(value);
                SetCOAppValLowerLimitCommand cmd = new SetCOAppValLowerLimitCommand(transport, devValue);
                cmd.Execute().Wait();
            }
        }

        /// <summary>
        /// Writes a whole fuel packet to the slot at idxFuel.
        /// </summary>
        public static void SetCustomFuel(ITransport transport, byte idxFuel, CustomFuelDataPacket pktFuel)
        {
            if (IsCommandSupported(CommandType.CustomFuel))
            {
                SetCustomFuelCommand cmd =
                    new SetCustomFuelCommand(transport, idxFuel, pktFuel);
                cmd.Execute().Wait();
            }
        }

        public static void SetDateFormat(ITransport transport, bool value)
        {
            if (IsCommandSupported(CommandType.DateFormat))
            {
                SetDateFormatCommand cmd = new SetDateFormatCommand(transport, value);
                cmd.Execute().Wait();
            }
        }
        public static void SetTimeFormat(ITransport transport, bool value)
        {
            if (IsCommandSupported(CommandType.TimeFormat))
            {
                SetTimeFormatCommand cmd = new SetTimeFormatCommand(transport, value);
                cmd.Execute().Wait();
            }
        }

        public static void SetDefaultNVData(ITransport transport)
        {
            if (IsCommandSupported(CommandType.DefaultNVData))
            {
                SetDefaultNVDataCommand cmd = new SetDefaultNVDataCommand(transport);
                cmd.Execute().Wait();
            }
        }

        /// <summary>
        /// The list index is cast directly to EquationTypes, so it must match the enum's numeric
        /// values.
        /// </summary>
        public static void SetEquation(ITransport transport, int idxList)
        {
            if (IsCommandSupported(CommandType.EquationType))
            {
                // This cast does no range check; an out-of-range index is still sent.
                EquationTypes equationType = (EquationTypes)idxList;
                SetEquationTypeCommand cmd = new SetEquationTypeCommand(transport, equationType);
                cmd.Execute().Wait();
            }
        }

        public static void SetFuelIndex(ITransport transport, int value)
        {
            if (IsCommandSupported(CommandType.FuelIndex))
            {
                // The int is cast to byte, so 256 would be sent as 0.
                SetFuelIndexCommand cmd = new SetFuelIndexCommand(transport, (byte)value);
                cmd.Execute().Wait();
            }
        }

        public static void SetInactivityTimeout(ITransport transport, int idxList)
        {
            if (IsCommandSupported(CommandType.InactivityTimeout))
            {
                InactivityTimeouts timeout = (InactivityTimeouts)idxList;
                SetInactivityTimeoutCommand cmd = new SetInactivityTimeoutCommand(transport, timeout);
                cmd.Execute().Wait();
            }
        }

        public static void SetLanguage(ITransport transport, int idxList)
        {
            if (IsCommandSupported(CommandType.Language))
            {
                Languages language = (Languages)idxList;
                SetLanguageCommand cmd = new SetLanguageCommand(transport, language);
                cmd.Execute().Wait();
            }
        }

        public static void SetModelNumber(ITransport transport, string modelNum)
        {
            if (IsCommandSupported(CommandType.ModelNumber))
            {
                SetModelNumberCommand cmd =
                    new SetModelNumberCommand(transport, modelNum);
                cmd.Execute().Wait();
            }
        }

        public static void SetNOxMethod(ITransport transport, bool value)
        {
            if (IsCommandSupported(CommandType.NOxMethod))
            {
                SetNOxMethodCommand cmd = new SetNOxMethodCommand(transport, value);
                cmd.Execute().Wait();
            }
        }

        public static void SetNOxFactor(ITransport transport, float devValue)
        {
            if (IsCommandSupported(CommandType.NOxFactor))
            {
                SetNOxFactorCommand cmd =
                    new SetNOxFactorCommand(transport, devValue);
                cmd.Execute().Wait();
            }
        }

        public static void SetO2Reference(ITransport transport, PollutantRefO2 pollutant, int value)
        {
            if (IsCommandSupported(CommandType.O2Reference))
            {
                // The reference value is cast to byte, so only 0 to 255 survive unchanged.
                SetO2ReferenceCommand cmd = new SetO2ReferenceCommand(transport, pollutant, (byte)value);
                cmd.Execute().Wait();
            }
        }

        public static void SetPollutionUnit(ITransport transport, int idxList)
        {
            if (IsCommandSupported(CommandType.PollutionUnits))
            {
                PollutionUnits units = (PollutionUnits)idxList;
                SetPollutionUnitsCommand cmd = new SetPollutionUnitsCommand(transport, units);
                cmd.Execute().Wait();
            }
        }

        public static void SetPostPurgePeriod(ITransport transport, int idxList)
        {
            if (IsCommandSupported(CommandType.PostPurgePeriod))
            {
                PostPurgePeriods period = (PostPurgePeriods)idxList;
                SetPostPurgePeriodCommand cmd = new SetPostPurgePeriodCommand(transport, period);
                cmd.Execute().Wait();
            }
        }

        //PressureTypes
        public static void SetPressureType(ITransport transport, int idxList)
        {
            if (IsCommandSupported(CommandType.PressureType))
            {
                PressureTypes type = (PressureTypes)idxList;
                SetPressureTypeCommand cmd =
                    new SetPressureTypeCommand(transport, type);
                cmd.Execute().Wait();
            }
        }
        //PressureUnits
        public static void SetPressureUnit(ITransport transport, int idxList)
        {
            if (IsCommandSupported(CommandType.PressureUnits))
            {
                PressureUnits units = (PressureUnits)idxList;
                SetPressureUnitsCommand cmd =
                    new SetPressureUnitsCommand(transport, units);
                cmd.Execute().Wait();
            }
        }

        public static void SetPrintPressure(ITransport transport, bool value)
        {
            if (IsCommandSupported(CommandType.PrintPressure))
            {
                SetPrintPressureCommand cmd = new SetPrintPressureCommand(transport, value);
                cmd.Execute().Wait();
            }
        }

        /// <summary>
        /// Takes the raw device value as is; GetRTC shows it counting seconds since 1970, so a
        /// DateTime must be converted before calling.
        /// </summary>
        public static void SetRTC(ITransport transport, uint devValue)
        {
            if (IsCommandSupported(CommandType.FproRTC))
            {
                SetFproRTC_Command cmd =
                    new SetFproRTC_Command(transport, devValue);
                cmd.Execute().Wait();
            }
        }

        public static void SetRunHoldFormat(ITransport transport, int slot, int value)
        {
            if (IsCommandSupported(CommandType.RunHoldFormat))
            {
                // Both the slot and the format are truncated to byte.
                SetRunHoldFormatCommand cmd = new SetRunHoldFormatCommand(transport, (byte)slot, (byte)value);
                cmd.Execute().Wait();
            }
        }

        public static void SetSerialNumber(ITransport transport, string serNum)
        {
            if (IsCommandSupported(CommandType.SerialNumber))
            {
                SetSerialNumberCommand cmd = new SetSerialNumberCommand(transport, serNum);
                cmd.Execute().Wait();
            }
        }

        //TemperatureTypes
        public static void SetTemperatureType(ITransport transport, int idxList)
        {
            if (IsCommandSupported(CommandType.TemperatureType))
            {
                TemperatureTypes type = (TemperatureTypes)idxList;
                SetTemperatureTypeCommand cmd = new SetTemperatureTypeCommand(transport, type);
                cmd.Execute().Wait();
            }
        }

        //TemperatureUnits
        public static void SetTemperatureUnit(ITransport transport, int idxList)
        {
            if (IsCommandSupported(CommandType.TemperatureUnits))
            {
                TemperatureUnits units = (TemperatureUnits)idxList;
                SetTemperatureUnitsCommand cmd = new SetTemperatureUnitsCommand(transport, units);
                cmd.Execute().Wait();
            }
        }

        /// <summary>
        /// Parses text such as "12 hours, 30 minutes" back into tenths of an hour. The text must
        /// contain "hours", ", " and "minutes" in that order, or Substring throws.
        /// </summary>
        public static void SetTimeMeter(ITransport transport, TimeMeterTypes meterType, string value)
        {
            if (IsCommandSupported(CommandType.TimeMeter))
            {
                //Strip string of "hours", and "minutes" and any whitespace and store separately
                //Convert tenths hour to minutes
                int hrs, min, posHours, posMin, posEndMin;
                // "12 hours, 30 minutes" gives posHours 3, posMin 8 and posEndMin 13.
                posHours = value.IndexOf("hours");
                posMin = value.IndexOf(", ");
                posEndMin = value.IndexOf("minutes");

                // "12 " parses as 12, since TryParse allows trailing whitespace; text that is not
                // a number leaves hrs at 0 with no error.
                int.TryParse(value.Substring(0, posHours), out hrs);
                // The text starts just after the comma, so in the example Substring(9, 4) is " 30
                // ", which parses as 30.
                int.TryParse(value.Substring(posMin + 1, posEndMin - (posMin + 1)), out min);

                //Convert min to value stored in device & add to hours
                int hour, minutes;
                uint val;

                // Hours become tenths: 12 * 10 = 120.
                hour = hrs * 10;
                // Integer division to tenths: 30 / 6 = 5, while 35 minutes would also give 5.
                // Values that fall between tenths are truncated.
                minutes = min / 6;

                // 120 + 5 = 125, the same value GetTimeMeter turns back into "12:30".
                val = (uint)(hour + minutes);

                SetTimeMeterCommand cmd = new SetTimeMeterCommand(transport, meterType, val);
                cmd.Execute().Wait();
            }
        }

        public static void SetZoomLevel(ITransport transport, int idxList)
        {
            if (IsCommandSupported(CommandType.ZoomLevel))
            {
                ZoomLevels level = (ZoomLevels)idxList;
                SetZoomLevelCommand cmd = new SetZoomLevelCommand(transport, level);
                cmd.Execute().Wait();
            }
        }

        #region FPro FileSystem Functions
        /// <summary>
        /// Creates a folder under parentID and returns the id the instrument assigns it.
        /// </summary>
        public static ushort SetCreateNewFolder(ITransport transport, ushort parentID, string name)
        {
            // 0 is returned when the command is unsupported or gets no reply.
            ushort retID = 0;

            if (IsCommandSupported(CommandType.CreateFolder))
            {
                FSCreateFolderCommand cmd = new FSCreateFolderCommand(transport, parentID, name);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                {
                    retID = cmd.Response.Data;
                }
            }
            return retID;
        }

        /// <summary>
        /// Uses the single-id constructor and ignores the reply, unlike SetDeleteFile.
        /// </summary>
        public static void SetDeleteFolder(ITransport transport, ushort uID)
        {
            if (IsCommandSupported(CommandType.DeleteFileFolder))
            {
                FSDeleteNodeCommand cmd = new FSDeleteNodeCommand(transport, uID);
                cmd.Execute().Wait();
            }
        }

        /// <summary>
        /// Deletes one node through the multi-id form of the delete command, wrapping the id in a
        /// one-element array.
        /// </summary>
        public static Boolean SetDeleteFile(ITransport transport, ushort uID)
        {
            ushort[] uids = { uID };

            if (IsCommandSupported(CommandType.DeleteFileFolder))
            {
                // The arguments 1 and 1 go with the one-element array; their meaning lies in
                // FSDeleteNodeCommand.
                FSDeleteNodeCommand cmd = new FSDeleteNodeCommand(transport, 1, uids, 1);
                cmd.Execute().Wait();
                if (null != cmd.Response)
                { 
                    // Any reply at all counts as success; its content is not inspected.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Renaming is done through the node-properties command, with FOLDER_NAME cast to byte as
        /// the property selector.
        /// </summary>
        public static void SetRenameFolder(ITransport transport, ushort uID, string text)
        {
            if (IsCommandSupported(CommandType.FSNodeProperties))
            {
                // The reply is not checked, so a failed rename is silent.
                SetFSNodePropertiesCommand cmd =
                    new SetFSNodePropertiesCommand(transport, (byte)FilePropertyTypes.FOLDER_NAME, uID, text);
                cmd.Execute().Wait();
            }
        }
        #endregion

        #region PCA MemSensesProtect Commands 
        /// <summary>
        /// Get whether or not Sensor Protection is enabled
        /// If command is not supported or fails, the struct is null
        /// </summary>
        /// <param name="transport">Transport</param>
        /// <param name="eSensor">Sensor being queried</param>
        /// <returns>SensorProtectPayload</returns>

        public static SensorProtectPayload GetSensorProtection(ITransport transport, SensorProtectSensor eSensor) 
        {
            // Null when the command is unsupported or no reply arrives, as the summary states.
            SensorProtectPayload retVal = null;

            if (IsCommandSupported(CommandType.SensorProtect))
            {
                GetSensorProtectCommand cmd = new GetSensorProtectCommand(transport, eSensor);
                cmd.Execute().Wait();
                // The reply payload is handed back untouched.
                retVal = cmd.Response;
            }
            return retVal;
        }
        /// <summary>
        /// Set the Sensor Protection On or Off
        /// </summary>
        /// <param name="transport">Transport</param>
        /// <param name="eSensor">Sensor being changed</param>
        /// <param name="bEnable">On or Off</param>
        /// <param name="eLimit">If Low or High alarms are being changed</param>
        /// <returns>True if Successful, False otherwise</returns>

        public static Boolean SetSensorProtection(ITransport transport, SensorProtectSensor eSensor, bool bEnable, SensorProtectLimit eLimit)
        {
            // False covers both an unsupported command and a missing reply.
            Boolean retVal = false;

            if (IsCommandSupported(CommandType.SensorProtect))
            {
                SetSensorProtectCommand cmd = new SetSensorProtectCommand(transport, eSensor, bEnable, eLimit);
                cmd.Execute().Wait();
                // As in SetDeleteFile, success means only that a reply arrived; its content is not
                // checked.
                retVal = cmd.Response != null;
            }
            return retVal;
        }
        #endregion
    }
}
