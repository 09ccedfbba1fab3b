namespace nfec
{
    /// <summary>
    /// The string table of ProtectedStrings.Strings under the name nfecsharp.cs uses.
    /// </summary>
    internal static class Cadeias
    {
        internal static string Obtem(int id)
        {
            return ProtectedStrings.Strings.Get(id);
        }
    }
}
