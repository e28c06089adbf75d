namespace Discovery
{
    /// <summary>
    /// A command that is intended to get and set an analyzer
    ///     setting.
    /// </summary>
    public abstract class SettingCommand<SettingPayload> : Command<SettingPayload, SettingPayload>
        where SettingPayload : class, ISerializable, new()
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingCommand{SettingPayload}"/> class.
        /// </summary>
        /// <param name="transport">
        /// The transport.
        /// </param>
        /// <param name="payload">
        /// The payload.
        /// </param>
        public SettingCommand(ITransport transport, SettingPayload payload)
            : base(transport, payload, new RequestResponseFactory<SettingPayload>())
        {
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets a value indicating whether to deserialize if response is not accepted or response type is nACK.
        /// </summary>
        public override bool DeserializeIfResponseNotAccepted
        {
            // Request and response share one payload type, so the reply is read into the same kind
            // of object that was sent; skipping that on nACK leaves the sent values in place.
            get { return false; }
        }
        #endregion Properties
    }
}
