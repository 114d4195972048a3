// Part of the DirectShowLib stand-in (see DirectShowLib.cs): the simulated USB webcam that replaces
// a real DirectShow video capture device. Formats: 320x240 YUY2 (16 bit), 640x480 and 1280x720
// RGB24. Frames come from the image file named by the WEBCAM_IMAGE environment variable, scaled to
// the chosen size, else from a generated test picture; they are delivered as DirectShow delivers
// RGB24: BGR bytes, rows bottom-up, each row padded to 4 bytes.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;

namespace DirectShowLib.SDK
{
    static class HR
    {
        public const int E_FAIL = unchecked((int)0x80004005), E_POINTER = unchecked((int)0x80004003),
            E_NOINTERFACE = unchecked((int)0x80004002), E_INVALIDARG = unchecked((int)0x80070057),
            E_OUTOFMEMORY = unchecked((int)0x8007000E), VFW_E_INVALIDMEDIATYPE = unchecked((int)0x80040200),
            VFW_E_NOT_CONNECTED = unchecked((int)0x80040209), VFW_E_CANNOT_CONNECT = unchecked((int)0x80040217),
            VFW_E_WRONG_STATE = unchecked((int)0x80040227);
    }

    /// <summary>
    /// Device moniker: BindToObject makes a new filter for the simulated camera and hands it out as
    /// Windows does, as a COM object (an RCW on the libcomobject stand-in around the filter's CCW).
    /// The graph's own filter is made directly (CreateFilter), as the graph works on its classes.
    /// </summary>
    public class Moniker
    {
        readonly string name;
        internal Moniker(string name) { this.name = name; }

        [DllImport("comobject")]
        static extern IntPtr ComObject_Wrap(IntPtr inner);

        internal CameraFilter CreateFilter() { return new CameraFilter(name); }

        public void BindToObject(object pbc, object pmkToLeft, ref Guid riidResult, out object ppvResult)
        {
            IntPtr inner = Marshal.GetIUnknownForObject(CreateFilter());
            IntPtr outer = ComObject_Wrap(inner);
            Marshal.Release(inner);
            ppvResult = Marshal.GetObjectForIUnknown(outer);
            Marshal.Release(outer);
        }
    }

    /// <summary>Base of the simulated filters: name, graph, and the downstream filter samples go to.</summary>
    [ComVisible(true)]
    public class SimFilter : IBaseFilter
    {
        internal string Name = "";
        internal IFilterGraph Graph;
        internal SimFilter Next;

        public int QueryFilterInfo(out FilterInfo pInfo)
        {
            pInfo = new FilterInfo { achName = Name, pGraph = Graph };
            return 0;
        }

        internal virtual void Run() { }
        internal virtual void Stop() { }
        internal virtual void Receive(byte[] sample) { if (Next != null) Next.Receive(sample); }
    }

    /// <summary>Video capture source filter; a worker thread pushes frames while the graph runs.</summary>
    [ComVisible(true)]
    public class CameraFilter : SimFilter, ISpecifyPropertyPages
    {
        internal readonly CameraPin Pin = new CameraPin();
        Thread worker;
        volatile bool running;

        internal CameraFilter(string name) { Name = name; }

        // Two property pages (image controls, camera controls) of the simulated driver.
        public int GetPages(out DsCAUUID pPages)
        {
            Guid[] pages = { new Guid("5a7e0c11-3b1d-4e2a-9c41-0000c2700001"), new Guid("5a7e0c11-3b1d-4e2a-9c41-0000c2700002") };
            pPages.cElems = pages.Length;
            pPages.pElems = Marshal.AllocCoTaskMem(16 * pages.Length);
            for (int i = 0; i < pages.Length; i++) Marshal.Copy(pages[i].ToByteArray(), 0, pPages.pElems + 16 * i, 16);
            return 0;
        }

        internal override void Run()
        {
            if (running) return;
            running = true;
            worker = new Thread(Produce) { IsBackground = true, Name = "SimCamera" };
            worker.Start();
        }

        internal override void Stop()
        {
            running = false;
            if (worker != null && worker != Thread.CurrentThread) worker.Join();
            worker = null;
        }

        void Produce()
        {
            int w = Pin.Width, h = Pin.Height;
            int ms = (int)Math.Max(1, Pin.AvgTimePerFrame / 10000);
            Image picture = null;
            string file = Environment.GetEnvironmentVariable("WEBCAM_IMAGE");
            try { if (!string.IsNullOrEmpty(file)) picture = Image.FromFile(file); }
            catch (Exception e) { Console.Error.WriteLine("SimCamera: cannot read WEBCAM_IMAGE {0}: {1}", file, e.Message); }
            byte[] still = picture != null ? SimCamera.Frame(w, h, picture, 0) : null;
            for (int n = 0; running; n++)
            {
                Receive(still ?? SimCamera.Frame(w, h, null, n));
                Thread.Sleep(ms);
            }
            if (picture != null) picture.Dispose();
        }
    }

    /// <summary>The capture pin: lists the formats and holds the chosen one (IAMStreamConfig).</summary>
    class CameraPin : IPin, IAMStreamConfig
    {
        internal static readonly int[,] Formats = { { 320, 240, 16 }, { 640, 480, 24 }, { 1280, 720, 24 } };
        internal int Width = 640, Height = 480;
        internal long AvgTimePerFrame = SimCamera.FrameTime;

        public int EnumMediaTypes(out IEnumMediaTypes ppEnum) { ppEnum = new MediaTypeEnum(); return 0; }

        public int GetFormat(out AMMediaType pmt)
        {
            pmt = SimCamera.MakeType(MediaSubType.RGB24, Width, Height, 24, AvgTimePerFrame);
            return 0;
        }

        // Any listed size is accepted; the pin then delivers RGB24 at that size.
        public int SetFormat(AMMediaType pmt)
        {
            if (pmt == null || pmt.formatPtr == IntPtr.Zero) return HR.E_POINTER;
            VideoInfoHeader v = (VideoInfoHeader)Marshal.PtrToStructure(pmt.formatPtr, typeof(VideoInfoHeader));
            for (int i = 0; i < Formats.GetLength(0); i++)
            {
                if (Formats[i, 0] == v.BmiHeader.Width && Formats[i, 1] == v.BmiHeader.Height)
                {
                    Width = v.BmiHeader.Width;
                    Height = v.BmiHeader.Height;
                    if (v.AvgTimePerFrame > 0) AvgTimePerFrame = v.AvgTimePerFrame;
                    return 0;
                }
            }
            return HR.VFW_E_INVALIDMEDIATYPE;
        }
    }

    class MediaTypeEnum : IEnumMediaTypes
    {
        int index;

        public int Next(int cMediaTypes, AMMediaType[] ppMediaTypes, IntPtr pcFetched)
        {
            int got = 0;
            for (int i = 0; i < cMediaTypes; i++)
            {
                int[,] f = CameraPin.Formats;
                if (index < f.GetLength(0))
                {
                    Guid sub = f[index, 2] == 24 ? MediaSubType.RGB24 : MediaSubType.YUY2;
                    ppMediaTypes[i] = SimCamera.MakeType(sub, f[index, 0], f[index, 1], (short)f[index, 2], SimCamera.FrameTime);
                    index++;
                    got++;
                }
                else ppMediaTypes[i] = null;
            }
            if (pcFetched != IntPtr.Zero) Marshal.WriteInt32(pcFetched, got);
            return got == cMediaTypes ? 0 : 1;
        }
    }

    static class SimCamera
    {
        internal const string Name = "Simulated Webcam C270";
        internal const string Path = @"\\?\sim#vid_0000&pid_c270#0001#{65e8773d-8f56-11d0-a3b9-00a0c9223196}\global";
        internal const long FrameTime = 333333;   // 100 ns units: 30 frames a second

        internal static AMMediaType MakeType(Guid sub, int w, int h, short bits, long frameTime)
        {
            int stride = (w * bits / 8 + 3) & ~3;
            VideoInfoHeader v = new VideoInfoHeader { AvgTimePerFrame = frameTime };
            v.SrcRect.right = v.TargetRect.right = w;
            v.SrcRect.bottom = v.TargetRect.bottom = h;
            v.BitRate = (int)(stride * h * 8L * 10000000 / frameTime);
            v.BmiHeader = new BitmapInfoHeader
            {
                Size = 40, Width = w, Height = h, Planes = 1, BitCount = bits,
                Compression = bits == 24 ? 0 : 0x32595559,   // BI_RGB or 'YUY2'
                ImageSize = stride * h
            };
            AMMediaType mt = new AMMediaType
            {
                majorType = MediaType.Video, subType = sub, fixedSizeSamples = true, sampleSize = stride * h,
                formatType = FormatType.VideoInfo, formatSize = Marshal.SizeOf(typeof(VideoInfoHeader))
            };
            mt.formatPtr = Marshal.AllocCoTaskMem(mt.formatSize);
            Marshal.StructureToPtr(v, mt.formatPtr, false);
            return mt;
        }

        // One RGB24 frame, bottom-up: the picture scaled to w x h, or colour bars with a moving line.
        internal static byte[] Frame(int w, int h, Image picture, int n)
        {
            int stride = (w * 3 + 3) & ~3;
            byte[] frame = new byte[stride * h];
            using (Bitmap bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    if (picture != null) g.DrawImage(picture, 0, 0, w, h);
                    else
                    {
                        Color[] bars = { Color.White, Color.Yellow, Color.Cyan, Color.Lime, Color.Magenta, Color.Red, Color.Blue, Color.Black };
                        for (int i = 0; i < bars.Length; i++)
                            using (Brush b = new SolidBrush(bars[i])) g.FillRectangle(b, i * w / bars.Length, 0, w / bars.Length + 1, h);
                        g.FillRectangle(Brushes.Gray, 0, (n * 4) % h, w, Math.Max(2, h / 60));
                        g.DrawString(Name, SystemFonts.DefaultFont, Brushes.Black, 4, 4);
                    }
                }
                BitmapData d = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                for (int y = 0; y < h; y++)
                    Marshal.Copy(d.Scan0 + y * d.Stride, frame, (h - 1 - y) * stride, w * 3);
                bmp.UnlockBits(d);
            }
            return frame;
        }
    }
}
