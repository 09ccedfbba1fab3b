namespace nfec
{
    /// <summary>
    /// The string table of ProtectedStrings.Strings under the names frmMsg and NfeCadastro use.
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
