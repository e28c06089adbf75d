/*
 * Creates a new Roundtrip from the given info on each call.
 */
namespace Discovery
{
    public class RoundtripFactory : IRoundtripFactory
    {
        public IRoundtrip CreateRoundtrip(IRoundtripInfo roundtripInfo)
        {
            return new Roundtrip(roundtripInfo);
        }
    }
}
