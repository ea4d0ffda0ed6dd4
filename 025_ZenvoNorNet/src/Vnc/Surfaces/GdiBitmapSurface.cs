using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using ZenvoNor.Net.Rfb;

namespace ZenvoNor.Net.Vnc.Surfaces {
  /// <summary>
  ///               Surface which has an instance of Bitmap object on System.Drawing namespace.
  /// </summary>
  public class GdiBitmapSurface : BackBufferSurfaceBase {
    /// <summary>
    ///               Constructor
    /// </summary>
    public GdiBitmapSurface(RfbServerDesktop desktop)
      : this(desktop, desktop.NewBitmap()) {
    }

    /// <summary>
    ///               Accessor to Bitmap object.
    /// </summary>
    public Bitmap Screen { get; private set; }

    /// <summary>
    ///               Constructor
    /// </summary>
    public GdiBitmapSurface(RfbServerDesktop desktop, Bitmap screen)
      : base(desktop) {
      // The surface takes ownership of the bitmap and disposes it in Dispose.
      Screen = screen;
    }

    public override void Dispose() {
      if (Screen != null) {
        Screen.Dispose();
        Screen = null;
      }
    }

    private BitmapData bitmapData;
    /// <summary>
    /// bitmapData is set only between BeginDraw and EndDraw; these three properties fail outside
    /// that window.
    /// </summary>
    protected override IntPtr BackBuffer { get { return bitmapData.Scan0; } }
    protected override int Stride { get { return bitmapData.Stride; } }
    protected override int Width { get { return bitmapData.Width; } }

    /// <summary>
    ///               Draw framebuffer or framebuffers to bitmap.
    /// </summary>
    protected override void BeginDraw() {
      var rect = ServerDesktop.ToRectangle();
      // Locks the whole desktop area, so the bitmap must be at least as large as the desktop.
      bitmapData = Screen.LockBits(rect, ImageLockMode.WriteOnly, Screen.PixelFormat);
    }

    protected override void EndDraw() {
      // Must pair with LockBits; clearing bitmapData stops stale pointers from being used after
      // unlocking.
      Screen.UnlockBits(bitmapData);
      bitmapData = null;
    }

    /// <summary>
    ///               Copy rectangle pixel data to this surface.
    /// </summary>
    public override void WritePixels(int x, int y, int w, int h, int rawBytesStride, byte[] rawBytes) {
      for (int j = 0; j < h; j++) {
        int srcIndex = j * rawBytesStride;
        var dstPtr = CalcBackBufferOffset(x, y, 0, j);
        // Copies rawBytesStride bytes per row; when this exceeds the row width, bytes spill into
        // the padding or into the next row.
        Marshal.Copy(rawBytes, srcIndex, dstPtr, rawBytesStride);
      }
    }
  }
}
