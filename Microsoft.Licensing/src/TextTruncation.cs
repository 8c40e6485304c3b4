static class TextTruncation
{

    /// <summary>
    /// Example: "abcdefgh" is cut to "abcde"; text of five characters or fewer comes back
    /// unchanged.
    /// </summary>
    internal static int MaxLength
    {
        get { return 5; }
    }

    // Crops the text to at most MaxLength characters
    public static string Truncate(string text)
    {
        string result = text;

        // A null text throws NullReferenceException here.
        if (result.Length > MaxLength)
        {
            result = text.Substring(0, MaxLength);
        }

        return result;
    }
}
