/*
 * Pairs a title string with a Windows Forms UserControl.
 */
namespace A
{
    using System.Windows.Forms;


    internal interface IUserControlPage
    {
        string Title { get; }

        UserControl Control { get; }
    }
}
