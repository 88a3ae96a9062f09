/*
 * Extension contract with one method that receives extender services and the running job's
 * context.
 */
using WelveVex.ScanDevice.Base;

namespace ScanMaster.Extender
{
    public interface ISmdExtension
    {
        void JobStarting(IExtenderServices extenderServices, RunningJobContext runningJobContext);
    }
}
