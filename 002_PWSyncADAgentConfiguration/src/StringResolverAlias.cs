/// <summary>
/// MainForm2 calls the hidden strings as StringResolver.Resolve; the shared class names the same
/// lookup GetString. Like it, this fails at run time.
/// </summary>
static class StringResolverAlias
{
    extension(StringResolver)
    {
        internal static string Resolve(int id) { return StringResolver.GetString(id); }
    }
}
