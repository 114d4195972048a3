// Stand-in for DirectShowLib, the .NET wrapper of Windows DirectShow (no registry serves it, and
// DirectShow exists only on Windows). Plain managed types with just the members FrmTakePhoto and
// Capture call; the one video input device is the simulated webcam in SimCamera.cs.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DirectShowLib.SDK;

namespace DirectShowLib
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860bb310-5d01-11d0-bd3b-00a0c911ce86");
    }

    public static class PinCategory
    {
        public static readonly Guid Capture = new Guid("fb6c4281-0353-11d1-905f-0000c0cc16ba");
    }

    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00aa00389b71");
    }

    public static class MediaSubType
    {
        public static readonly Guid RGB24 = new Guid("e436eb7d-524f-11ce-9f53-0020af0ba770");
        public static readonly Guid YUY2 = new Guid("32595559-0000-0010-8000-00aa00389b71");
    }

    public static class FormatType
    {
        public static readonly Guid VideoInfo = new Guid("05589f80-c356-11ce-bf01-00aa0055595a");
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DsRect { public int left, top, right, bottom; }

    [StructLayout(LayoutKind.Sequential)]
    public struct BitmapInfoHeader
    {
        public int Size, Width, Height;
        public short Planes, BitCount;
        public int Compression, ImageSize, XPelsPerMeter, YPelsPerMeter, ClrUsed, ClrImportant;
    }

    /// <summary>VIDEOINFOHEADER, as Marshal.PtrToStructure reads it from AMMediaType.formatPtr.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class VideoInfoHeader
    {
        public DsRect SrcRect, TargetRect;
        public int BitRate, BitErrorRate;
        public long AvgTimePerFrame;
        public BitmapInfoHeader BmiHeader;
    }

    public class AMMediaType
    {
        public Guid majorType, subType;
        public bool fixedSizeSamples, temporalCompression;
        public int sampleSize;
        public Guid formatType;
        public IntPtr unkPtr;
        public int formatSize;
        public IntPtr formatPtr;   // CoTaskMem block, freed by DsUtils.FreeAMMediaType
    }

    public struct DsCAUUID { public int cElems; public IntPtr pElems; }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FilterInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string achName;
        [MarshalAs(UnmanagedType.Interface)] public IFilterGraph pGraph;
    }

    public enum VfwCompressDialogs { Config = 1, About = 2, QueryConfig = 4, QueryAbout = 8 }

    // IBaseFilter and ISpecifyPropertyPages are also called on the COM object a moniker binds.
    [ComImport, Guid("56A86895-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBaseFilter { [PreserveSig] int QueryFilterInfo(out FilterInfo pInfo); }
    public interface IPin { int EnumMediaTypes(out IEnumMediaTypes ppEnum); }
    public interface IEnumMediaTypes { int Next(int cMediaTypes, AMMediaType[] ppMediaTypes, IntPtr pcFetched); }
    [ComImport, Guid("B196B28B-BAB4-101A-B69C-00AA00341D07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISpecifyPropertyPages { [PreserveSig] int GetPages(out DsCAUUID pPages); }
    public interface IAMVfwCompressDialogs { int ShowDialog(VfwCompressDialogs iDialog, IntPtr hwnd); }
    public interface IAMStreamConfig { int GetFormat(out AMMediaType pmt); int SetFormat(AMMediaType pmt); }
    public interface IFilterGraph { int AddFilter(IBaseFilter pFilter, string pName); }
    public interface IGraphBuilder : IFilterGraph { }
    public interface IFilterGraph2 : IGraphBuilder
    {
        int AddSourceFilterForMoniker(Moniker pMoniker, object pCtx, string lpcwstrFilterName, out IBaseFilter ppFilter);
    }
    public interface IMediaControl { int Run(); int Stop(); }
    public interface ICaptureGraphBuilder2
    {
        int SetFiltergraph(IGraphBuilder pfg);
        int FindInterface(Guid pCategory, Guid pType, IBaseFilter pf, Guid riid, out object ppint);
        int RenderStream(Guid PinCategory, Guid MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer);
    }
    public interface ISampleGrabber
    {
        int SetMediaType(AMMediaType pmt);
        int GetConnectedMediaType(AMMediaType pmt);
        int SetBufferSamples(bool BufferThem);
        int GetCurrentBuffer(ref int pBufferSize, IntPtr pBuffer);
    }

    public class DsDevice
    {
        public string Name { get; private set; }
        public string DevicePath { get; private set; }
        public Moniker Mon { get; private set; }

        public static DsDevice[] GetDevicesOfCat(Guid category)
        {
            // Unlike DirectShowLib, which lists the devices installed on the machine, this stub
            // always returns one simulated camera for the video input category and an empty array
            // for any other.
            if (category != FilterCategory.VideoInputDevice) return new DsDevice[0];
            return new[] { new DsDevice { Name = SimCamera.Name, DevicePath = SimCamera.Path, Mon = new Moniker(SimCamera.Name) } };
        }
    }

    public static class DsFindPin
    {
        public static IPin ByCategory(IBaseFilter vSource, Guid pinCategory, int iIndex)
        {
            CameraFilter cam = vSource as CameraFilter;
            return (cam != null && pinCategory == PinCategory.Capture && iIndex == 0) ? cam.Pin : null;
        }
    }

    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0) throw new COMException("DirectShow error 0x" + hr.ToString("X8"), hr);
        }
    }

    public static class DsUtils
    {
        public static void FreeAMMediaType(AMMediaType mt)
        {
            // Unlike DirectShowLib, this stub frees only formatPtr and does not release unkPtr.
            if (mt != null && mt.formatPtr != IntPtr.Zero) Marshal.FreeCoTaskMem(mt.formatPtr);
            if (mt != null) { mt.formatPtr = IntPtr.Zero; mt.formatSize = 0; }
        }
    }

    /// <summary>Filter graph manager: keeps the filters, runs and stops them.</summary>
    public class FilterGraph : IFilterGraph2, IMediaControl
    {
        readonly List<SimFilter> filters = new List<SimFilter>();

        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            SimFilter f = pFilter as SimFilter;
            // Unlike a real DirectShow graph, which takes any IBaseFilter, this stub accepts only
            // its own simulated filters and returns E_POINTER for others.
            if (f == null) return HR.E_POINTER;
            f.Name = pName ?? f.Name;
            f.Graph = this;
            filters.Add(f);
            return 0;
        }

        public int AddSourceFilterForMoniker(Moniker pMoniker, object pCtx, string lpcwstrFilterName, out IBaseFilter ppFilter)
        {
            ppFilter = pMoniker.CreateFilter();
            return AddFilter(ppFilter, lpcwstrFilterName);
        }

        /// <summary>
        /// Run and Stop here always return 0 after starting or stopping each filter in turn, unlike
        /// a real graph, which can return S_FALSE or an error HRESULT.
        /// </summary>
        public int Run() { foreach (SimFilter f in filters) f.Run(); return 0; }
        public int Stop() { foreach (SimFilter f in filters) f.Stop(); return 0; }
    }

    public class CaptureGraphBuilder2 : ICaptureGraphBuilder2
    {
        IGraphBuilder graph;

        public int SetFiltergraph(IGraphBuilder pfg) { graph = pfg; return 0; }

        // Looks on the pin of the given category first, then on the filter itself.
        public int FindInterface(Guid pCategory, Guid pType, IBaseFilter pf, Guid riid, out object ppint)
        {
            foreach (object o in new object[] { DsFindPin.ByCategory(pf, pCategory, 0), pf })
                if (o != null && Array.Exists(o.GetType().GetInterfaces(), t => t.GUID == riid)) { ppint = o; return 0; }
            ppint = null;
            return HR.E_NOINTERFACE;
        }

        // Connects source pin → compressor → renderer (nulls skipped). The simulated pin always
        // delivers RGB24, so a downstream filter asking for anything else cannot connect.
        public int RenderStream(Guid PinCategory, Guid MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer)
        {
            CameraFilter cam = pSource as CameraFilter;
            if (graph == null || cam == null || DsFindPin.ByCategory(cam, PinCategory, 0) == null) return HR.E_FAIL;
            SimFilter up = cam;
            foreach (IBaseFilter f in new[] { pfCompressor, pfRenderer })
            {
                SampleGrabber sg = f as SampleGrabber;
                // Unlike DirectShow's RenderStream, which can insert a colour converter, this stub
                // adds no filter between the camera and the grabber, so a grabber set to any
                // subtype but RGB24 gets VFW_E_CANNOT_CONNECT; the MediaType argument is not
                // checked.
                if (sg != null && !sg.Accepts(MediaSubType.RGB24)) return HR.VFW_E_CANNOT_CONNECT;
                if (sg != null) { sg.ConnWidth = cam.Pin.Width; sg.ConnHeight = cam.Pin.Height; }
                if (f is SimFilter) { up.Next = (SimFilter)f; up = (SimFilter)f; }
            }
            return 0;
        }
    }

    /// <summary>Keeps a copy of the last sample (when buffering) and passes samples on.</summary>
    public class SampleGrabber : SimFilter, ISampleGrabber
    {
        AMMediaType wanted;
        bool buffering;
        byte[] last;
        internal int ConnWidth, ConnHeight;

        public SampleGrabber() { Name = "SampleGrabber"; }

        internal bool Accepts(Guid sub)
        {
            return wanted == null || ((wanted.majorType == Guid.Empty || wanted.majorType == MediaType.Video)
                && (wanted.subType == Guid.Empty || wanted.subType == sub));
        }

        public int SetMediaType(AMMediaType pmt)
        {
            wanted = new AMMediaType { majorType = pmt.majorType, subType = pmt.subType, formatType = pmt.formatType };
            return 0;
        }

        public int GetConnectedMediaType(AMMediaType pmt)
        {
            if (ConnWidth == 0) return HR.VFW_E_NOT_CONNECTED;
            AMMediaType mt = SimCamera.MakeType(MediaSubType.RGB24, ConnWidth, ConnHeight, 24, SimCamera.FrameTime);
            pmt.majorType = mt.majorType; pmt.subType = mt.subType; pmt.formatType = mt.formatType;
            pmt.fixedSizeSamples = true; pmt.sampleSize = mt.sampleSize;
            pmt.formatSize = mt.formatSize; pmt.formatPtr = mt.formatPtr;
            return 0;
        }

        public int SetBufferSamples(bool BufferThem) { buffering = BufferThem; return 0; }

        public int GetCurrentBuffer(ref int pBufferSize, IntPtr pBuffer)
        {
            lock (this)
            {
                if (!buffering) return HR.E_INVALIDARG;
                if (ConnWidth == 0) return HR.VFW_E_NOT_CONNECTED;
                if (last == null) return HR.VFW_E_WRONG_STATE;
                if (pBuffer == IntPtr.Zero) { pBufferSize = last.Length; return 0; }
                if (pBufferSize < last.Length) return HR.E_OUTOFMEMORY;
                Marshal.Copy(last, 0, pBuffer, last.Length);
                pBufferSize = last.Length;
                return 0;
            }
        }

        internal override void Receive(byte[] sample)
        {
            if (buffering) lock (this) last = (byte[])sample.Clone();
            base.Receive(sample);
        }
    }

    /// <summary>Discards every sample.</summary>
    public class NullRenderer : SimFilter
    {
        public NullRenderer() { Name = "Null Renderer"; }
    }
}
