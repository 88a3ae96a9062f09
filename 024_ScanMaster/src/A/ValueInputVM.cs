namespace A
{
    /// <summary>
    /// The view model of the value input window (ValueInputWindow, XFK.xaml), which takes it as
    /// its data context; the window binds none of its members.
    /// </summary>
    internal class ValueInputVM
    {
    }
}
