using System;
using Ixtador.Framework.Serialize;
using System.Drawing;
using System.IO;

namespace Ixtador.Forms.Cad.Rulers
{
    /// <summary>
    /// Represents ruler informations
    /// </summary>
    [Serializable]
	public class RulerInfo : IBinarySerializable
	{
		private int rulerTickColor;
		private int rulerBackgroundColor;
		private int rulerPositionMarkerColor;
		private int rulerWidth;
		private bool showBottomRuler;
		private bool showLeftRuler;
		private bool showRightRuler;
		private bool showTopRuler;
		private string tickFontFaceName;
		private float tickFontHeight;

        /// <summary>
        /// Raised after the ruler parameters have been changed
        /// </summary>
		public event EventHandler RulersChanged;

		/// <summary>
		/// Creates a new display
		/// </summary>
		public RulerInfo()
		{
            // Right and top rulers stay hidden by default, because bool fields start as false.
            this.rulerWidth = 20;
			this.rulerBackgroundColor = Color.FromArgb(255, 130, 166, 251).ToArgb();
			this.rulerPositionMarkerColor = Color.Red.ToArgb();
			// Set through the property, which raises RulersChanged. No handler can be attached yet
			// inside the constructor.
			this.RulerTickColor = Color.FromArgb(255, 0, 0, 0).ToArgb();
			this.tickFontFaceName = "Arial";
			this.tickFontHeight = 8;
			this.showBottomRuler = true;
			this.showLeftRuler = true;
		}

        #region Properties
        /// <summary>
		/// Gets or sets the ruler tick color
		/// </summary>
		public int RulerTickColor
		{
			get { return rulerTickColor; }
			set 
			{
				rulerTickColor = value;
				OnRulerChanged();
			}
		}

		/// <summary>
		/// Gets or sets the ruler position marker color
		/// </summary>
		public int RulerPositionMarkerColor
		{
            get { return this.rulerPositionMarkerColor; }
			set 
			{
                this.rulerPositionMarkerColor = value;
				OnRulerChanged();
			}
		}

		/// <summary>
		/// Gets or sets the background color for all rulers
		/// </summary>
		public int RulerBackgroundColor
		{
			get { return rulerBackgroundColor; }
			set 
			{
				rulerBackgroundColor = value;
				OnRulerChanged();
			}
		}

		/// <summary>
		/// Gets or sets the ruler width
		/// </summary>
		public int RulerWidth
		{
			get { return rulerWidth; }
			set 
			{
				rulerWidth = value;
				OnRulerChanged();
			}
		}

		/// <summary>
		/// Gets or sets wether to show the bottom ruler
		/// </summary>
		public bool ShowBottomRuler
		{
			get { return showBottomRuler; }
			set 
			{
				showBottomRuler = value;
				OnRulerChanged();
			}
		}

		/// <summary>
		/// Gets or sets wether to show the left ruler
		/// </summary>
		public bool ShowLeftRuler
		{
			get { return showLeftRuler; }
			set 
			{
				showLeftRuler = value;
				OnRulerChanged();
			}
		}

		/// <summary>
		/// Gets or sets wether to show the right ruler
		/// </summary>
		public bool ShowRightRuler
		{
			get { return showRightRuler; }
			set 
			{
				showRightRuler = value;
				OnRulerChanged();
			}
		}

		/// <summary>
		/// Gets or sets wether to show the top ruler
		/// </summary>
		public bool ShowTopRuler
		{
			get { return showTopRuler; }
			set 
			{
				showTopRuler = value;
				OnRulerChanged();
			}
		}

		/// <summary>
		/// Gets or sets the ruler tick font height
		/// </summary>
		public float TickFontHeight
		{
			get { return tickFontHeight; }
			set 
			{
				tickFontHeight = value;
				OnRulerChanged();
			}
		}

		/// <summary>
		/// Gets or sets the ruler tick font face name
		/// </summary>
		public string TickFontFaceName
		{
			get { return tickFontFaceName; }
			set 
			{
				tickFontFaceName = value;
				OnRulerChanged();
			}
		}

		/// <summary>
		/// Raises the 'RulersChanged' event
		/// </summary>
		private void OnRulerChanged()
		{
			// The check stops a null event from throwing when nothing is subscribed.
			if (RulersChanged != null)
				RulersChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Version 10.02 and earlier share the 10.03 field order. The fields are read in exactly
        /// the order SerializeV_10_02 writes them.
        /// </summary>
        private void DeserializeV_10_02(BinaryReader reader, float deserializeVersion)
        {
            if (deserializeVersion <= 10.02f)
            {
                // Deserialize graph grid info

                this.rulerTickColor = reader.ReadInt32();
                this.rulerBackgroundColor = reader.ReadInt32();
                this.rulerPositionMarkerColor = reader.ReadInt32();
                this.rulerWidth = reader.ReadInt32();
                this.showBottomRuler = reader.ReadBoolean();
                this.showLeftRuler = reader.ReadBoolean();
                this.showRightRuler = reader.ReadBoolean();
                this.showTopRuler = reader.ReadBoolean();
                this.tickFontFaceName = reader.ReadString();
                this.tickFontHeight = reader.ReadSingle();
            }
        }

        private void SerializeV_10_02(BinaryWriter writer, float serializeVersion)
        {
            if (serializeVersion <= 10.02f)
            {
                // Serialize graph grid info

                writer.Write(this.rulerTickColor);
                writer.Write(this.rulerBackgroundColor);
                writer.Write(this.rulerPositionMarkerColor);
                writer.Write(this.rulerWidth);
                writer.Write(this.showBottomRuler);
                writer.Write(this.showLeftRuler);
                writer.Write(this.showRightRuler);
                writer.Write(this.showTopRuler);
                writer.Write(this.tickFontFaceName);
                writer.Write(this.tickFontHeight);
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Uses the property setters, so RulersChanged fires once per field, ten times in all. A
        /// null source throws.
        /// </summary>
        public void Copy(RulerInfo source)
        {
            this.RulerTickColor = source.RulerTickColor;
            this.RulerBackgroundColor = source.RulerBackgroundColor;
            this.RulerPositionMarkerColor = source.RulerPositionMarkerColor;
            this.RulerWidth = source.RulerWidth;
            this.ShowBottomRuler = source.ShowBottomRuler;
            this.ShowLeftRuler = source.ShowLeftRuler;
            this.ShowRightRuler = source.ShowRightRuler;
            this.ShowTopRuler = source.ShowTopRuler;
            this.TickFontFaceName = source.TickFontFaceName;
            this.TickFontHeight = source.TickFontHeight;
        }

        #endregion

        #region IBinarySerializable Members

        /// <summary>
        /// The version decides the layout. Versions strictly between 10.02 and 10.03 read nothing
        /// and leave the current values in place.
        /// </summary>
        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // 1.02 is included to help develops, 
            // Because some files were saven with version 10.02 at a certain moment.

            if (deserializeVersion <= 10.02f)
            {
                this.DeserializeV_10_02(reader, deserializeVersion);
                return;
            }

            if (deserializeVersion >= 10.03f)
            {
                // Deserialize graph grid info
                this.rulerTickColor = reader.ReadInt32();
                this.rulerBackgroundColor = reader.ReadInt32();
                this.rulerPositionMarkerColor = reader.ReadInt32();
                this.rulerWidth = reader.ReadInt32();
                this.showBottomRuler = reader.ReadBoolean();
                this.showLeftRuler = reader.ReadBoolean();
                this.showRightRuler = reader.ReadBoolean();
                this.showTopRuler = reader.ReadBoolean();
                this.tickFontFaceName = reader.ReadString();
                this.tickFontHeight = reader.ReadSingle();
            }
        }

        /// <summary>
        /// Versions strictly between 10.02 and 10.03 write nothing, so a reader of the same version
        /// stays in step.
        /// </summary>
        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            if (serializeVersion <= 10.02f)
            {
                // Backward compatibility
                this.SerializeV_10_02(writer, serializeVersion);
                return;
            }

            if (serializeVersion >= 10.03f)
            {
                // Serialize graph grid info

                writer.Write(this.rulerTickColor);
                writer.Write(this.rulerBackgroundColor);
                writer.Write(this.rulerPositionMarkerColor);
                writer.Write(this.rulerWidth);
                writer.Write(this.showBottomRuler);
                writer.Write(this.showLeftRuler);
                writer.Write(this.showRightRuler);
                writer.Write(this.showTopRuler);
                writer.Write(this.tickFontFaceName);
                writer.Write(this.tickFontHeight);
            }
        }

        #endregion
    }
}
