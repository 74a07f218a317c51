/// <summary>
/// Hidden strings of this part, read through the shared StringResolver (003_part/src/StringResolver.cs).
/// </summary>
static class l
{
    internal static string an(int id) { return StringResolver.GetString(id); }
}
