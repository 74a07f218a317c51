/// <summary>
/// The name 008 calls the hidden strings by; they are read by the shared StringResolver.
/// </summary>
static class StringDecoder
{
    internal static string DecodeString(int id)
    {
        return StringResolver.GetString(id);
    }
}
