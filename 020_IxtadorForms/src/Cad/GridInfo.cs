/*
 * Holds the settings of the drawing's background grid and reports every change to them through the
 * GridChanged event. Each property setter stores its value and then raises the event. Copy goes
 * through those setters, so it fires the event once for each of its nine assignments. Serialize
 * and Deserialize write and read the fields in one fixed binary order. Deserialize assigns the
 * fields directly, so loading a grid raises no event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;

using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;


namespace Ixtador.Forms.Cad
{
	/// <summary>
	/// This object contains information about the grid used to display the
	/// drawing.
	/// </summary>
	[Serializable]
	public class GridInfo : IBinarySerializable
	{
		/// <summary>
		/// Constructs a GridInfo object using the default values.
		/// </summary>
		public GridInfo()
		{
			// Default grid: lines half a unit apart on both axes, drawn one pixel thick across the
			// given box.
			spacingX = 0.5F;
			spacingY = 0.5F;
			gridBox = new IxtadorRectangle(-6, 6, -6, 6);
			// The colour is kept as a packed ARGB int: opaque, with red, green and blue all at
			// 192.
			gridColor = Color.FromArgb(255, 192, 192, 192).ToArgb();
			gridLineThicknessInPixels = 1.0F;
			gridStyle = GridStyle.Line;
		}

		//
		// Public properties
		//

		[TypeConverter(typeof(IxtadorRectangleConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Localizable(true)]
		[DefaultValue(typeof(IxtadorRectangle), "-6, 6, 0, -6, 6, 0")]
		[Browsable(true)]
		public IxtadorRectangle GridBox
		{
			set
			{
				// Like every setter here, this raises GridChanged even when the new value equals
				// the old one.
				this.gridBox = value;
				OnGridChanged();
			}
			get
			{ return this.gridBox; }
		}

		public float SpacingX
		{
			set
			{
				this.spacingX = value;
				OnGridChanged();
			}
			get { return this.spacingX; }
		}

		public float SpacingY
		{
			set
			{
				this.spacingY = value;
				OnGridChanged();
			}
			get { return this.spacingY; }
		}

		public int GridColor
		{
			set
			{
				this.gridColor = value;
				OnGridChanged();
			}
			get
			{ return this.gridColor; }
		}

		public float GridLineThicknessInPixels
		{
			set
			{
				this.gridLineThicknessInPixels = value;
				OnGridChanged();
			}
			get { return this.gridLineThicknessInPixels; }
		}

		public float BaseX
		{
			set
			{
				this.baseX = value;
				OnGridChanged();
			}
			get { return this.baseX; }
		}

		public float BaseY
		{
			set
			{
				this.baseY = value;
				OnGridChanged();
			}
			get { return this.baseY; }
		}

		public float Angle
		{
			set
			{
				this.angle = value;
				OnGridChanged();
			}
			get { return this.angle; }
		}

		public GridStyle GridStyle
		{
			set
			{
				this.gridStyle = value;
				OnGridChanged();
			}
			get { return this.gridStyle; }
		}


		//
		// Public events
		//

		public event EventHandler GridChanged;

		//
		// Private functions
		//

		private void OnGridChanged()
		{
			// With no subscribers nothing is raised, and each raise passes a fresh EventArgs.
			if (GridChanged != null) GridChanged(this, new EventArgs());
		}

		//
		// Member variables
		//

		private IxtadorRectangle gridBox;
		private int gridColor;
		private float baseX;
		private float baseY;
		private float angle;
		private float spacingX;
		private float spacingY;
		private float gridLineThicknessInPixels;
		private GridStyle gridStyle;

		#region IBinarySerializable Members

		public void Copy(GridInfo source)
		{
			this.SpacingX = source.SpacingX;
			this.SpacingY = source.SpacingY;
			// The box is rebuilt from the source's box instead of being assigned, so later edits
			// to one grid's box do not show up in the other.
			this.GridBox = new IxtadorRectangle(source.gridBox);
			this.GridColor = source.GridColor;
			this.GridLineThicknessInPixels = source.GridLineThicknessInPixels;
			this.GridStyle = source.GridStyle;
			this.BaseX = source.BaseX;
			this.BaseY = source.BaseY;
			this.Angle = source.Angle;
		}

		public void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			// A false flag means no box was written, and gridBox then keeps whatever value it
			// already held.
			if (reader.ReadBoolean())
			{
				gridBox = new IxtadorRectangle();
				gridBox.Deserialize(reader, deserializeVersion);
			}
			gridColor = reader.ReadInt32();
			baseX = reader.ReadSingle();
			baseY = reader.ReadSingle();
			angle = reader.ReadSingle();
			spacingX = reader.ReadSingle();
			spacingY = reader.ReadSingle();
			gridLineThicknessInPixels = reader.ReadSingle();
			gridStyle = (GridStyle)reader.ReadInt32();
		}

		/// <summary>
		/// The write order must match Deserialize field for field, and the style is stored as its
		/// int value.
		/// </summary>
		public void Serialize(BinaryWriter writer, float serializeVersion)
		{
			if (gridBox == null)
			{
				writer.Write(false);
			}
			else
			{
				writer.Write(true);
				this.gridBox.Serialize(writer, serializeVersion);
			}
			writer.Write(gridColor);
			writer.Write(baseX);
			writer.Write(baseY);
			writer.Write(angle);
			writer.Write(spacingX);
			writer.Write(spacingY);
			writer.Write(gridLineThicknessInPixels);
			writer.Write((int)gridStyle);
		}

		#endregion
	}
}
