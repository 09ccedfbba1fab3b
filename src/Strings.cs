namespace ProtectedStrings
{
    /// <summary>
    /// The library's string table. Its texts are not part of these sources and are not decoded
    /// here: an entry is answered with its own number as decimal text, so code that uses entries
    /// as registry names stays consistent.
    /// </summary>
    public static class Strings
    {
        public static string Get(int id)
        {
            return id.ToString();
        }
    }
}
