namespace ScanMaster.Customize
{
    /// <summary>
    /// What went wrong reading a file (FileReaderErrorView's DataContext): the message and the
    /// details the readers reported.
    /// </summary>
    internal sealed class FileReadErrorViewModel
    {
        public FileReadErrorViewModel(string message, string errorInformation)
        {
            Message = message;
            ErrorInformation = errorInformation;
        }

        public string Message { get; private set; }

        public string ErrorInformation { get; private set; }
    }
}
