/*
 * Extracts the HTML tags from a string one at a time; each MoveNext call skips text up to the next
 * '<' and takes everything through the following '>', continuing from where the previous call
 * stopped.
 */
namespace HelpViewer
{
    class HtmlTokenizer
    {
        private int currentIndex = 0;
        private string content;
        private string currentToken;
        public string CurrentToken
        {
            get
            {
                return currentToken;
            }
        }
        public HtmlTokenizer(string content)
        {
            this.content = content;
        }
        public bool MoveNext()
        {
            while (currentIndex < content.Length && content[currentIndex] != '<')
            {
                currentIndex++;
            }
            int startIndex = currentIndex;
            while (currentIndex < content.Length && content[currentIndex] != '>')
            {
                currentIndex++;
            }
            // Step past '>' so it ends the token; an unclosed tag yields the rest of the content.
            if (currentIndex < content.Length)
                currentIndex++;
            currentToken = content.Substring(startIndex, currentIndex - startIndex);
            // The token is empty only when no '<' remains, so false marks the end and later calls
            // stay false.
            return currentToken.Length > 0;
        }
    }
}
