namespace ScanMasterDesigner.Framework.Wpf
{
    internal static class CustomKeyGestureExtensions
    {
        /// <summary>
        /// Whether two gestures are the same key with the same modifiers; two missing gestures are
        /// the same.
        /// </summary>
        internal static bool AreEqual(this CustomKeyGesture gesture, CustomKeyGesture other)
        {
            return Equals(gesture, other);
        }
    }
}
