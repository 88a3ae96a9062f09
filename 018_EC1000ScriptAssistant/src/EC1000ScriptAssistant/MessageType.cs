/*
 * Kinds of messages, and the outcomes a method return can report, with fixed numeric values.
 */
namespace EC1000ScriptAssistant
{
    public enum MessageType
    {
        None = 0,
        MethodInvocation = 1,
        MethodReturn = 2,
        Error = 3
    }

    internal enum MethodReturnState
    {
        None = 0,
        Success = 1,
        Failure = 2,
        Continue = 3
    }
}
