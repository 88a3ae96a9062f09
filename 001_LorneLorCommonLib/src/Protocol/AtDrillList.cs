namespace LorneLor.CommonLib.Protocol
{
    /// <summary>The drill list's laser fire modes, numbered as the job encoder reads them.</summary>
    public class AtDrillList
    {
        public enum LaserFireMode
        {
            NoWait,
            WaitUntilOn,
            WaitUntilOff,
            WaitUntilExtSync,
            WaitUntilGalvoCmdDelayComp,
        }
    }
}
