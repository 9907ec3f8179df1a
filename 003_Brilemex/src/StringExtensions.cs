namespace Brilemex
{
    public static class StringExtensions
    {
        /// <summary> Lower-cases the first character of the string </summary>
        public static string LowerFirstChar(this string str) 
        {
            // Strings shorter than two characters are lower-cased whole; null stays null.
            if (string.IsNullOrEmpty(str) || str.Length < 2) 
	            return str?.ToLowerInvariant();
            
            return char.ToLowerInvariant (str[0]) + str.Substring (1);
        }
    }
}
