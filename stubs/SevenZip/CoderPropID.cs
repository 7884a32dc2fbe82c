// Stand-in for the LZMA SDK's SevenZip.CoderPropID, which src/SevenZip/ICoder.cs names. Nothing
// in the game reads a member of it, so it has none.
namespace SevenZip
{
    /// <summary>
    /// The identifiers of a coder's properties.
    /// </summary>
    public enum CoderPropID
    {
    }
}
