namespace ldAIAAXC3fVlULS6tH
{
    /// <summary>
    /// The string table of ProtectedStrings.Strings under the name nfecsharp.2.cs uses.
    /// </summary>
    internal static class H74XLjOHFGu9x1F2CF
    {
        internal static string c0pHra7bY7(int id)
        {
            return ProtectedStrings.Strings.Get(id);
        }
    }
}
