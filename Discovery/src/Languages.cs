/*
 * Byte codes for display languages, numbered from zero without gaps.
 */
namespace Discovery
{
    public enum Languages : byte
    {
        English = 0,
        French = 1,
        Spanish = 2,
        German = 3,
        Italian = 4,
        Danish = 5,
        Polish = 6,
        Dutch = 7
    };
}
