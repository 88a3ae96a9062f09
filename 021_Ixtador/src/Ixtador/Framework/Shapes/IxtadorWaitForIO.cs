using System;
using System.IO;
using Ixtador.Framework;
using Ixtador.Framework.Serialize;

namespace Ixtador.Framework.Shapes
{
	/// <summary>
	/// Wait step whose pin, trigger and timing settings are stored with a presence flag for each
	/// value, so a reader can skip a missing value and keep the default.
	/// </summary>
	public class IxtadorWaitForIO : IxtadorShape, IBinarySerializable
	{
		private IxtadorPoint m_endPoint;
		private IxtadorPoint m_startPoint;
		
		private float m_x;
		private float m_y;
		
        private float m_z;
        
        private WaitForIOPin m_selectedPin;
        private WaitForIOTrigger m_selectedTrigger;
		
		private float m_waitTime;

        private float m_debouncedTime;


        public IxtadorWaitForIO() : base()
        {
            // Defaults to pin 1 with a pulse trigger; PinIndex and TriggerIndex remain 0.
            m_selectedPin = new WaitForIOPin() { PinName = IxtadorLanguage.RC600Language.fn_ReadIo_Pin,
                                                PinValue = (int)eAttributeName.Pin1};//init wait port 1
            m_selectedTrigger = new WaitForIOTrigger() { TriggerName = IxtadorLanguage.RC600Language.fn_WaitOnOff_Pulse, 
                                                         TriggerValue = (int)eAttributeName.Pulse}; 
            //trigger value compare with the actual IO value  //init trigger way pulse
            m_startPoint = new IxtadorPoint();
            m_endPoint = new IxtadorPoint();
        }

		/// <summary>
		/// A getter/setter for the selected trigger.
		/// </summary>
		public WaitForIOTrigger SelectedTrigger
		{
			get { return m_selectedTrigger; }
			set { m_selectedTrigger = value; }
		}

		/// <summary>
		/// A getter/setter for the selected port.
		/// </summary>
		public WaitForIOPin SelectedPin
		{
			get { return m_selectedPin; }
			set { m_selectedPin = value; }
		}
		
		/// <summary>
		/// A getter/setter for the wait time.
		/// </summary>
		public float WaitTime
		{
			get { return m_waitTime; }
			set { m_waitTime = value; }
		}

        /// <summary>
        /// A getter/setter for the debounced time.
        /// </summary>
        public float DebounceTime
        {
            get { return m_debouncedTime; }
            set { m_debouncedTime = value; }
        }

        /// <summary>
        /// A getter/setter for the point from where the laser jumps.
        /// </summary>
        public float X
        {
            get { return m_x; }
            set { m_x = value; }
        }

        /// <summary>
        /// A getter/setter for the point from where the laser jumps.
        /// </summary>
        public float Y
        {
            get { return m_y; }
            set { m_y = value; }
        }

        public float Z
        {
            get { return m_z; }
            set { m_z = value; }
        }
        public float CenterX { get { return X; } set { X = value; } }
        public float CenterY { get { return Y; } set { Y = value; } }

        /// <summary>
        /// A getter/setter for the start point.
        /// </summary>
        public IxtadorPoint StartPoint
        {
            get { return m_startPoint; }
            set { m_startPoint = value; }
        }

        /// <summary>
        /// A getter/setter for the end point.
        /// </summary>
        public IxtadorPoint EndPoint
        {
            get { return m_endPoint; }
            set { m_endPoint = value; }
        }

        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.WaitForIO ; }
        }

        /// <summary>
        /// Copies the start and end points, then the pin, trigger, wait time, debounce time and
        /// location. IxtadorPoint.Assign writes into the existing point objects, which are null
        /// after loading a file that stored no point.
        /// </summary>
        protected override void CopyShape(IxtadorShape sourceShape)
        {
            IxtadorWaitForIO sourceWait = (IxtadorWaitForIO)sourceShape;
            IxtadorPoint.Assign(this.EndPoint, sourceWait.EndPoint);
            IxtadorPoint.Assign(this.StartPoint, sourceWait.StartPoint);
            this.m_selectedPin = sourceWait.m_selectedPin;
            this.m_selectedTrigger = sourceWait.m_selectedTrigger;
            this.m_waitTime = sourceWait.m_waitTime;
            this.m_debouncedTime = sourceWait.m_debouncedTime;
            this.m_x = sourceWait.m_x;
            this.m_y = sourceWait.m_y;
            this.m_z = sourceWait.m_z;
        }

        public override string ToString()
        {
            string description = IxtadorLanguage.CoordinateDescription.Position + StartPoint + " , "+ IxtadorLanguage.IxtadorMarkType.IXTADOR_DISCRIPTION_MOTION_HOVER_ON + EndPoint + ".";
            return description;
        }

        #region IBinarySerializable Members

        /// <summary>
        /// Order and flags must match Deserialize. Every pin, trigger and timing value is written
        /// with a true flag, and SelectedPin and SelectedTrigger must not be null.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);

            if (m_startPoint == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                m_startPoint.Serialize(writer);
            }

            if (m_endPoint == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                m_endPoint.Serialize(writer);
            }

            writer.Write(true);
            writer.Write(SelectedPin.PinIndex);

            writer.Write(true);
            // Writing a null PinName throws, so a deserialized pin without a stored name cannot be
            // saved again.
            writer.Write(SelectedPin.PinName);

            writer.Write(true);
            writer.Write(SelectedPin.PinValue);

            writer.Write(true);
            writer.Write(SelectedTrigger.TriggerIndex);

            writer.Write(true);
            writer.Write(SelectedTrigger.TriggerName);

            writer.Write(true);
            writer.Write(SelectedTrigger.TriggerValue);

            writer.Write(true);
            // Times are truncated to whole numbers on save, so 2.7 is read back as 2.
            writer.Write((int)WaitTime);

            writer.Write(true);
            writer.Write((int)DebounceTime);

        }

        /// <summary>
        /// Ignores the version; the read order must match Serialize field for field.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            if (reader.ReadBoolean())
            {
                // Reads into the existing point; a shape that loaded a null point before would
                // throw here when a later load has one.
                m_startPoint.Deserialize(reader);
            }
            else 
            {
                m_startPoint = null;
            }
            
            if (reader.ReadBoolean())
            {
                m_endPoint.Deserialize(reader);
            }
            else 
            {
                m_endPoint = null;
            }

            // A fresh pin replaces the constructor defaults, so any value missing from the stream
            // stays at 0 or null rather than pin 1.
            this.m_selectedPin = new WaitForIOPin(); // default values

            if (reader.ReadBoolean())
            {
                int selectedPinIndex = reader.ReadInt32();
                m_selectedPin.PinIndex = selectedPinIndex;
            }

            if (reader.ReadBoolean())
            {
                string selectedPinName = reader.ReadString();
                m_selectedPin.PinName = selectedPinName;
            }

            if (reader.ReadBoolean())
            {
                int pinValue = reader.ReadInt32();
                m_selectedPin.PinValue = pinValue;
            }


            // A fresh trigger for the same reason as the pin above.
            m_selectedTrigger = new WaitForIOTrigger();

            if (reader.ReadBoolean())
            {
                int selectedTriggerIndex = reader.ReadInt32();
                m_selectedTrigger.TriggerIndex = selectedTriggerIndex;
            }

            if (reader.ReadBoolean())
            {
                string selectedTriggerName = reader.ReadString();
                m_selectedTrigger.TriggerName = selectedTriggerName;
            }
            if (reader.ReadBoolean())
            {
                int Value = reader.ReadInt32();
                m_selectedTrigger.TriggerValue = Value;
            }

            if (reader.ReadBoolean())
            {
              m_waitTime = reader.ReadInt32();
            }

            if (reader.ReadBoolean())
            {
                m_debouncedTime = reader.ReadInt32();
            }
        }

        #endregion

		
	}

    /// <summary>
    /// Plain holder for the chosen pin; PinValue is written as an attribute number and PinIndex is
    /// kept separately.
    /// </summary>
    public class WaitForIOPin //Port
    {
        /// <summary>
        /// The selected pin's name
        /// </summary>
        private string m_PinName = null;

        /// <summary>
        /// The selected pin's value
        /// </summary>
        private int m_PinValue ;

        /// <summary>
        /// The selected pin's index
        /// <remarks>this Index is Attribute Index about the each pin</remarks>
        /// </summary>
        private int m_PinIndex;
        
        public WaitForIOPin()
        {
        }

        /// <summary>
        /// A getter/setter for the selected pin's name.
        /// </summary>
        public string PinName
        {
            get
            {
                return this.m_PinName;
            }
            set
            {
                this.m_PinName = value;
            }
        }

        /// <summary>
        /// A getter/setter for the selected pin's value.
        /// </summary>
        public int PinValue
        {
            get
            {
                return this.m_PinValue;
            }
            set
            {
                this.m_PinValue = value;
            }
        }
        
        /// <summary>
        /// A getter/setter for the selected pin's Index.
        /// </summary>
        public int PinIndex
        {
            get
            {
                return this.m_PinIndex;
            }
            set
            {
                this.m_PinIndex = value;
            }
        }
    }

    /// <summary>
    /// Plain holder for the chosen trigger, saved and loaded field by field by IxtadorWaitForIO.
    /// </summary>
    public class WaitForIOTrigger
    {
        /// <summary>
        /// The selected trigger's name
        /// </summary>
        private string m_TriggerName = null;

        /// <summary>
        /// The selected trigger's value
        /// </summary>
        private int m_TriggerValue;

        /// <summary>
        /// The selected trigger's Index
        /// <remarks>this Index is Attribute Index about the trigger</remarks>
        /// </summary>
        private int m_TriggerIndex;
        
        public WaitForIOTrigger()
        {
        }

        /// <summary>
        /// A getter/setter for the selected trigger's name.
        /// </summary>
        public string TriggerName
        {
            get
            {
                return this.m_TriggerName;
            }
            set
            {
                this.m_TriggerName = value;
            }
        }
        /// <summary>
        /// A getter/setter for the selected trigger's value.
        /// </summary>
        public int TriggerValue
        {
            get
            {
                return this.m_TriggerValue;
            }
            set
            {
                this.m_TriggerValue = value;
            }
        }
        /// <summary>
        /// A getter/setter for the selected trigger's Index.
        /// </summary>
        public int TriggerIndex
        {
            get
            {
                return this.m_TriggerIndex;
            }
            set
            {
                this.m_TriggerIndex = value;
            }
        }
    }
}
