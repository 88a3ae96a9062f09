using System;
using System.Windows.Forms;
using WelveVex.Extension.SMAPI.Controls;
using Xunit;

namespace Tests.SMAPI
{
    public class ExtendedTreeViewTests
    {
        private class TreeView : ExtendedTreeView
        {
            public void Send(ref Message message) => WndProc(ref message);
        }

        /// <summary>
        /// The tree view answers its font request with a font handle, which the base handler must
        /// not overwrite.
        /// </summary>
        [Fact]
        public void TheFontRequestIsAnsweredWithAFontHandle()
        {
            using (var tree = new TreeView())
            {
                Message message = Message.Create(IntPtr.Zero, 20416, new IntPtr(1), new IntPtr(20420));

                tree.Send(ref message);

                Assert.NotEqual(IntPtr.Zero, message.Result);
            }
        }
    }
}
