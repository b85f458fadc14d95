namespace StaticHolders
{
    /// <summary>
    /// The code's hidden string pool. There is no decoder and no plain text here: each id answers
    /// a stable token made from the id, so code that compares or looks up these values works with
    /// the tokens.
    /// </summary>
    public static class StringLookup
    {
        public static string GetString2(int id)
        {
            return "S2_" + id;
        }
    }
}
