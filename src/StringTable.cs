namespace nfec
{
    /// <summary>
    /// The string table of ProtectedStrings.Strings under the names frmMsg and util.7 use.
    /// </summary>
    internal static class StringTable
    {
        internal static string Get(int id)
        {
            return ProtectedStrings.Strings.Get(id);
        }

        internal static class Strings
        {
            internal static string Get(int id)
            {
                return ProtectedStrings.Strings.Get(id);
            }
        }
    }
}
