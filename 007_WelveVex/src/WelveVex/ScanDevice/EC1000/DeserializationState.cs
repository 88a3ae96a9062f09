namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// Outcome of reading a configuration from its XML: a fresh state is a success; the readers
    /// set Success to false and give the reason in ErrorMessage.
    /// </summary>
    internal class DeserializationState
    {
        public bool Success { get; set; } = true;

        public string ErrorMessage { get; set; } = string.Empty;
    }
}
