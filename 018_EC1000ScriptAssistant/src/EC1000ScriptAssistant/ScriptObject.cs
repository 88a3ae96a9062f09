namespace EC1000ScriptAssistant
{
    /// <summary>
    /// An object the script can call. The session gives it its Id and itself when it is
    /// registered; the script addresses it by that Id.
    /// </summary>
    internal abstract class ScriptObject
    {
        public int Id { get; set; }

        public ISessionService SessionService { get; set; }

        public abstract MethodReturnMessage ExecuteMethod(string methodName, int invocationMessageId, object[] args);

        public abstract void Cleanup();
    }
}
