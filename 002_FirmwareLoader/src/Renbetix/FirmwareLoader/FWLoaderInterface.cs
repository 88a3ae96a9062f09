namespace Renbetix.FirmwareLoader
{
    public delegate void ReturnMsgHandler(ReturnMessageType type, string msg);

    /// <summary>
    /// What the loader's steps share with the tool that drives them: the controller's address and
    /// the messages for the user.
    /// </summary>
    public class FWLoaderInterface
    {
        /// <summary>IP address of the controller being loaded.</summary>
        public string targetIPAddress = "";

        public event ReturnMsgHandler OnReturnMsg;

        public void ReturnMsg(ReturnMessageType type, string msg)
        {
            OnReturnMsg?.Invoke(type, msg);
        }
    }
}
