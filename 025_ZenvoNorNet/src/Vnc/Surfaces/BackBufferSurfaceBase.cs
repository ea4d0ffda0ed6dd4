using System;
using System.Runtime.InteropServices;
using ZenvoNor.Net.Rfb;

namespace ZenvoNor.Net.Vnc.Surfaces {
  /// <summary>
  ///               This is an abstract class of Surface which owns surface as back buffer memory.
  /// </summary>
  public abstract class BackBufferSurfaceBase : SurfaceBase, ISurface {
    /// <summary>
    ///               Constructor
    /// </summary>
    public BackBufferSurfaceBase(RfbServerDesktop desktop)
      : base(desktop) {
    }

    /// <summary>
    ///               This is a head address of actual surface memory.
    /// </summary>
    protected abstract IntPtr BackBuffer { get; }

    /// <summary>
    ///               Calculate head address of the pixel data array at (x,y)+(dx,dy)
    /// </summary>
    protected IntPtr CalcBackBufferOffset(int x, int y, int dx, int dy) {
      // Only valid between BeginDraw and EndDraw, because BackBuffer reads from the locked image
      // data.
      return IntPtr.Add(BackBuffer, CalcScreenOffset(x, y, dx, dy));
    }

    /// <summary>
    ///               Copy rectangle
    /// </summary>
    public override void CopyRect(int x, int y, int w, int h, int destX, int destY) {
      // Source rows are copied into a packed temporary first, so overlapping source and
      // destination areas are read before any of them are overwritten.
      int rawBytesStride = w * PixelSize; // for data preparing
      var srcPixels = new byte[rawBytesStride * h];
      for (int j = 0; j < h; j++) {
        int dstIndex = j * rawBytesStride;
        var srcPtr = CalcBackBufferOffset(x, y, 0, j);
        // Each row is read separately because the surface stride can be wider than w * PixelSize.
        Marshal.Copy(srcPtr, srcPixels, dstIndex, rawBytesStride);
      }
      WritePixels(destX, destY, w, h, rawBytesStride, srcPixels);
    }

    /// <summary>
    ///               Fill rectanble with pixel color
    /// </summary>
    public override void Fill(int x, int y, int w, int h, byte[] pixel) {
      // The pixel size comes from the given pixel, not from the surface; it has to match PixelSize
      // or rows are written at the wrong width.
      int pixSize = pixel.Length;
      int stride = w * pixSize;
      var pixels = new byte[stride];
      // Builds one row by repeating the pixel bytes, e.g. a 4-byte pixel with w = 3 gives 12
      // bytes.
      for (int i = 0; i < pixels.Length; i++) {
        pixels[i] = pixel[i % pixSize];
      }
      for (int j = 0; j < h; j++) {
        // The same row buffer is written once per line, one row at a time.
        WritePixels(x, y + j, w, 1, stride, pixels);
      }
    }
  }
}
