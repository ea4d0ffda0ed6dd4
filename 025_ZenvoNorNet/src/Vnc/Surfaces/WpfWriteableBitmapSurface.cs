using System;
using System.Windows;
using System.Windows.Media.Imaging;
using ZenvoNor.Net.Rfb;

namespace ZenvoNor.Net.Vnc.Surfaces {
  /// <summary>
  ///               Surface which has WritableBitmap on PresentationCore (WPF) namespace
  /// </summary>
  public class WpfWriteableBitmapSurface : BackBufferSurfaceBase {
    /// <summary>
    ///               Constructor
    /// </summary>
    public WpfWriteableBitmapSurface(RfbServerDesktop desktop)
      : this(desktop, desktop.NewWriteableBitmap()) {
    }
    /// <summary>
    ///               Constructor
    /// </summary>
    public WpfWriteableBitmapSurface(RfbServerDesktop desktop, int width, int height)
      : this(desktop, desktop.NewWriteableBitmap(width, height)) {
    }
    /// <summary>
    ///               Constructor
    /// </summary>
    public WpfWriteableBitmapSurface(RfbServerDesktop desktop, WriteableBitmap screen)
      : base(desktop) {
      Screen = screen;
    }
    /// <summary>
    ///               Accessor to WritableBitmap object.
    /// </summary>
    public WriteableBitmap Screen { get; private set; }

    public override void Dispose() {
      // The bitmap is not disposed here, only the reference is dropped.
      Screen = null;
    }

    protected override IntPtr BackBuffer { get { return Screen.BackBuffer; } }
    protected override int Stride { get { return Screen.BackBufferStride; } }
    /// <summary>
    /// PixelWidth gives the pixel count used in Stride / Width for PixelSize.
    /// </summary>
    protected override int Width { get { return Screen.PixelWidth; } }

    /// <summary>
    ///               Draw framebuffer or framebuffers to bitmap.
    /// </summary>
    protected override void BeginDraw() {
      // BackBuffer may be read and written directly only while the bitmap is locked.
      Screen.Lock();
    }

    protected override void EndDraw() {
      Screen.Unlock();
    }

    protected override void DrawImpl(RfbFramebuffer framebuffer) {
      base.DrawImpl(framebuffer);
      // Marks the updated area dirty so WPF redraws it after Unlock.
      Screen.AddDirtyRect(framebuffer.ToInt32Rect());
    }

    /// <summary>
    ///               Copy rectangle pixel data to this surface.
    /// </summary>
    public override void WritePixels(int x, int y, int w, int h, int rawBytesStride, byte[] rawBytes) {
      var rect = new Int32Rect(x, y, w, h);
      // The WPF call takes the rectangle in pixels and the source stride in bytes.
      Screen.WritePixels(rect, rawBytes, rawBytesStride, 0);
    }
  }
}
