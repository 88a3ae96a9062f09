/*
 * Declares an Off/On scan mode and two internal interfaces: IScanOperation, for waiting on a
 * finger-down event with a byte buffer and listing stored scan documents, and IDeviceOXY950, for
 * device values and a clearing sequence.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.ScanInterface;

namespace WelveVex.ScanDevice.EC1000
{
    enum ScanMode
    {
        Off = 0,
        On = 1
    };

    internal interface IScanOperation
    {
        uint WaitForFingerDownEvent(byte[] _WSQCompressionArray);
        StoredScanDocumentEntry[] GetStoredScanDocumentList();
        string ConfigFilePath { get; }
    }

    internal interface IDeviceOXY950
    {
        float ContrastValue { get; }
        float AdhesivePercentage { get; }
        void SetCapacitanceClearingSequence();
        bool AcceptingDataGridChanges { get; }
    }

}
