/*
 * Opens a DirectShow video capture device chosen by its device path and keeps its latest frame for
 * copying out as raw 24-bit pixels. The constructor finds the device and calls SetupGraph, which
 * adds the source, a sample grabber limited to RGB24 and a null renderer. SetupGraph then sets the
 * capture pin's format with SetConfigParms, connects the filters with RenderStream and reads the
 * negotiated size in SaveSizeInfo. Start must run the graph before GetBitMap can copy real pixels.
 * Dispose stops the graph and releases the COM objects, and the constructor calls it itself when
 * setup throws.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

using DirectShowLib;

namespace RalleNia
{
    /// <summary>
    /// 拍照摄像头采集 (DirectShow)。
    /// The capture graph is: video source (capture pin) → SampleGrabber (RGB24, buffering samples)
    /// → Null Renderer. GetBitMap copies the last buffered frame: 24-bit, rows bottom-up, Stride
    /// bytes a row.
    /// </summary>
    public class Capture : IDisposable
    {
        private IFilterGraph2 m_FilterGraph;
        private IMediaControl m_MediaCtrl;
        private ISampleGrabber m_SampGrabber;
        private IBaseFilter m_CapFilter;
        private IBaseFilter m_NullRenderer;

        public int Width { get; private set; }
        public int Height { get; private set; }
        /// <summary>
        /// Bytes per row: Width * 3 rounded up to a multiple of 4, set once in SaveSizeInfo.
        /// </summary>
        public int Stride { get; private set; }

        /// <summary>
        /// Builds the graph for the device with that path at the size asked. A frameRate of 0
        /// keeps the device's frame rate.
        /// </summary>
        public Capture(string devicePath, int frameRate, int width, int height)
        {
            DsDevice device = null;
            // Devices are matched by exact DevicePath with ordinal string equality; the first
            // match wins.
            foreach (DsDevice dev in DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice))
            {
                if (dev.DevicePath == devicePath)
                {
                    device = dev;
                    break;
                }
            }
            if (device == null)
            {
                throw new ArgumentException("Video device not found: " + devicePath);
            }

            try
            {
                SetupGraph(device, frameRate, width, height);
            }
            catch
            {
                // Dispose skips the fields SetupGraph had not yet set, so a partly built graph is
                // released; throw; then rethrows the original exception with its stack trace.
                Dispose();
                throw;
            }
        }

        /// <summary>Runs the graph; frames arrive in the grabber from then on.</summary>
        public void Start()
        {
            int hr = m_MediaCtrl.Run();
            DsError.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// Returns a CoTaskMem copy of the current frame (Stride * Height bytes); the caller frees
        /// it with Marshal.FreeCoTaskMem. Until the first frame arrives (at most 2 s are waited)
        /// the block is black.
        /// </summary>
        public IntPtr GetBitMap()
        {
            int size = Stride * Height;
            IntPtr pBits = Marshal.AllocCoTaskMem(size);
            int hr = -1;
            // Up to 100 tries 20 ms apart, about 2 s in all; the loop does not run once Dispose
            // has cleared m_SampGrabber, leaving hr at -1.
            for (int i = 0; i < 100 && m_SampGrabber != null; i++)
            {
                int len = size;
                hr = m_SampGrabber.GetCurrentBuffer(ref len, pBits);
                if (hr >= 0) break;
                Thread.Sleep(20);
            }
            if (hr < 0)
            {
                // AllocCoTaskMem leaves the memory uninitialised, so the block is zeroed to give
                // black pixels.
                Marshal.Copy(new byte[size], 0, pBits, size);
            }
            return pBits;
        }

        public void Dispose()
        {
            // The graph is stopped while its filters are still referenced. Clearing m_MediaCtrl
            // makes a second Dispose skip Stop, and Release skips null fields, so Dispose can run
            // more than once.
            if (m_MediaCtrl != null)
            {
                m_MediaCtrl.Stop();
                m_MediaCtrl = null;
            }
            Release(m_NullRenderer);
            Release(m_SampGrabber);
            Release(m_CapFilter);
            Release(m_FilterGraph);
            m_NullRenderer = null;
            m_SampGrabber = null;
            m_CapFilter = null;
            m_FilterGraph = null;
        }

        private static void Release(object o)
        {
            if (o != null && Marshal.IsComObject(o))
            {
                Marshal.ReleaseComObject(o);
            }
        }

        private void SetupGraph(DsDevice device, int frameRate, int width, int height)
        {
            int hr;
            // Kept in fields at once so that the constructor's Dispose can release the graph if a
            // later step throws.
            m_FilterGraph = (IFilterGraph2)new FilterGraph();
            m_MediaCtrl = (IMediaControl)m_FilterGraph;
            ICaptureGraphBuilder2 capGraph = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();
            try
            {
                hr = capGraph.SetFiltergraph(m_FilterGraph);
                DsError.ThrowExceptionForHR(hr);

                hr = m_FilterGraph.AddSourceFilterForMoniker(device.Mon, null, device.Name, out m_CapFilter);
                DsError.ThrowExceptionForHR(hr);

                // 采样抓取器：只接受 RGB24 视频，并保留最近一帧
                m_SampGrabber = (ISampleGrabber)new SampleGrabber();
                // Only the major type, subtype and format type are set, so frames of any size are
                // accepted as long as they are RGB24 video.
                AMMediaType media = new AMMediaType();
                media.majorType = MediaType.Video;
                media.subType = MediaSubType.RGB24;
                media.formatType = FormatType.VideoInfo;
                hr = m_SampGrabber.SetMediaType(media);
                DsUtils.FreeAMMediaType(media);
                DsError.ThrowExceptionForHR(hr);
                // GetCurrentBuffer only has a frame to copy while sample buffering is on; without
                // it GetBitMap would return only black.
                hr = m_SampGrabber.SetBufferSamples(true);
                DsError.ThrowExceptionForHR(hr);
                hr = m_FilterGraph.AddFilter((IBaseFilter)m_SampGrabber, "Sample Grabber");
                DsError.ThrowExceptionForHR(hr);

                // The Null Renderer ends the stream, so no video window is opened.
                m_NullRenderer = (IBaseFilter)new NullRenderer();
                hr = m_FilterGraph.AddFilter(m_NullRenderer, "Null Renderer");
                DsError.ThrowExceptionForHR(hr);

                // The pin's format is set before RenderStream so that the pin connects with the
                // size and rate asked.
                SetConfigParms(capGraph, frameRate, width, height);

                // Connects the capture pin through the grabber to the null renderer; when the
                // camera cannot deliver RGB24 and no converter fits between them, the failing
                // HRESULT throws.
                hr = capGraph.RenderStream(PinCategory.Capture, MediaType.Video, m_CapFilter, (IBaseFilter)m_SampGrabber, m_NullRenderer);
                DsError.ThrowExceptionForHR(hr);

                SaveSizeInfo();
            }
            finally
            {
                Release(capGraph);
            }
        }

        /// <summary>Sets the capture pin's format to the size (and frame rate) asked.</summary>
        private void SetConfigParms(ICaptureGraphBuilder2 capGraph, int frameRate, int width, int height)
        {
            object o;
            int hr = capGraph.FindInterface(PinCategory.Capture, MediaType.Video, m_CapFilter, typeof(IAMStreamConfig).GUID, out o);
            DsError.ThrowExceptionForHR(hr);
            IAMStreamConfig videoStreamConfig = o as IAMStreamConfig;
            if (videoStreamConfig == null)
            {
                throw new NotSupportedException("The capture pin has no IAMStreamConfig");
            }

            AMMediaType media;
            hr = videoStreamConfig.GetFormat(out media);
            DsError.ThrowExceptionForHR(hr);
            try
            {
                VideoInfoHeader v = new VideoInfoHeader();
                Marshal.PtrToStructure(media.formatPtr, v);
                // AvgTimePerFrame counts 100 ns units: 25 fps gives 10000000 / 25 = 400000, and
                // integer division makes 30 fps 333333.
                if (frameRate > 0) v.AvgTimePerFrame = 10000000 / frameRate;
                if (width > 0) v.BmiHeader.Width = width;
                if (height > 0) v.BmiHeader.Height = height;
                Marshal.StructureToPtr(v, media.formatPtr, false);

                hr = videoStreamConfig.SetFormat(media);
                DsError.ThrowExceptionForHR(hr);
            }
            finally
            {
                DsUtils.FreeAMMediaType(media);
            }
        }

        /// <summary>Width, Height and Stride from the media type the grabber connected with.</summary>
        private void SaveSizeInfo()
        {
            AMMediaType media = new AMMediaType();
            // The connected type holds the size the frames really arrive in, after SetFormat and
            // RenderStream.
            int hr = m_SampGrabber.GetConnectedMediaType(media);
            DsError.ThrowExceptionForHR(hr);
            try
            {
                if (media.formatType != FormatType.VideoInfo || media.formatPtr == IntPtr.Zero)
                {
                    throw new NotSupportedException("Unknown grabber media format");
                }
                VideoInfoHeader v = (VideoInfoHeader)Marshal.PtrToStructure(media.formatPtr, typeof(VideoInfoHeader));
                Width = v.BmiHeader.Width;
                Height = v.BmiHeader.Height;
                // Rows are padded to 4 bytes: Width 640 gives 1920 + 3 = 1923, masked to 1920;
                // Width 641 gives 1923 + 3 = 1926, masked to 1924.
                Stride = (Width * 3 + 3) & ~3;
            }
            finally
            {
                DsUtils.FreeAMMediaType(media);
            }
        }
    }
}
