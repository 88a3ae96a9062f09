using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevComponents.DotNetBar;

namespace ScanMaster.CadForms
{
    using Graphics = System.Drawing.Graphics;

    /// <summary>
    /// Toolbar button that, when CheckStateEnable is on, covers itself with a hatch while
    /// unchecked.
    /// </summary>
    public class ThreeStateButtonItem : ButtonItem
    {
        HatchStyle hatchStyle;
        /// <summary>
        /// Gets or sets the Hatch style for the drawn portion of lines, arcs and polylines
        /// </summary>
        [Category("Appearance")]
        public HatchStyle HatchStyle
        {
            get { return hatchStyle; }
            set { hatchStyle = value; }
        }

        bool checkStateEnable;
        [Category("Appearance")]
        public bool CheckStateEnable
        {
            get { return checkStateEnable; }
            set { checkStateEnable = value; }
        }

        public ThreeStateButtonItem()
            : base()
        {
            Initialize();
            // Cross hatch is the default until a designer or caller sets another style.
            HatchStyle = HatchStyle.Cross;
        }

        static void Initialize()
        {
        }
        /// <summary>
        /// When the item is in place in a parent container, Paint event will be fired to
        /// ask it to paint its visual portion in the specified Graphics context.
        /// </summary>
        public override void Paint(ItemPaintArgs e)
        {
            Graphics gph = null;
            HatchBrush hatchBrush = null;
            try
            {
                // With CheckStateEnable off the button paints exactly like a plain ButtonItem.
                if (CheckStateEnable == true)
                {
                    gph = e.Graphics;

                    if (Checked == false)
                    {
                        // The base button is drawn first so the hatch and border lie on top of it.
                        base.Paint(e);
                        // Gray on transparent keeps the button's text and image visible beneath
                        // the hatch.
                        hatchBrush = new HatchBrush(HatchStyle, Color.Gray, Color.Transparent);
                        gph.FillRectangle(hatchBrush, DisplayRectangle);
                        // Width and height are reduced by one so the right and bottom edges stay
                        // inside the rectangle.
                        gph.DrawRectangle(new Pen(Color.Black, 2), DisplayRectangle.X, DisplayRectangle.Y, DisplayRectangle.Width - 1, DisplayRectangle.Height - 1);
                    }
                    else
                    {
                        base.Paint(e);
                    }
                }
                else
                {
                    base.Paint(e);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
