/*
 * A WinForms control that draws through a legacy OpenGL context bound to its own window and
 * manages input-method state for text entry. At load, once the top-level window has a handle, it
 * gets a DC, sets a double-buffered pixel format, makes a GL context current and builds a
 * projection from the client size. Callers set scale and origin with glScale, clear with
 * SetBackgroundColor, draw in colors packed into an int and then call glSwapBuffers. WndProc saves
 * and restores input-method state across focus changes and reports composition and typed
 * characters through three events.
 */
#region namespace

using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Framework.Native;
using Ixtador.Framework.Text;
using Ixtador.Framework.Shapes;

#endregion

namespace Ixtador.Forms.Cad.TextEditor
{
    internal class TextEditor : UserControl, ITextEditorControl
    {
        #region Constants

        /// <summary>
        /// Win32 window-message and input-method values used by WndProc; the WM_USER offsets are
        /// posted back to this same window.
        /// </summary>
        private const int WM_INPUTLANGCHANGE = 0x0051;
        private const int WM_IME_STARTCOMPOSITION = 0x010D;
        private const int WM_IME_COMPOSITION = 0x010F;
        private const int WM_IME_SETCONTEXT = 0x0281;
        private const int WM_IME_NOTIFY = 0x0282;
        private const uint WM_USER = 0x0400;
        private const int IMN_SETCONVERSIONMODE = 0x0006;
        private const int IMN_SETSENTENCEMODE = 0x0007;
        private const int IMN_SETOPENSTATUS = 0x0008;
        private const uint GCS_RESULTSTR = 0x0800;
        private const uint NI_COMPOSITIONSTR = 0x0015;
        private const uint CPS_COMPLETE = 0x0001;
        /// <summary>
        /// Stored in m_state for RobustHighQuality mode and later passed to ImmSetConversionStatus
        /// on focus.
        /// </summary>
        private const uint IME_CONVERSION_MODE = 0x0401;
        /// <summary>
        /// With GL_COLOR_LOGIC_OP enabled and GL_INVERT chosen, drawing replaces each destination
        /// pixel with its bitwise inverse instead of writing the color.
        /// </summary>
        private const uint GL_COLOR_LOGIC_OP = 0x0BF2;
        private const uint GL_INVERT = 0x150A;

        #endregion

        #region Member Variables

        /// <summary>
        /// Pixels per unit for ScaleInverse and Magnification; the constructor fixes it at 96.
        /// </summary>
        private float _currentScreenResolution;
        private nint m_DC;
        private nint m_gLRC;
		/// <summary>
		/// The last color code SetColor passed to glColor3d; -1 means none has been sent yet.
		/// </summary>
		private int m_currentVK;
        /// <summary>
        /// Left and top of the projection in drawing units, set by glScale.
        /// </summary>
        private float m_viewPortSizeX;
		private float m_viewPortSizeY;
		private float m_relativeScale;
        /// <summary>
        /// True only when the top-level window already had a handle at load; it gates all GL setup.
        /// </summary>
        private bool m_statePBuffer = false;
		private float m_scale;
        private nint m_textWindow;
        /// <summary>
        /// Input-method context from ImmGetContext, fetched again by most message branches.
        /// </summary>
        private nint m_textBuffer;
        private bool isWindowsOS = false;
        private TextPlayerStates m_playerStates;
        /// <summary>
        /// Saved input-method open status: read on kill focus and reapplied on set focus in
        /// RobustLowQuality mode.
        /// </summary>
        private bool m_allDirection;
        /// <summary>
        /// Conversion and sentence mode pair read by ImmGetConversionStatus and written back on set
        /// focus.
        /// </summary>
        private uint m_state;
        private uint m_state1;
        /// <summary>
        /// Receives the result string of the last finished composition.
        /// </summary>
        private char[] m_vectorText;
        private IContainer components = null;
        #endregion

        #region Event Handlers

        /// <summary>
        /// Raised when composition starts, with the window, the input context and the current font.
        /// </summary>
        internal event EventHandler< TextPropertyChangedEventArgs> PropertyChanged;
        /// <summary>
        /// Raised with the measured pixel size of each finished composition string.
        /// </summary>
        internal event EventHandler<TextCordinatesChangedEventArgs> CordinatesChanged;
        /// <summary>
        /// Raised for every WM_CHAR with the character list built from it.
        /// </summary>
        internal event EventHandler<TextWideCharRecievedEventArgs> WideCharRecieved;

        #endregion Event Handlers

        #region Properties

        /// <summary>
        /// Divisor in Magnification and multiplier in ScaleInverse, so larger values pack more
        /// units into each pixel.
        /// </summary>
        public float RelativeScale
		{
			get { return m_relativeScale; }
			set { m_relativeScale = value; }
        }

        [Browsable(false)]
        public nint DC
        {
            get { return m_DC; }
        }

        [Browsable(false)]
        public nint GLRC
        {
            get { return m_gLRC; }
        }

		public float ViewPortSizeX
		{
			get { return m_viewPortSizeX; }
			set { m_viewPortSizeX = value; }
        }

        public float ViewPortSizeY
        {
            get { return m_viewPortSizeY; }
            set { m_viewPortSizeY = value; }
        }

        public float Scale
        {
            get { return m_scale; }
            set { m_scale = value; }
        }
        #endregion Properties

        #region Constructor

        public TextEditor()
		{
			InitializeComponent();
            m_relativeScale = 1f;
            m_scale = 1f;
            _currentScreenResolution = 96; //Standard DPI of Screen.Default.
			// isWindowsOS is read only in the WM_IME_SETCONTEXT branch.
			OperatingSystem osInfo = System.Environment.OSVersion;
			if (osInfo.Platform == PlatformID.Win32NT)
			{
				isWindowsOS = true;
			}
        }
        #endregion

        #region Private Methods

        private void TextEditor_Load(object sender, EventArgs e)
        {
			// GL setup only runs once the top-level window has a handle.
			if (this.TopLevelControl != null && this.TopLevelControl.IsHandleCreated)
			{
				m_statePBuffer = true;
			}
            if( m_statePBuffer == true)
            {
              CreateParams myparam = base.CreateParams;
              myparam.ExStyle |= 3;
              // The control is opaque, user-painted and painted only in WM_PAINT, so WinForms does
              // not erase the background over the GL output; ResizeRedraw repaints on every
              // resize.
              SetStyle( ControlStyles.AllPaintingInWmPaint, true );
              SetStyle( ControlStyles.Opaque, true );
              SetStyle( ControlStyles.ResizeRedraw, true );
              SetStyle( ControlStyles.UserPaint, true );

              CreatePBuffer( ); //Create Text window which lies in that frame window.

              // Needs the context made current by CreatePBuffer and a known client size.
              SetPerspectiveView();
              // m_currentVK starts at 0, so without this reset SetColor(0) would be skipped and
              // the first GL color would never be set.
              m_currentVK = -1;
              SetColor( 0 );
            }
        }

        /// <summary>
        /// Each step shows a message box on failure and then carries on, so later steps can run
        /// with a zero DC, format or context.
        /// </summary>
        private void CreatePBuffer()
        {
            nint library = OpenGLDLL.LoadLibrary("LIBRARY_NAME");
            int pixel_format;
            PixelFormatDescriptor pfd = new PixelFormatDescriptor();

            // Fill-in a dummy pfd.
            pfd.Size = (ushort)(Marshal.SizeOf(pfd));
            pfd.Version = 1;
            // Double buffering is needed for SwapBuffers in glSwapBuffers to show the frame.
            pfd.Flags = PixelFormatOptions.PFD_DRAW_TO_WINDOW | PixelFormatOptions.PFD_SUPPORT_OPENGL | PixelFormatOptions.PFD_DOUBLEBUFFER;
            pfd.ColorDepth = 0;
            pfd.RgbBits = 32;
            pfd.AlphaBits = 16;
            pfd.PixelType =0;

            // The DC is kept for the life of the control and used by every later GL call.
            m_DC = OpenGLDLL.GetDC(Handle);

            if (m_DC == IntPtr.Zero)
            {
                MessageBox.Show("Failed to get DC", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }

            // Try to find a pixel format.
            pixel_format = OpenGLDLL.ChoosePixelFormat(m_DC, ref pfd);

            if (pixel_format == 0)
            {
                DialogResult result = MessageBox.Show("Failed to find compatible pixel format", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }

            // Try to set the pixel format.
            if (!OpenGLDLL.SetPixelFormat(m_DC, pixel_format, ref pfd))
            {
                DialogResult result = MessageBox.Show("Failed to set pixel format", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }

            //Create Opengl Rendereing context
            m_gLRC = OpenGLDLL.wglCreateContext(m_DC);

            if (m_gLRC == IntPtr.Zero)
            {
                Win32Exception exception = new Win32Exception(Marshal.GetLastWin32Error());
                MessageBox.Show("Unable to create rendering context: " + exception.NativeErrorCode, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }

            // Makes the context current on the calling thread; every later gl call in this class
            // depends on it.
            if (!OpenGLDLL.wglMakeCurrent(m_DC, m_gLRC))
            {
                Win32Exception exception = new Win32Exception(Marshal.GetLastWin32Error());
                DialogResult result = MessageBox.Show("Unable to create rendering context: " + exception.NativeErrorCode, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
            // The library handle from the first call is released once the context exists.
            if (library != IntPtr.Zero)
            {
               bool status = OpenGLDLL.FreeLibrary(library);
            }
        }

        /// <summary>
        /// Maps the client area onto units starting at the viewport origin. With a 960 by 480
        /// client, Scale 1 and RelativeScale 1, ScaleInverse gives 10 and 5, so x runs from
        /// ViewPortSizeX to ViewPortSizeX+10 and y from ViewPortSizeY-5 up to ViewPortSizeY.
        /// </summary>
        private void SetPerspectiveView()
        {
            //Window dimension is to divided by some default resolution i.e current resolution
            double near = 0.000001f;
            double far = 30000;
            // Made current again because glScale and SetBackgroundColor call this method outside
            // load.
            OpenGLDLL.wglMakeCurrent(m_DC, m_gLRC);
            OpenGLDLL.glMatrixMode((uint)Ixtador.Framework.Native.MatrixType.GL_PROJECTION);
            OpenGLDLL.glLoadIdentity();
            float tempX = m_viewPortSizeX;
            float left, right,bottom, top;
            left = m_viewPortSizeX;
            right = tempX + ScaleInverse(this.ClientRectangle.Width);
            top = m_viewPortSizeY;
            bottom = m_viewPortSizeY - ScaleInverse(this.ClientRectangle.Height);

            OpenGLDLL.glFrustum(left, right, bottom, top, near, far);
            // Leaves GL_MODELVIEW as the active matrix, which later glLoadIdentity calls rely on.
            OpenGLDLL.glMatrixMode((uint)Ixtador.Framework.Native.MatrixType.GL_MODELVIEW);
            int right1, top1;
            int left1 = 0;
            int bottom1 = 0;
            right1 = this.ClientRectangle.Width;
			top1 = this.ClientRectangle.Height;
            OpenGLDLL.glViewport(left1,bottom1, right1, top1); //Now, the area for drawing spans upto whole the text window svp
		}

        /// <summary>
        /// Reads viewType as 0xRRGGBB and sets each channel to (byte+1)/256. For 0x010203, idx is
        /// 258 and blueId is 1, so red is 2/256, green is 259/256-1 = 3/256 and blue is
        /// 66052/256-258 = 4/256. Repeating the previous code sends nothing.
        /// </summary>
        private void SetColor(int viewType)
        {
			if (m_currentVK != viewType)
			{
				int idx = viewType >> 8;
				int blueId = viewType >> 16;

				float red, green, blue;
				red = (blueId + 1) / 256f;
				green = (idx + 1) / 256f - blueId;
				blue = (viewType + 1) / 256f - idx;

				OpenGLDLL.glColor3d(red, green, blue);
				m_currentVK = viewType;
			}
        }
        /// <summary>
        /// base.OnLoad raises Load, so TextEditor_Load finishes GL setup before the input-method
        /// state below is read.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_textWindow = Handle;
            m_textBuffer = ImmNative.ImmGetContext(m_textWindow);
            string operatingSystem = Convert.ToString(Environment.OSVersion);
            // The mode comes from an exact match on the OS version string; any other string falls
            // to Default.
            if (operatingSystem.Equals("Microsoft Windows NT 5.1.2600 Service Pack 2"))
            {
                m_playerStates = TextPlayerStates.RobustLowQuality;
            }
            else if (operatingSystem.Equals("Microsoft Windows NT 6.1.7600.0"))
            {
                m_playerStates = TextPlayerStates.RobustHighQuality;
            }
            else if (operatingSystem.Equals("Microsoft Windows NT 6.1.7601 Service Pack 1"))
            {
                m_playerStates = TextPlayerStates.NoRobustHighQualityNoRFLAGSCompliance;
            }
            else
            {
                m_playerStates = TextPlayerStates.Default;
            }

            ImmNative.ImmGetConversionStatus(m_textBuffer, ref m_state, ref m_state1);
            // Default keeps the conversion state just read; the other modes overwrite m_state and
            // set m_allDirection, which the set-focus branch later applies.
            if (m_playerStates == TextPlayerStates.RobustLowQuality)
            {
                m_allDirection = false;
                m_state = 0;
            }
            else if (m_playerStates == TextPlayerStates.RobustHighQuality)
            {
                m_allDirection = true;
                m_state = IME_CONVERSION_MODE;
            }
            else if (m_playerStates == TextPlayerStates.NoRobustHighQualityNoRFLAGSCompliance)
            {
                m_allDirection = true;
                m_state = 0;
            }
            bool status = ImmNative.ImmReleaseContext(m_textWindow, m_textBuffer);
        }

        protected override void WndProc(ref Message m)
        {
            IntPtr param;
            // Default handling runs first; the branches below only add input-method work after it.
            base.WndProc( ref m );
            if (m.Msg == WM_IME_SETCONTEXT)
            {
                param = m.WParam;
                // A low word of 1 means the window is becoming active, so the stored context is
                // attached to it again.
                if( TextUtilities.LoWord( ref param )== 1 )
                {
                    m_textWindow = Handle;
                    ImmNative.ImmAssociateContext( m_textWindow, m_textBuffer );
                    if (m_playerStates == TextPlayerStates.RobustLowQuality && isWindowsOS == false)
                    {
                        bool posted = ImmNative.PostMessage(m_textWindow, WM_USER + 2, m.WParam, m.LParam);
                    }
                }
            }
            else if (m.Msg == WM_INPUTLANGCHANGE)
            {
                // The mode is worked out again from the version string. The IME is then opened for
                // Default and RobustHighQuality, or set to the saved open status otherwise.
                bool posted = ImmNative.PostMessage(m_textWindow, WM_USER + 1, IntPtr.Zero, IntPtr.Zero);

                string operatingSystem = Convert.ToString(Environment.OSVersion);
                if (operatingSystem.Equals("Microsoft Windows NT 5.1.2600 Service Pack 2"))
                {
                    m_playerStates = TextPlayerStates.RobustLowQuality;
                }
                else if (operatingSystem.Equals("Microsoft Windows NT 6.1.7600.0"))
                {
                    m_playerStates = TextPlayerStates.RobustHighQuality;
                }
                else if (operatingSystem.Equals("Microsoft Windows NT 6.1.7601 Service Pack 1"))
                {
                    m_playerStates = TextPlayerStates.NoRobustHighQualityNoRFLAGSCompliance;
                }
                else
                {
                    m_playerStates = TextPlayerStates.Default;
                }
                m_textWindow = Handle;
                m_textBuffer = ImmNative.ImmGetContext(m_textWindow);
                if (m_playerStates == TextPlayerStates.Default || m_playerStates == TextPlayerStates.RobustHighQuality)
                {
                    ImmNative.ImmSetOpenStatus(m_textBuffer, true);
                }
                else
                {
                    ImmNative.ImmSetOpenStatus(m_textBuffer, m_allDirection);
                }
                bool status = ImmNative.ImmReleaseContext(m_textWindow, m_textBuffer);
            }
            else if (m.Msg == WM_IME_STARTCOMPOSITION)
            {
                m_textWindow = Handle;
                m_textBuffer = ImmNative.ImmGetContext(m_textWindow);
                // Handlers get the input context and a font built from TextUtilities.FontValue.
                if (PropertyChanged != null)
                {
                    byte vkFont = TextUtilities.FontValue;
                    Font fontText = TextUtilities.FontSettings(vkFont);
                    TextPropertyChangedEventArgs args = new TextPropertyChangedEventArgs(m_textWindow, m_textBuffer, fontText, vkFont);
                    PropertyChanged(this, args);
                }
            }
            else if (m.Msg == WM_IME_NOTIFY)
            {
                // Conversion or sentence mode changes are read again into m_state and m_state1, so
                // the next set focus restores the latest mode.
                int notification = TextUtilities.LoWord(m.WParam);
                if (notification == IMN_SETCONVERSIONMODE || notification == IMN_SETSENTENCEMODE)
                {
                    m_textWindow = Handle;
                    m_textBuffer = ImmNative.ImmGetContext(m_textWindow);
                    bool posted = ImmNative.PostMessage(m_textWindow, WM_USER + 3, m.WParam, m.LParam);
                    ImmNative.ImmGetConversionStatus(m_textBuffer, ref m_state, ref m_state1);
                    bool status = ImmNative.ImmReleaseContext(m_textWindow, m_textBuffer);
                }
                else if (notification == IMN_SETOPENSTATUS)
                {
                    bool posted = ImmNative.PostMessage(m_textWindow, WM_USER + 4, m.WParam, m.LParam);
                }
            }
            else if (m.Msg == WM_IME_COMPOSITION)
            {
                param = m.LParam;
                long lParam = TextUtilities.LoWord(ref param);
                m_textWindow = Handle;
                m_textBuffer = ImmNative.ImmGetContext(m_textWindow);
                // Only a finished result string is handled. The first ImmGetCompositionString
                // call, with a null buffer and zero length, returns the size; the array is then
                // sized to it and filled.
                if ((lParam & GCS_RESULTSTR) > 0)
                {
                    int index = ImmNative.ImmGetCompositionString( m_textBuffer, GCS_RESULTSTR, null, 0 );
                    if (index > 0)
                    {
                        m_vectorText = new char[index];
                        int success = ImmNative.ImmGetCompositionString(m_textBuffer, GCS_RESULTSTR, m_vectorText, (uint)index);
                        // The string is measured with the current font and its size is passed to
                        // handlers.
                        if (CordinatesChanged != null)
                        {
                            string textString = TextUtilities.CharArrayIntoAString(m_vectorText);
                            Font fontText = TextUtilities.FontSettings(TextUtilities.FontValue);
                            Size sizeText = TextUtilities.MeasureString(textString, fontText);
                            TextCordinatesChangedEventArgs args = new TextCordinatesChangedEventArgs(m_textBuffer, sizeText);
                            CordinatesChanged(this, args);
                        }
                    }
                }
                bool status = ImmNative.ImmReleaseContext(m_textWindow, m_textBuffer);
            }
            else if (m.Msg == WindowMessages.WM_SETFOCUS)
            {
                m_textWindow = Handle;
                m_textBuffer = ImmNative.ImmGetContext(m_textWindow);
                // All modes restore the saved conversion state; only RobustLowQuality restores the
                // saved open status, and the rest force the IME open.
                if (m_playerStates == TextPlayerStates.RobustLowQuality)
                {
                    ImmNative.ImmSetConversionStatus(m_textBuffer, m_state, m_state1);
                    ImmNative.ImmSetOpenStatus(m_textBuffer, m_allDirection);
                }
                else if (m_playerStates == TextPlayerStates.RobustHighQuality)
                {
                    ImmNative.ImmSetConversionStatus(m_textBuffer, m_state, m_state1);
                    ImmNative.ImmSetOpenStatus(m_textBuffer, true);
                }
                else
                {
                    ImmNative.ImmSetConversionStatus(m_textBuffer, m_state, m_state1);
                    ImmNative.ImmSetOpenStatus(m_textBuffer, true);
                }

                bool status = ImmNative.ImmReleaseContext(m_textWindow, m_textBuffer);

            }
            else if (m.Msg == WindowMessages.WM_KILLFOCUS)
            {
                m_textWindow = Handle;
                m_textBuffer = ImmNative.ImmGetContext(m_textWindow);
                // The open status is saved before focus leaves so set focus can restore it; a
                // pending composition is completed except in NoRobustHighQualityNoRFLAGSCompliance
                // mode.
                m_allDirection = ImmNative.ImmGetOpenStatus(m_textBuffer);
                if (m_playerStates != TextPlayerStates.NoRobustHighQualityNoRFLAGSCompliance)
                {
                    ImmNative.ImmNotifyIME(m_textBuffer, NI_COMPOSITIONSTR, CPS_COMPLETE, 0);
                }
                bool status = ImmNative.ImmReleaseContext(m_textWindow, m_textBuffer);
            }
            else if (m.Msg == WindowMessages.WM_CHAR)
            {
                // The character sits in the low word of wParam; Select afterwards keeps focus on
                // this control.
                char character = (char)TextUtilities.LoWord(m.WParam);
                List<char> listOfSelectionChars = TextUtilities.TextWideCharList();
                TextUtilities.WideCharIntoListChars(listOfSelectionChars, character);
                if (WideCharRecieved != null)
                {
                    WideCharRecieved(this, new TextWideCharRecievedEventArgs(listOfSelectionChars));
                }
				Select();
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown( e );
        }

        /// <summary>
        /// Because base.OnKeyPress is not called, the KeyPress event is never raised; characters
        /// reach handlers only through WideCharRecieved.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// width and height become the left and top of the projection, not a size, and the
        /// projection is rebuilt at once.
        /// </summary>
        public void glScale(float c, float width, float height)
        {
            m_scale = c;
			this.m_viewPortSizeX = width;
			this.m_viewPortSizeY = height;
            SetPerspectiveView();
        }

        /// <summary>
        /// Channels from GetBackColor are divided by 256 to fit GL's 0 to 1 range. Both color and
        /// depth are cleared, the current matrix is reset and the projection is rebuilt.
        /// </summary>
        public void SetBackgroundColor( int viewType )
        {
 			float red,green,blue;
			ExternPublic.GetBackColor(viewType, out red, out green, out blue);
            bool status = OpenGLDLL.wglMakeCurrent(DC, GLRC);
            OpenGLDLL.glClearColor(red/256,green/256,blue/256, 1.0f);
            OpenGLDLL.glClear((uint)ClearBufferMask.GL_COLOR_BUFFER_BIT | (uint)ClearBufferMask.GL_DEPTH_BUFFER_BIT);
            OpenGLDLL.glLoadIdentity();
            SetPerspectiveView();
        }

        /// <summary>
        /// Draws a single segment as a GL_LINES pair.
        /// </summary>
        public void glLineStrip( int viewType, float x1, float y1, float x2, float y2)
        {
            SetColor( viewType );
            OpenGLDLL.glBegin((uint)BeingMode.GL_LINES);
            OpenGLDLL.glVertex2f( x1, y1 );
            OpenGLDLL.glVertex2f( x2, y2 );
            OpenGLDLL.glEnd();
        }

        /// <summary>
        /// cadCords is read in 4-int records: opcode, dx, dy, spare. 40 moves the pen by (dx,dy),
        /// 41 draws a segment to the moved pen, 466 draws a point there and 42 uses 6 ints for an
        /// arc; other opcodes are skipped. Positions add up in raw units and are divided by
        /// RELATIVE_SCALE only when emitted, so [40,10,0,0, 41,5,5,0] at scale 1 gives one segment
        /// from (10,0) to (15,5).
        /// </summary>
        public void glHLineStrip( int viewType, int[] cadCords, float RELATIVE_SCALE)
        {
            SetColor( viewType );
            OpenGLDLL.glBegin((uint)BeingMode.GL_LINES);
            float xRay = 0;
            float yRay = 0;
            OpenGLDLL.glLineWidth(4);

            for (int i = 0; i < cadCords.Length; i = i + 4)
            {
                if (cadCords[i] == 40)
                {
                    xRay = xRay + cadCords[i + 1];
                    yRay = yRay + cadCords[i + 2];

                    continue;
                }
                if (cadCords[i] == 41)
                {
                    float xOld = xRay;
                    float yOld = yRay;
                    xRay = xRay + cadCords[i + 1];
                    yRay = yRay + cadCords[i + 2];
                    OpenGLDLL.glVertex2f(xOld / RELATIVE_SCALE, yOld / RELATIVE_SCALE);
                    OpenGLDLL.glVertex2f(xRay / RELATIVE_SCALE, yRay / RELATIVE_SCALE);
                    continue;
                }
                if (cadCords[i] == 466)
                {
                    // Points need their own glBegin block, so the line batch is closed before the
                    // point and reopened after it.
                    OpenGLDLL.glEnd();
                    OpenGLDLL.glBegin((uint)BeingMode.GL_POINTS);
                    xRay = xRay + cadCords[i + 1];
                    yRay = yRay + cadCords[i + 2];
                    OpenGLDLL.glVertex2f(xRay / RELATIVE_SCALE, yRay / RELATIVE_SCALE);
                    OpenGLDLL.glEnd();

                    OpenGLDLL.glBegin((uint)BeingMode.GL_LINES);
                    continue;
                }
                if (cadCords[i] == 42)
                {
                    // The arc is built from the pen and four values. Its 31 passes each draw a
                    // chord from the pen to the next of 31 points along the arc; the first runs
                    // from the pen to the arc start, and the pen ends on the arc end.
                    IxtadorEllipticalArc eArc = new IxtadorEllipticalArc(xRay, yRay, cadCords[i + 1], cadCords[i + 2],  cadCords[i + 3], cadCords[i + 4]);
                    float thetaStart = eArc.StartAngle;
                    byte steps = 30;
                    for (int j = 0; j < steps + 1; j++)
                    {
                        OpenGLDLL.glVertex2f(xRay / RELATIVE_SCALE, yRay / RELATIVE_SCALE);
                        xRay = eArc.Center.X + eArc.Radius * (float)Math.Cos(thetaStart + eArc.ArcAngle / steps * j);
                        yRay = eArc.Center.Y + eArc.Radius * (float)Math.Sin(thetaStart + eArc.ArcAngle / steps * j);
                        OpenGLDLL.glVertex2f(xRay / RELATIVE_SCALE, yRay / RELATIVE_SCALE);
                    }
                    // Together with the loop's +4, this moves 6 ints past the arc record.
                    i = i + 2;
                    continue;
                }
            }
            OpenGLDLL.glEnd();
        }

        public void glPolygonSolid( int viewType, float x1, float y1, float x2, float y2)
        {
            SetColor( viewType );
            OpenGLDLL.glPolygonMode((uint)PolygonModeOption.GL_FRONT_AND_BACK, (uint)PolygonMode.GL_FILL);
            // Corner order does not matter to glRectf; the fill covers the box between the two
            // points.
            OpenGLDLL.glRectf(x1, y2, x2, y1);
        }

        /// <summary>
        /// Until glDisableInvert, drawing inverts pixels, so drawing the same shape twice restores
        /// the image.
        /// </summary>
        public void glEnableInvert()
        {
            OpenGLDLL.glEnable(GL_COLOR_LOGIC_OP);
            OpenGLDLL.glLogicOp(GL_INVERT);
        }

        public void glDisableInvert()
        {
            OpenGLDLL.glDisable(GL_COLOR_LOGIC_OP);
        }

        /// <summary>
        /// Flushes and shows the back buffer of the double-buffered format set up in CreatePBuffer.
        /// </summary>
        public void glSwapBuffers()
        {
            OpenGLDLL.glFlush();
            OpenGLDLL.SwapBuffers(DC);
        }

        public void glEnableLineStipple()
        {
            OpenGLDLL.glEnable((uint)EnumFlags.GL_LINE_STIPPLE);
            // 3855 is 0x0F0F: with factor 1 the line draws 4 pixels, skips 4, and repeats.
            ushort pattern = 3855;
            OpenGLDLL.glLineStipple(1, pattern);
        }

        public void glDisableLineStipple()
        {
            OpenGLDLL.glDisable((uint)EnumFlags.GL_LINE_STIPPLE);
        }

        /// <summary>
        /// Runs the display list with this id; the list must exist in the current GL context.
        /// </summary>
        public void CacheObjects(int readSubList)
        {
            OpenGLDLL.glCallList(readSubList);
        }

        /// <summary>
        /// Converts pixels to units: 192 px at Scale 2 and RelativeScale 1 gives 192/(96*2)*1 = 1.
        /// </summary>
        public float ScaleInverse(int x)
        {
           return (float)((x / (_currentScreenResolution * m_scale)) * m_relativeScale);
        }

        /// <summary>
        /// The inverse of ScaleInverse: 1 unit at Scale 2 and RelativeScale 1 gives 192 px.
        /// </summary>
        public float Magnification(float x)
        {
            return (float)((x * (_currentScreenResolution * m_scale)) / m_relativeScale);
        }

        #endregion Private Methods

        #region Dispose Method

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion Dispose Method

        #region Component Designer generated code

        /// <summary>
        /// Hooks Load to TextEditor_Load, which is how GL setup starts.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TextEditor";
            this.Size = new System.Drawing.Size(299, 283);
            this.Load += new System.EventHandler(this.TextEditor_Load);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Chosen from the OS version string; decides how input-method open and conversion state
        /// are saved and restored.
        /// </summary>
        private enum TextPlayerStates
        {
            Default,
            RobustLowQuality,
            RobustHighQuality,
            NoRobustHighQualityNoRFLAGSCompliance
        }
    }
}
