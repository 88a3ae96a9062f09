using System;
using System.Reflection;
using System.Windows.Forms;
using Ixtador.Forms;
using Ixtador.Forms.Cad.TextEditor;
using Ixtador.Forms.Editors;
using Ixtador.Framework.Shapes;
using Xunit;

namespace Tests.IxtadorForms
{
    /// <summary>
    /// The rich text box's editor: the settings it reports for a selection, and its ruler's tab
    /// stops, driven by the ruler's own mouse handlers. The text is laid out by the native font
    /// engine, which is not here, so a step that lays the text out again stops there.
    /// </summary>
    public class TextEditorTests
    {
        private static void Quietly(Action step)
        {
            try { step(); } catch (TargetInvocationException e) when (e.InnerException is DllNotFoundException) { } catch (DllNotFoundException) { }
        }

        private static void Ruler(IxtadorRichTextBox box, string what, MouseButtons button, int x)
        {
            var ruler = (PictureBox)typeof(IxtadorRichTextBox).GetField("ruler", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            Quietly(() => typeof(Control).GetMethod("OnMouse" + what, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ruler, new object[] { new MouseEventArgs(button, 1, x, 10, 0) }));
        }

        [Fact]
        public void Selection_KeepsTheExtenderOfEachCharacterThatDiffers()
        {
            var first = new PropertyExtender();
            first.RegisterProperty("Power", 10);
            var second = new PropertyExtender();
            second.RegisterProperty("Power", 80);
            var extended = new CursorExtendedProperty(first);
            extended.CheckPropertyForCommon(second);

            Assert.True(extended.NotCommon);
            Assert.Equal(new[] { 10, 80 }, extended.PropertyExtenderList.ConvertAll(e => e.GetProperty<int>("Power")));
        }

        [Fact]
        public void Ruler_UndoAfterDraggingATabStopPutsItBack()
        {
            using (var box = new IxtadorRichTextBox())
            {
                var editor = (TextEditorEngine)typeof(IxtadorRichTextBox).GetField("editor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                var toUnits = typeof(IxtadorRichTextBox).GetMethod("PixelsToUnits", BindingFlags.NonPublic | BindingFlags.Instance);
                float stop = (float)toUnits.Invoke(box, new object[] { 40 });
                editor.TabPositions.Add(stop);

                Ruler(box, "Down", MouseButtons.Left, 40);
                Ruler(box, "Move", MouseButtons.Left, 60);
                Ruler(box, "Up", MouseButtons.Left, 60);
                Assert.Equal(new[] { (float)toUnits.Invoke(box, new object[] { 60 }) }, editor.TabPositions);

                Quietly(editor.Undo);
                Assert.Equal(new[] { stop }, editor.TabPositions);
            }
        }

        [Fact]
        public void Ruler_ClickJustLeftOfATabStopPicksItUp()
        {
            using (var box = new IxtadorRichTextBox())
            {
                var editor = (TextEditorEngine)typeof(IxtadorRichTextBox).GetField("editor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                float stop = (float)typeof(IxtadorRichTextBox).GetMethod("PixelsToUnits", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { 40 });
                editor.TabPositions.Add(stop);

                Ruler(box, "Down", MouseButtons.Left, 38);
                Ruler(box, "Up", MouseButtons.Left, 38);
                Assert.Equal(new[] { stop }, editor.TabPositions);
            }
        }
    }
}
