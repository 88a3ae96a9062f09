using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using ScanMasterDesigner.Framework;

namespace ScanMasterDesigner
{
    /// <summary>
    /// The server by which other copies of the designer reach this one: the IPC channel that
    /// InstanceWatcher opens in the first copy.
    /// </summary>
    internal class HelperClassAboutProblemTest
    {
        private readonly IApplicationService applicationService;

        public HelperClassAboutProblemTest(IApplicationService applicationService)
        {
            this.applicationService = applicationService;
        }

        /// <summary>
        /// Closes the channel, so that a copy started while this one closes does not hand its
        /// files to it.
        /// </summary>
        public void Close()
        {
            foreach (IChannel channel in ChannelServices.RegisteredChannels)
            {
                if (channel is IpcServerChannel)
                    ChannelServices.UnregisterChannel(channel);
            }
        }
    }
}
