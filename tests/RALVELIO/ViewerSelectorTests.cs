using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using RALVELIO;
using Xunit;

namespace Tests.RALVELIO
{
    /// <summary>
    /// The value boxes the 3D viewer shows over its view (extrusion length, rotation axis points).
    /// The viewer itself draws and picks through the native engine, which is not here.
    /// </summary>
    public class ViewerSelectorTests
    {
        private static void Raise(Control box, string handler, EventArgs e)
        {
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { e });
        }

        [Fact]
        public void ValueSelectorShowsFourPlacesAndTakesTypedValueOnEnter()
        {
            var selector = new DoubleValueSelector();
            Control box = selector.Controls[0];
            int entered = 0;
            selector.ValueEntered += (s, e) => entered++;

            selector.Value = 1.23456789;
            Assert.Equal("1.2346", box.Text);
            Assert.Equal(1.23456789, selector.Value);

            box.Text = "2.5";
            Raise(box, "OnKeyUp", new KeyEventArgs(Keys.A));
            Assert.Equal(1.23456789, selector.Value);
            Raise(box, "OnKeyUp", new KeyEventArgs(Keys.Return));
            Assert.Equal(2.5, selector.Value);
            Assert.Equal(1, entered);

            selector.SuppressEvents = true;
            box.Text = "7";
            Raise(box, "OnKeyUp", new KeyEventArgs(Keys.Return));
            Raise(box, "OnLeave", EventArgs.Empty);
            Assert.Equal(2.5, selector.Value);
            Assert.Equal(1, entered);
        }

        [Fact]
        public void ValueSelectorKeepsItsValueInACommaCultureAndOnBadText()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var selector = new DoubleValueSelector();
                Control box = selector.Controls[0];
                selector.Value = 2.5;
                Raise(box, "OnLeave", EventArgs.Empty);
                Assert.Equal(2.5, selector.Value);

                box.Text = "abc";
                Raise(box, "OnLeave", EventArgs.Empty);
                Assert.Equal(2.5, selector.Value);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CoordinateSelectorTakesEachAxisFromItsOwnBox()
        {
            var selector = new CoordinateSelector();
            var changed = new List<string>();
            selector.XCoordinateChanged += (s, e) => changed.Add("X");
            selector.YCoordinateChanged += (s, e) => changed.Add("Y");
            selector.ZCoordinateChanged += (s, e) => changed.Add("Z");

            Control y = selector.Controls["txtY"];
            y.Text = "-3.25";
            Raise(y, "OnLeave", EventArgs.Empty);
            Control z = selector.Controls["txtZ"];
            z.Text = "4";
            Raise(z, "OnKeyUp", new KeyEventArgs(Keys.Return));

            Assert.Equal(new[] { "Y", "Z" }, changed);
            Assert.Equal(0, selector.X);
            Assert.Equal(-3.25, selector.Y);
            Assert.Equal(4, selector.Z);
        }
    }
}
