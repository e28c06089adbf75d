using System;

namespace Discovery
{
    /// <summary>
    /// Loopback test.
    /// </summary>
    /// <remarks>
    /// The response read parameters after the command write has been issued. As such,
    /// the values must be passed into the command constructor so that the receive
    /// buffer can be prepared.
    /// </remarks>
    public class GetTestCommand : SettingCommand<TestPayload>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetTestCommand" /> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="testType">Type of the test.</param>
        /// <param name="testBool">if set to <c>true</c> [test bool].</param>
        /// <param name="testByte">The test byte.</param>
        /// <param name="testInt16">The test int16.</param>
        /// <param name="testInt32">The test int32.</param>
        /// <param name="testUInt16">The test u int16.</param>
        /// <param name="testUInt32">The test u int32.</param>
        /// <param name="testFloat">The test float.</param>
        /// <param name="testConstSizStr20">The test const siz string20.</param>
        /// <param name="testString">The test string.</param>
        /// <param name="testByteArray">The test byte array.</param>
        public GetTestCommand(
            ITransport transport,
            OperatingMode testType,
            bool testBool,
            byte testByte,
            Int16 testInt16,
            Int32 testInt32,
            UInt16 testUInt16,
            UInt32 testUInt32,
            float testFloat,
            string testConstSizStr20,
            string testString,
            byte[] testByteArray)
            : base(
                transport,
                new TestPayload(
                    testType,
                    testBool,
                    testByte,
                    testInt16,
                    testInt32,
                    testUInt16,
                    testUInt32,
                    testFloat,
                    testConstSizStr20,
                    testString,
                    testByteArray))
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // Request and response share TestPayload, so every field sent should come back for
            // comparison; the constructor values size the receive buffer.
            get { return CommandType.Test; }
        }

        /// <summary>
        /// Gets the flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        public override byte Flags
        {
            // Zero flags make the loopback a read-style request.
            get { return REQUIRED_FLAGS; }
        }
    }
}
