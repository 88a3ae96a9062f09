namespace Ixtador.Framework.UndoRedo
{
    // Holders of the undo/redo commands' hidden strings (their serialization keys). Each reads
    // its value from the part's string resource; without it the first use throws.

    internal static class U04cd151c29df4d02aae99ebfcc4b86c3 { internal static readonly string Uacc7c78744d24296a666292c8e62fc75 = global::A.StringTable.Get("U04cd151c29df4d02aae99ebfcc4b86c3.Uacc7c78744d24296a666292c8e62fc75"); }
    internal static class U17b07e745d324f23990c9bd0c02c3e09 { internal static readonly string Uaf7fc1312f1948e2a63ac2759537e0fa = global::A.StringTable.Get("U17b07e745d324f23990c9bd0c02c3e09.Uaf7fc1312f1948e2a63ac2759537e0fa"); }
    internal static class U2d33665b5073428da58fdab63dde0b7d { internal static readonly string Ud1b1b4d220f3434fa743638f3cb6b21e = global::A.StringTable.Get("U2d33665b5073428da58fdab63dde0b7d.Ud1b1b4d220f3434fa743638f3cb6b21e"); }
    internal static class U35d0fb8d5e564a94a37b8fe267fc6ac4 { internal static readonly string U0a3cfd1292f64387afbf95b5fde21eb6 = global::A.StringTable.Get("U35d0fb8d5e564a94a37b8fe267fc6ac4.U0a3cfd1292f64387afbf95b5fde21eb6"); }
    internal static class U37e150ba8f1b4576bb72062d79fc6c2d { internal static readonly string U08bd68e7948a4c25b0842920486d984d = global::A.StringTable.Get("U37e150ba8f1b4576bb72062d79fc6c2d.U08bd68e7948a4c25b0842920486d984d"); }
    internal static class U72b4f47553624f13a28d5571d4235f03 { internal static readonly string Ue229cc5915c04b2a8affbcfce2c494b8 = global::A.StringTable.Get("U72b4f47553624f13a28d5571d4235f03.Ue229cc5915c04b2a8affbcfce2c494b8"); }
    internal static class Ud8fd383e7b1d47e09b3864d5ff0ececd { internal static readonly string U19e0a1217c344b09a292f71fb62e9900 = global::A.StringTable.Get("Ud8fd383e7b1d47e09b3864d5ff0ececd.U19e0a1217c344b09a292f71fb62e9900"); }
}
