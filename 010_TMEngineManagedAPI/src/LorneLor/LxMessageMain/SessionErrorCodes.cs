namespace LorneLor.LxMessageMain
{
    public class SessionErrorCodes
    {
        public enum SessionError : uint
        {
            Success = 0
        }
    }
}
