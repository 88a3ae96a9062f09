using System;
using System.Collections;
using LorneLor.CommonLib.General;
using LorneLor.CommonLib.Protocol;
using Xunit;

namespace Tests.LorneLorCommonLib
{
    public class CommandTests
    {
        [Fact]
        public void RelativeExtendedJumpAndJumpTimeCalibrationFitTheirPackets()
        {
            byte[] jump = new AtCommand(ControllerType.SMC, 400, SMCOpcodes.JumpRelEx, new[] { "100000", "-5", "0" }).ToBytes();
            Assert.Equal(20, jump.Length);
            Assert.Equal(100000, BitConverter.ToInt32(jump, 2));

            byte[] calibrate = new AtCommand(ControllerType.SMC, 400, SMCOpcodes.CalibrateJumpTime, new[] { "1", "70000", "-70000", "3", "4" }).ToBytes();
            Assert.Equal(16, calibrate.Length);
            Assert.Equal(-70000, BitConverter.ToInt32(calibrate, 8));
        }

        [Fact]
        public void AnExtendedMarkBeforeASharpReversalGetsNearlyDoubleThePolyDelay()
        {
            var markJumpParams = new GlobalMarkJumpParams { bVariPolyDelayFlag = true, sPolyDelay = 100 };
            var job = new AtObject(ref markJumpParams);
            job.Add(new AtCommand(ControllerType.SMC, 400, SMCOpcodes.JumpAbsEx, new[] { "0", "0", "0" }));
            job.Add(new AtCommand(ControllerType.SMC, 400, SMCOpcodes.MarkAbsEx, new[] { "1000", "0", "0" }));
            // Heading 0 degrees, then about 200 degrees: a 160 degree turn.
            job.Add(new AtCommand(ControllerType.SMC, 400, SMCOpcodes.MarkAbsEx, new[] { "60", "-342", "0" }));

            ArrayList commands = job.ToCommands();
            short polyDelay = (short)((AtCommand)commands[1]).Parameters[0];
            Assert.InRange(polyDelay, 190, 195);
        }
    }
}
