namespace LogoQuiz3DAndroid
{
    public static class StringTool
    {
        /// <summary>
        /// The first maxLength characters, or the whole string when it is shorter.
        /// </summary>
        public static string Truncate(string value, int maxLength)
        {
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }
    }
}
