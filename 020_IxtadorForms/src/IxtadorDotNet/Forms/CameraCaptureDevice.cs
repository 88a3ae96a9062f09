namespace IxtadorDotNet.Forms
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using Ixtador.Forms;
	using Ixtador.Forms.Cad.CustomShape.Camera;
	using Ixtador.Framework;
	using R = global::Ixtador.Forms.Cad.CustomShape.Camera.Strings;
	using S = global::Ixtador.Forms.Cad.CustomShape.Camera.Strings;

	/// <summary>Defines a camera </summary>
	internal sealed class CameraCaptureDevice : ISampleGrabberCB
	{
		#region Private Fields

		//------------------------------------------------------------
		/// <summary>The graph builder</summary>
		private IGraphBuilder _graphBuilder;
		/// <summary>The video source</summary>
		private IBaseFilter _videoSource;
		/// <summary>The capture graph builder</summary>
		private ICaptureGraphBuilder2 _graphCaptureBuilder;
		/// <summary>The frame grabber</summary>
		private ISampleGrabber _sampleGrabber;
		/// <summary>The media control</summary>
		private IMediaControl _mediaControl;
		/// <summary>The media event</summary>
		private IMediaEventEX _mediaEvents;
		/// <summary>The video window</summary>
		private IVideoWindow _videoWindow;
		/// <summary>The base filter</summary>
		private IBaseFilter _baseFilter;
		/// <summary>The video information</summary>
		private VideoInfoHeader _videoInfo;
		/// <summary>The graph notification message</summary>
		private const int WM_GRAPHNOTIFY = 0x8001; // message from graph
		/// <summary>The device</summary>
		private DSDevice _device;
		/// <summary>The links</summary>
		private List<CameraCaptureDeviceLink> _linkList;
		/// <summary>The started</summary>
		private bool _isStarted;
		/// <summary>The video format index</summary>
		private int _videoFormatIndex;
		/// <summary>The data</summary>
		private VideoFrameData _data;
		//------------------------------------------------------------

		#endregion

		#region Constructors And Destructors

		/// <summary>Initiates the Camera Capture Device class</summary>
		private CameraCaptureDevice
		(
		) :
			base()
		{
			_linkList = new List<CameraCaptureDeviceLink>();
			_data = new VideoFrameData();
		}

		#endregion

		#region Private Static Fields

		//------------------------------------------------------------
		/// <summary>The camera list</summary>
		private static List<CameraCaptureDevice> _cameraList = new List<CameraCaptureDevice>();
		//------------------------------------------------------------

		#endregion

		#region Private Methods

		//------------------------------------------------------------
		/// <summary>Builds the preview</summary>
		/// <param name="formatIndex">The format index</param>
		/// <returns>Returns an operation result</returns>
		private bool BuildPreview(int formatIndex)
		{
			Guid pinCategoryCapture = new Guid(0xfb6c4281, 0x0353, 0x11d1, 0x90, 0x5f, 0x00, 0x00, 0xc0, 0xcc, 0x16, 0xba);
			try
			{
				int hr;
				hr = _graphCaptureBuilder.SetFilterGraph(_graphBuilder);
				if (hr < 0)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				hr = _graphBuilder.AddFilter(_videoSource, Strings.VideoSource);
				if (hr < 0)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				AMMediaType mediaType = new AMMediaType();
				_videoFormatIndex = formatIndex;
				object commonObject = null;
				Guid streamConfigId = typeof(IAMStreamConfig).GUID;
				Guid category = MediaType.Video;
				hr = _graphCaptureBuilder.FindInterface(ref pinCategoryCapture, ref category, _videoSource, ref streamConfigId, out commonObject);
				IntPtr capsBuffer = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(VideoStreamConfigCaps)));
				IAMStreamConfig snapshotStreamConfig = commonObject as IAMStreamConfig;
				int capabilityCount, capabilitySize;
				hr = snapshotStreamConfig.GetNumberOfCapabilities(out capabilityCount, out capabilitySize);
				// An index at or beyond the number of reported capabilities falls back to the
				// first format, so a stale index from a different camera still starts capture.
				if (_videoFormatIndex >= capabilityCount)
				{
					_videoFormatIndex = 0;
				}
				hr = snapshotStreamConfig.GetStreamCaps(_videoFormatIndex, out mediaType, capsBuffer);
				if (hr < 0)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				// This first read of the caps format is replaced after RenderStream by the format
				// actually connected to the grabber, which is the one frame sizes are taken from.
				_videoInfo = (VideoInfoHeader)Marshal.PtrToStructure(mediaType.FormatPtr, typeof(VideoInfoHeader));
				// sets the video resolution and frame rates
				hr = snapshotStreamConfig.SetFormat(mediaType);
				if (hr < 0)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				//Set the media type
				mediaType.MajorType = MediaType.Video;
				// Asking the grabber for RGB24 makes RenderStream insert whatever converter the
				// graph needs between the camera's native format and the grabber.
				mediaType.SubType = MediaSubtype.Rgb24;
				hr = _sampleGrabber.SetMediaType(mediaType);
				if (hr < 0)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				// The format block belongs to the caller after GetStreamCaps, so it is freed here
				// once both SetFormat and SetMediaType have consumed it.
				Marshal.FreeCoTaskMem(mediaType.FormatPtr);
				Marshal.FreeCoTaskMem(capsBuffer);
				hr = _graphBuilder.AddFilter(_baseFilter, Strings.SampleGrabber);
				if (hr < 0)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				hr = _graphCaptureBuilder.RenderStream(pinCategoryCapture, MediaType.Video, _videoSource, null, _baseFilter);
				if (hr < 0)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				mediaType = new AMMediaType();
				//Get the media type of the sample grabber
				hr = _sampleGrabber.GetConnectedMediaType(mediaType);
				if (hr < 0)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				// Width and height are read from a VideoInfoHeader, so a connection using any
				// other format block is refused rather than misread.
				if ((mediaType.FormatType != FormatType.VideoInfo) || (mediaType.FormatPtr == IntPtr.Zero))
				{
					throw new NotSupportedException(Ixtador.Forms.Cad.CustomShape.Camera.Strings.InvalidFormatType());
				}
				//Copy the video infomation into the member variable
				_videoInfo = (VideoInfoHeader)Marshal.PtrToStructure(mediaType.FormatPtr, typeof(VideoInfoHeader));
				Marshal.FreeCoTaskMem(mediaType.FormatPtr);
				// Clearing the pointer after freeing it keeps a later free of the same media type
				// from releasing the block twice.
				mediaType.FormatPtr = IntPtr.Zero;
				return true;
			}
			catch (ArgumentException ex)
			{
				throw new ArgumentException(ex.TryGetMessage(), ex);
			}
		}
		/// <summary>Connects the video source</summary>
		/// <returns>Returns an operation result</returns>
		private bool ConnectVideoSource()
		{
			var filterObj = (object)null;
			try
			{
				// Reconnecting stops a running graph first, because every call here builds a new
				// filter graph and the old one must not keep delivering frames.
				if (_mediaControl != null)
				{
					int val = _mediaControl.Stop();
					_isStarted = false;
				}
				// Get the graph's media mediaControl, event handler and video window
				Type comType = Type.GetTypeFromCLSID(Clsid.FilterGraph);
				if (Type.Equals(comType, null))
				{
					throw new NotSupportedException(Strings.DirectXNotInstalled());
				}
				filterObj = Activator.CreateInstance(comType);
				_graphBuilder = (IGraphBuilder)filterObj;
				// The local is cleared once the typed field holds the object, so the pointer has a
				// single owner.
				filterObj = null;
				_graphCaptureBuilder = (ICaptureGraphBuilder2)(new CaptureGraphBuilder2());
				// Create the sample grabber
				Type comType1 = Type.GetTypeFromCLSID(Clsid.SampleGrabber);
				if (Type.Equals(comType1, null))
				{
					throw new NotSupportedException(Strings.NoVideoCapturingDevicesFound());
				}
				filterObj = Activator.CreateInstance(comType1);
				_sampleGrabber = (ISampleGrabber)filterObj;
				filterObj = null;
				// The filter graph object implements the control, event and window interfaces, so
				// these are casts of the same object rather than new instances.
				_mediaControl = (IMediaControl)_graphBuilder;
				_videoWindow = (IVideoWindow)_graphBuilder;
				_mediaEvents = (IMediaEventEX)_graphBuilder;
				_baseFilter = (IBaseFilter)_sampleGrabber;
				return true;
			}
			catch (Exception ex)
			{
				throw new ApplicationException(ex.TryGetMessage());
			}
		}
		/// <summary>Binds the video source</summary>
		/// <param name="device">The device variable</param>
		/// <returns>Returns an operation result</returns>
		private bool BindVideoSource(DSDevice device)
		{
			var filterObj = (object)null;
			try
			{
				Guid id = typeof(IBaseFilter).GUID;
				// Bind Moniker to a filter object
				device.Mon.BindToObject(null, null, ref id, out filterObj);
				_videoSource = (IBaseFilter)filterObj;
				filterObj = null;
				return true;
			}
			catch (Exception ex)
			{
				throw new ApplicationException(ex.TryGetMessage());
			}
			finally
			{
				if (filterObj != null)
				{
					Marshal.ReleaseComObject(filterObj);
					filterObj = null;
				}
			}
		}
		/// <summary>Passes the current frame to the enabled links</summary>
		private void NotifyLinks()
		{
			try
			{
				if (_sampleGrabber == null)
				{
					return;
				}
				// The list is copied first so a listener may call Link or Unlink from inside its
				// callback without breaking the loop.
				foreach (CameraCaptureDeviceLink link in _linkList.ToArray())
				{
					if (link.Enabled)
					{
						link.Invoke(_data);
					}
				}
				return;
			}
			catch (Exception ex)
			{
				throw new CameraException(Strings.MethodCallFailed() + ex.TryGetMessage());
			}
		}
		#endregion

		#region Public Methods

		//------------------------------------------------------------
		/// <summary>Frees the resources</summary>
		public void FreeResources()
		{
			try
			{
				// Teardown runs in this order: stop the graph, detach notification and the video
				// window, then release the source, grabber, capture builder and finally the graph
				// that holds them.
				if (_mediaControl != null)
				{
					int val = _mediaControl.Stop();
					_mediaControl = null;
				}
				if (_mediaEvents != null)
				{
					int val = _mediaEvents.SetNotifyWindow(IntPtr.Zero, WM_GRAPHNOTIFY, IntPtr.Zero);
					_mediaEvents = null;
				}
				if (_videoWindow != null)
				{
					int val = _videoWindow.PutVisible(OABool.False);
					int val2 = _videoWindow.PutOwner(IntPtr.Zero);
					_videoWindow = null;
				}
				if (_videoSource != null)
				{
					int val = Marshal.ReleaseComObject(_videoSource);
					_videoSource = null;
				}
				// _baseFilter is the same COM object as _sampleGrabber, so only the grabber
				// reference is released.
				_baseFilter = null;
				if (_sampleGrabber != null)
				{
					int val = Marshal.ReleaseComObject(_sampleGrabber);
					_sampleGrabber = null;
				}
				if (_graphCaptureBuilder != null)
				{
					int val = Marshal.ReleaseComObject(_graphCaptureBuilder);
					_graphCaptureBuilder = null;
				}
				if (_graphBuilder != null)
				{
					int val = Marshal.ReleaseComObject(_graphBuilder);
					_graphBuilder = null;
				}
			}
			catch (Exception ex)
			{
				throw new ApplicationException(ex.TryGetMessage());
			}
		}
		//------------------------------------------------------------
		/// <summary>Sets the callback</summary>
		private void SetupCallback()
		{
			try
			{
				//Set the callback bufffer.//
				int status = _sampleGrabber.SetCallback(this, 1);
				if (status < 0)
				{
					Marshal.ThrowExceptionForHR(status);
				}
				return;
			}
			catch (Exception ex)
			{
				throw new ApplicationException(ex.TryGetMessage());
			}
		}
		//------------------------------------------------------------
		/// <summary>Samples the callback</summary>
		/// <param name="sampleTime">The sample time</param>
		/// <param name="buffer">The image buffer</param>
		/// <returns>Returns an operation result</returns>
		int ISampleGrabberCB.SampleCB(double sampleTime, IMediaSample buffer)
		{
			return 0;
		}
		//------------------------------------------------------------
		/// <summary>Handles the buffer data</summary>
		/// <param name="sampleTime">The data are valid from the specified time</param>
		/// <param name="buffer">The image data</param>
		/// <param name="bufferLen">The buffer length</param>
		/// <returns>Returns an operation result</returns>
		int ISampleGrabberCB.BufferCB
		(
			double sampleTime,
			nint buffer,
			int bufferLen
		)
		{
			// The buffer is reallocated only when the incoming length differs from the last frame,
			// so a format change that keeps the same byte count reuses the old buffer and keeps
			// the old width, height and stride values.
			if (_data.BufferSize != bufferLen)
			{
				// Listeners may read _data while the next frame arrives, so the copy and any
				// reallocation happen under a lock on _data; NotifyLinks runs after the lock is
				// released.
				lock (_data)
				{
					if (_data.Buffer != IntPtr.Zero)
					{
						Marshal.FreeCoTaskMem(_data.Buffer);
					}
					_data.BufferSize = bufferLen;
					_data.Buffer = Marshal.AllocCoTaskMem(bufferLen);
					NativeMethods.CopyMemory(_data.Buffer, buffer, bufferLen);
					_data.Stride = _videoInfo.BmiHeader.Width;
					_data.FrameHeight = _videoInfo.BmiHeader.Height;
					// BitCount receives the bits per pixel of the connected format, for example 24
					// for RGB24.
					_data.BitCount = _videoInfo.BmiHeader.BitCount;
				}
			}
			else
			{
				lock (_data)
				{
					NativeMethods.CopyMemory(_data.Buffer, buffer, bufferLen);
				}
			}
			// Listeners are called on the sample grabber's callback thread, once per frame, and an
			// exception from any of them is rethrown as a CameraException back into the grabber.
			NotifyLinks();
			return 0;
		}

		#endregion

		#region Internal Methods

		//------------------------------------------------------------
		/// <summary>Gets the valid resolutions</summary>
		/// <returns>Returns an operation result</returns>
		internal VideoFormatInfo[] GetValidResolutions()
		{
			VideoFormatInfo[] result = new VideoFormatInfo[0];
			object commonObject = null;
			Guid id = typeof(IAMStreamConfig).GUID;
			Guid category = MediaType.Video;
			nint scc = IntPtr.Zero;
			Guid pinCategoryCapture = new Guid(0xfb6c4281, 0x0353, 0x11d1, 0x90, 0x5f, 0x00, 0x00, 0xc0, 0xcc, 0x16, 0xba);
			int hr = _graphCaptureBuilder.FindInterface(ref pinCategoryCapture, ref category, _videoSource, ref id, out commonObject);
			if (hr < 0)
			{
				Marshal.ThrowExceptionForHR(hr);
			}
			AMMediaType mediaType = null;
			try
			{
				if (commonObject is not IAMStreamConfig snapshotStreamConfig)
				{
					throw new ApplicationException(Strings.NoVideoCapturingDevicesFound());
				}
				// The stream caps structure must fit in the buffer allocated below; a device
				// reporting a larger size is refused so GetStreamCaps cannot write past it.
				hr = snapshotStreamConfig.GetNumberOfCapabilities(out int cnt, out int size);
				if (hr != 0)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				//Get the preferred format information
				if (cnt <= 0)
				{
					throw new ApplicationException(Strings.NoFormatsFoundForCamera());
				}
				if (size > Marshal.SizeOf(typeof(VideoStreamConfigCaps)))
				{
					throw new ApplicationException(Strings.InvalidVideoCapabilitiesStructure());
				}
				//Allocate the caps buffer to store data into.
				scc = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(VideoStreamConfigCaps)));
				hr = snapshotStreamConfig.GetNumberOfCapabilities(out cnt, out size);
				VideoInfoHeader vi = new VideoInfoHeader();
				result = new VideoFormatInfo[cnt];
				for (int i = 0; i < cnt; i++)
				{
					hr = snapshotStreamConfig.GetStreamCaps(i, out mediaType, scc);
					if (hr != 0)
					{
						Marshal.ThrowExceptionForHR(hr);
					}
					// One VideoInfoHeader instance is reused for every format; each iteration
					// overwrites all fields that are read.
					Marshal.PtrToStructure(mediaType.FormatPtr, vi);
					result[i] = new VideoFormatInfo();
					result[i].Width = vi.BmiHeader.Width;
					result[i].Height = vi.BmiHeader.Height;
					// Bytes per pixel is the bit count divided by 8 with integer division, so 24
					// bits gives 3, 16 gives 2 and 12 gives 1.
					result[i].BytesPerPixel = vi.BmiHeader.BitCount / 8;
					result[i].iIndex = i;
					result[i].SubFormat = GetTypeName(mediaType.SubType);
					// Each format block is freed inside the loop and the pointer cleared, so the
					// finally block only frees what the last failing iteration left.
					if (mediaType.FormatPtr != IntPtr.Zero)
					{
						Marshal.FreeCoTaskMem(mediaType.FormatPtr);
						mediaType.FormatPtr = IntPtr.Zero;
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				throw new ApplicationException(Strings.ErrorGettingCameraResolution() + ex.TryGetMessage());
			}
			finally
			{
				if (scc != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(scc);
					scc = IntPtr.Zero;
				}
				if (mediaType != null)
				{
					Marshal.FreeCoTaskMem(mediaType.FormatPtr);
					mediaType = null;
				}
			}
		}
		/// <summary>Starts the video capture</summary>
		/// <param name="formatIndex">The format index</param>
		/// <returns>Returns an operation result</returns>
		internal bool StartVideoCapture(int formatIndex)
		{
			return StartVideoCapture(_device, formatIndex);
		}
		/// <summary>Connects the device and gets its valid resolutions</summary>
		/// <returns>Returns the resolutions, or an empty array on failure</returns>
		internal VideoFormatInfo[] GetResolutions()
		{
			try
			{
				// Any failure, including missing permission, results in an empty array rather than
				// an exception for this caller.
				if (!Permissions.Check(PermissionFlag.SecurityPermission))
				{
					throw new NotSupportedException(S.NoPermissions());
				}
				if (!ConnectVideoSource())
				{
					return new VideoFormatInfo[0];
				}
				if (!BindVideoSource(_device))
				{
					return new VideoFormatInfo[0];
				}
				return GetValidResolutions();
			}
			catch
			{
			}
			return new VideoFormatInfo[0];
		}
		/// <summary>Connects the device and gets the fps range of a format</summary>
		/// <param name="formatIndex">The format index</param>
		/// <param name="min">The minimum value</param>
		/// <param name="max">The maximum value</param>
		/// <returns>Returns an operation result</returns>
		internal bool TryGetFps(int formatIndex, out double min, out double max)
		{
			min = 0d;
			max = 0d;
			try
			{
				// Failures here are swallowed; callers see false with min and max left at 0.
				if (!Permissions.Check(PermissionFlag.SecurityPermission))
				{
					throw new NotSupportedException(S.NoPermissions());
				}
				if (!ConnectVideoSource())
				{
					return false;
				}
				if (!BindVideoSource(_device))
				{
					return false;
				}
				return GetFps(formatIndex, out min, out max);
			}
			catch
			{
			}
			return false;
		}
		/// <summary>Gets the valid rate</summary>
		/// <returns>Returns an operation result</returns>
		internal double GetValidRate()
		{
			object commonObject = null;
			Guid id = typeof(IAMStreamConfig).GUID;
			Guid category = MediaType.Video;
			Guid pinCategoryCapture = new Guid(0xfb6c4281, 0x0353, 0x11d1, 0x90, 0x5f, 0x00, 0x00, 0xc0, 0xcc, 0x16, 0xba);
			int hr = _graphCaptureBuilder.FindInterface(ref pinCategoryCapture, ref category, _videoSource, ref id, out commonObject);
			if (hr < 0)
			{
				Marshal.ThrowExceptionForHR(hr);
			}
			AMMediaType mediaType = new AMMediaType();
			try
			{
				IAMStreamConfig snapshotStreamConfig = commonObject as IAMStreamConfig;
				if (snapshotStreamConfig == null)
				{
					throw new ApplicationException(Strings.InvalidFormatType(), null);
				}
				hr = snapshotStreamConfig.GetFormat(out mediaType);
				if (hr != 0)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				VideoInfoHeader vi = new VideoInfoHeader();
				Marshal.PtrToStructure(mediaType.FormatPtr, vi);
				// AverageTimePerFrame is in 100-nanosecond units, so 333333 gives 10000000 /
				// 333333, about 30 frames per second.
				long rate = vi.AverageTimePerFrame;
				double result = 10000000.0 / rate;
				return result;
			}
			catch (Exception ex)
			{
				throw new CameraException(ex.TryGetMessage());
			}
			finally
			{
				Marshal.FreeCoTaskMem(mediaType.FormatPtr);
				mediaType = null;
			}
		}
		/// <summary>Sets the rate</summary>
		/// <param name="fps">The fps</param>
		/// <returns>Returns an operation result</returns>
		internal bool SetRate(double fps)
		{
			object commonObject = null;
			Guid id = typeof(IAMStreamConfig).GUID;
			Guid category = MediaType.Video;
			Guid pinCategoryCapture = new Guid(0xfb6c4281, 0x0353, 0x11d1, 0x90, 0x5f, 0x00, 0x00, 0xc0, 0xcc, 0x16, 0xba);
			int hr = _graphCaptureBuilder.FindInterface(ref pinCategoryCapture, ref category, _videoSource, ref id, out commonObject);
			if (hr < 0)
			{
				Marshal.ThrowExceptionForHR(hr);
			}
			AMMediaType mediaType = new AMMediaType();
			try
			{
				// The graph is stopped before changing the format and restarted in the finally
				// block whether or not SetFormat succeeded.
				_mediaControl?.Stop();
				if (commonObject is not IAMStreamConfig snapshotStreamConfig)
				{
					throw new ApplicationException(Strings.InvalidType());
				}
				hr = snapshotStreamConfig.GetFormat(out mediaType);
				if (hr != 0)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				VideoInfoHeader vi = new VideoInfoHeader();
				Marshal.PtrToStructure(mediaType.FormatPtr, vi);
				// Frames per second become a frame interval in 100-nanosecond units: 25 fps gives
				// 10000000 / 25 = 400000.
				vi.AverageTimePerFrame = (long)(10000000.0 / fps);
				// The header is written back into the same format block so SetFormat receives the
				// changed interval with every other field intact.
				Marshal.StructureToPtr(vi, mediaType.FormatPtr, false);
				hr = snapshotStreamConfig.SetFormat(mediaType);
				if (hr != 0)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				return true;
			}
			catch (Exception ex)
			{
				throw new ApplicationException(Strings.ErrorSettingCameraRate() + ex.TryGetMessage());
			}
			finally
			{
				int val = _mediaControl.Run();
				mediaType = null;
			}
			
		}
		/// <summary>Gets the fps</summary>
		/// <param name="formatIndex">The format index</param>
		/// <param name="min">The minimum value</param>
		/// <param name="max">The maximum value</param>
		/// <returns>Returns an operation result</returns>
		internal bool GetFps(int formatIndex, out double min, out double max)
		{
			object commonObject = null;
			Guid id = typeof(IAMStreamConfig).GUID;
			Guid category = MediaType.Video;
			VideoStreamConfigCaps config = null;
			IntPtr scc = IntPtr.Zero;
			Guid pinCategoryCapture = new Guid(0xfb6c4281, 0x0353, 0x11d1, 0x90, 0x5f, 0x00, 0x00, 0xc0, 0xcc, 0x16, 0xba);
			int hr = _graphCaptureBuilder.FindInterface(ref pinCategoryCapture, ref category, _videoSource, ref id, out commonObject);
			if (hr < 0)
			{
				Marshal.ThrowExceptionForHR(hr);
			}
			AMMediaType mediaType = null;
			try
			{
				IAMStreamConfig snapshotStreamConfig = commonObject as IAMStreamConfig;
				if (snapshotStreamConfig == null)
				{
					throw new ApplicationException(Strings.NoVideoCapturingDevicesFound());
				}
				//Get the preferred format information
				hr = snapshotStreamConfig.GetNumberOfCapabilities(out int cnt, out int size);
				if (hr != 0)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				if (cnt <= 0)
				{
					throw new ApplicationException(Strings.NoFormatsFoundForCamera());
				}
				if (size > Marshal.SizeOf(typeof(VideoStreamConfigCaps)))
				{
					throw new ApplicationException(Strings.InvalidVideoCapabilitiesStructure());
				}
				//Allocate the caps buffer to store data into.
				scc = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(VideoStreamConfigCaps)));
				hr = snapshotStreamConfig.GetStreamCaps(formatIndex, out mediaType, scc);
				if (hr != 0)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				config = (VideoStreamConfigCaps)Marshal.PtrToStructure(scc, typeof(VideoStreamConfigCaps));
				// The longest frame interval gives the lowest rate: a MaxFrameInterval of 2000000
				// yields 5 fps, and a MinFrameInterval of 333333 yields about 30 fps.
				min = 10000000.0 / config.MaxFrameInterval;
				max = 10000000.0 / config.MinFrameInterval;
				return true;
			}
			catch (Exception ex)
			{
				throw new ApplicationException(Strings.ErrorGettingCameraResolution() + ex.TryGetMessage());
			}
			finally
			{
				if (scc != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(scc);
					scc = IntPtr.Zero;
				}
				if (mediaType != null)
				{
					Marshal.FreeCoTaskMem(mediaType.FormatPtr);
					mediaType = null;
				}
			}
		}
		/// <summary>Binds using the specified device location</summary>
		/// <param name="device">The device location</param>
		/// <param name="formatIndex">The format index</param>
		/// <returns>Returns an operation result</returns>
		internal bool StartVideoCapture(DSDevice device, int formatIndex)
		{
			// A running camera is rebuilt only when the requested format differs; asking again for
			// the current format returns true without touching the graph.
			if (!_isStarted || (formatIndex != _videoFormatIndex))
			{
				try
				{
					if (!Permissions.Check(PermissionFlag.SecurityPermission))
					{
						throw new NotSupportedException(S.NoPermissions());
					}
					if (!ConnectVideoSource())
					{
						return false;
					}
					if (!BindVideoSource(device))
					{
						return false;
					}
					if (!BuildPreview(formatIndex))
					{
						return false;
					}
					// The graph must be built and running before the callback is installed; frames
					// before SetupCallback are not delivered to listeners.
					var hr = _mediaControl.Run();
					if (hr < 0)
					{
						Marshal.ThrowExceptionForHR(hr);
						return false;
					}
					_isStarted = true;
					SetupCallback();
					return true;
				}
				catch (Exception ex)
				{
					throw new CameraException(ex.TryGetMessage(), ex);
				}
			}
			return true;
		}
		/// <summary>Specifies the property of the video</summary>
		/// <param name="videoProcAmpProperty">The property of the video</param>
		/// <param name="minimumValue">The minimum value of the property</param>
		/// <param name="maximumValue">The maximum value of the property</param>
		/// <param name="stepSize">The step size</param>
		/// <param name="defaultValue">The default value</param>
		internal void GetVideoProperty
		(
			VideoProcAmpProperty videoProcAmpProperty,
			out int minimumValue, out int maximumValue, out int stepSize, out int defaultValue
		)
		{
			Guid videoProcAmpGUID = new Guid(0xc6e13360, 0x30ac, 0x11d0, 0xa1, 0x8c, 0x00, 0xa0, 0xc9, 0x11, 0x89, 0x56);
			IntPtr comObject = new IntPtr(0);
			// The video source is queried for the video proc amp interface identified by this
			// GUID; a device without it fails with the returned HRESULT.
			int hr = Marshal.QueryInterface(Marshal.GetIUnknownForObject(_videoSource), ref videoProcAmpGUID, out comObject);
			if (hr < 0)
			{
				Marshal.ThrowExceptionForHR(hr);
			}
			if (hr == 0)
			{
				var videoProcAmp = (IAMVideoProcAmp)Marshal.GetTypedObjectForIUnknown(comObject, typeof(IAMVideoProcAmp));
				// The extra reference taken by QueryInterface is released once the runtime wrapper
				// holds its own.
				var temp = Marshal.Release(comObject);
				//Get the hardware setting
				hr = videoProcAmp.GetRange(videoProcAmpProperty, out minimumValue, out maximumValue, out stepSize, out defaultValue, out VideoProcAmpFlag videoProcAmpFlagsL);
			}
			else
			{
				minimumValue = 0;
				maximumValue = 0;
				stepSize = 0;
				defaultValue = 0;
			}
		}
		/// <summary>Gets the video property</summary>
		/// <param name="videoProcAmpProperty">The video property amp</param>
		/// <returns>Returns an operation result</returns>
		internal int GetVideoProperty(VideoProcAmpProperty videoProcAmpProperty)
		{
			Guid videoProcAmpGUID = new Guid(0xc6e13360, 0x30ac, 0x11d0, 0xa1, 0x8c, 0x00, 0xa0, 0xc9, 0x11, 0x89, 0x56);
			var comObject = new IntPtr(0);
			int hr = Marshal.QueryInterface(Marshal.GetIUnknownForObject(_videoSource), ref videoProcAmpGUID, out comObject);
			if (hr < 0)
			{
				Marshal.ThrowExceptionForHR(hr);
			}
			// Get the IAMVideoProcAmp interface for the capture filter object
			var videoProcAmp = (IAMVideoProcAmp)Marshal.GetTypedObjectForIUnknown(comObject, typeof(IAMVideoProcAmp));
			var temp = Marshal.Release(comObject);
			hr = videoProcAmp.Get(videoProcAmpProperty, out int result, out VideoProcAmpFlag videoProcAmpFlagsL);
			return result;
		}
		/// <summary>Sets the video property</summary>
		/// <param name="videoProcAmpProperty">The video property</param>
		/// <param name="value">The value</param>
		internal void SetVideoProperty(VideoProcAmpProperty videoProcAmpProperty, int value)
		{
			Guid videoProcAmpGUID = new Guid(0xc6e13360, 0x30ac, 0x11d0, 0xa1, 0x8c, 0x00, 0xa0, 0xc9, 0x11, 0x89, 0x56);
			IntPtr comObject = new IntPtr(0);
			int hr = Marshal.QueryInterface(Marshal.GetIUnknownForObject(_videoSource), ref videoProcAmpGUID, out comObject);
			if (hr < 0)
			{
				Marshal.ThrowExceptionForHR(hr);
			}
			//Get the IAMVideoProcAmp interface of the capture filter object.
			var videoProcAmp = (IAMVideoProcAmp)Marshal.GetTypedObjectForIUnknown(comObject, typeof(IAMVideoProcAmp));
			var temp = Marshal.Release(comObject);
			// The value is sent with the Manual flag.
			hr = videoProcAmp.Set(videoProcAmpProperty, value, VideoProcAmpFlag.Manual);
		}
		#endregion

		#region Private Static Methods

		//------------------------------------------------------------
		/// <summary>Gets the name of the type from the specified attribute</summary>
		/// <param name="subType">The sub type</param>
		/// <returns>Returns the name of the type</returns>
		private static string GetTypeName(Guid subType)
		{
			if (subType == MediaSubtype.Iyuv)
			{
				return R.Iyuv();
			}
			if (subType == MediaSubtype.Rgb24)
			{
				return R.Rgb24();
			}
			if (subType == MediaSubtype.Rgb32)
			{
				return R.Rgb32();
			}
			if (subType == MediaSubtype.Rgb555)
			{
				return R.Rgb555();
			}
			if (subType == MediaSubtype.Rgb565)
			{
				return R.Rgb565();
			}
			if (subType == MediaSubtype.Uyvy)
			{
				return R.Uyvy();
			}
			if (subType == MediaSubtype.Y211)
			{
				return R.Y211();
			}
			if (subType == MediaSubtype.Y411)
			{
				return R.Y411();
			}
			if (subType == MediaSubtype.Y41P)
			{
				return R.Y41p();
			}
			if (subType == MediaSubtype.Yuy2)
			{
				return R.Yuy2();
			}
			if (subType == MediaSubtype.Yuyv)
			{
				return R.Yuyv();
			}
			if (subType == MediaSubtype.Yv12)
			{
				return R.Yv12();
			}
			if (subType == MediaSubtype.Yvu9)
			{
				return R.Yvu9();
			}
			if (subType == MediaSubtype.Yvyu)
			{
				return R.Yvyu();
			}
			if (subType == MediaSubtype.I420)
			{
				return R.I420();
			}
			return R.UNKNOWN();
		}
		/// <summary>Opens the specified device</summary>
		/// <param name="device">The device path</param>
		/// <returns>Returns the camera capture device</returns>
		internal static CameraCaptureDevice Open(string device)
		{
			// Cameras are shared per device path compared without case, so two callers opening the
			// same path get the same instance and listener list.
			CameraCaptureDevice result = null;
			foreach (CameraCaptureDevice camera in _cameraList)
			{
				if (string.Equals(camera._device.DevicePath, device, StringComparison.OrdinalIgnoreCase))
				{
					result = camera;
				}
			}
			if (result == null)
			{
				// A new instance is kept only if the path matches an enumerated video input
				// device; otherwise null is returned and nothing is cached.
				result = new CameraCaptureDevice();
				if (result.Connect(device))
				{
					_cameraList.Add(result);
				}
				else
				{
					result = null;
				}
			}
			return result;
		}

		#endregion

		#region Public Static Methods

		//------------------------------------------------------------
		/// <summary>Connects using the specified device path</summary>
		/// <param name="device">The device path</param>
		/// <returns>Returns an operation result</returns>
		private bool Connect(string device)
		{
			if (CameraCaptureDevices.GetDevicesOfCategory(FilterCategory.VideoInputDevice, out List<DSDevice> devices))
			{
				foreach (DSDevice item in devices)
				{
					// If several devices report the same path, the last match wins.
					if (string.Equals(item.DevicePath, device, StringComparison.OrdinalIgnoreCase))
					{
						_device = item;
					}
				}
			}
			return _device is not null;
		}
		/// <summary>Links using the specified call back</summary>
		/// <param name="linkMethod">The call back</param>
		internal void Link(CameraCaptureDeviceLink linkMethod)
		{
			if (!_linkList.Contains(linkMethod))
			{
				_linkList.Add(linkMethod);
			}
		}
		/// <summary>Unlinks the specified call back</summary>
		/// <param name="linkMethod">The call back</param>
		internal void Unlink(CameraCaptureDeviceLink linkMethod)
		{
			if (_linkList.Contains(linkMethod))
			{
				_ = _linkList.Remove(linkMethod);
			}
			// When the last listener leaves, the graph and device are released and the instance is
			// dropped from the shared list, so the next Open builds a fresh one.
			if (_linkList.Count == 0)
			{
				FreeResources();
				_device.Dispose();
				_cameraList.Remove(this);
			}
		}
		#endregion

		#region Camera On Canvas

		//------------------------------------------------------------
		// The names the camera on the canvas uses: a device is created by its friendly name, a
		// receiver (ICamera) gets frames through a link, and the format, rate and picture settings
		// go to the methods above.

		/// <summary>Opens the video input device with the given friendly name</summary>
		/// <param name="cameraName">The device name</param>
		/// <returns>Returns the device, or null when no such device is present</returns>
		internal static CameraCaptureDevice Create(string cameraName)
		{
			CameraCaptureDevice result = null;
			if (GetAvailableCaptureDevices(FilterCategory.VideoInputDevice, out List<DSDevice> devices))
			{
				foreach (DSDevice item in devices)
				{
					if (result == null && string.Equals(item.Name, cameraName, StringComparison.Ordinal))
					{
						result = Open(item.DevicePath);
					}
				}
			}
			return result;
		}

		internal static bool GetAvailableCaptureDevices(Guid category, out List<DSDevice> devices) => CameraCaptureDevices.GetDevicesOfCategory(category, out devices);

		internal static IList<System.Drawing.Point> ReadCalibrationData(System.Xml.XmlDocument calibrationData, out string deviceName, out VideoFormatInfo format, out float zoomFactor, out int pointsHorizontal, out int pointsVertical) =>
			ImageCalibration.ReadFromXmlFile(calibrationData, out deviceName, out format, out zoomFactor, out pointsHorizontal, out pointsVertical);

		internal void AddFrameReceiver(ICamera receiver) => Link(new CameraCaptureDeviceLink(receiver));

		internal void RemoveFrameReceiver(ICamera receiver) => Unlink(new CameraCaptureDeviceLink(receiver));

		internal bool SetVideoFormat(int formatIndex) => StartVideoCapture(formatIndex);

		internal double GetFrameRate() => GetValidRate();

		internal bool SetFrameRate(double fps) => SetRate(fps);

		internal bool GetFrameRange(int formatIndex, out double min, out double max) => GetFps(formatIndex, out min, out max);

		internal bool GetFormatFrameRange(int formatIndex, out double min, out double max) => TryGetFps(formatIndex, out min, out max);

		internal VideoFormatInfo[] GetSupportedCaptureFormats() => GetResolutions();

		internal void GetProcAmpPropertyItems(VideoProcAmpProperty property, out int minimumValue, out int maximumValue, out int stepSize, out int defaultValue) =>
			GetVideoProperty(property, out minimumValue, out maximumValue, out stepSize, out defaultValue);

		internal int GetProcAmpPropertyValue(VideoProcAmpProperty property) => GetVideoProperty(property);

		internal void SetProcAmpPropertyValue(VideoProcAmpProperty property, int value) => SetVideoProperty(property, value);

		/// <summary>Releases a device no receiver is linked to, as the last Unlink does</summary>
		internal void Dispose()
		{
			if (_linkList.Count == 0)
			{
				FreeResources();
				_device.Dispose();
				_cameraList.Remove(this);
			}
		}

		#endregion
	}
}
