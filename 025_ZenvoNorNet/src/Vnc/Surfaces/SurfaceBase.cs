using ZenvoNor.Net.Rfb;

namespace ZenvoNor.Net.Vnc.Surfaces {
  /// <summary>
  ///               This is an abstract class of Surface used in encodings like Rfb_Encoding.RawEncoder
  /// </summary>
  public abstract class SurfaceBase : ISurface {
    /// <summary>
    ///               Accessor to server desktop object
    /// </summary>
    public RfbServerDesktop ServerDesktop;

    /// <summary>
    /// Implementations release the underlying image; the Gdi surface disposes its Bitmap, while the
    /// WPF surface only drops its reference.
    /// </summary>
    public abstract void Dispose();
    /// <summary>
    ///               This is a stride of one line on a surface. Stride value should be equal or greater than double of width.
    /// </summary>
    protected abstract int Stride { get; }
    /// <summary>
    ///               This is a width of the surface
    /// </summary>
    protected abstract int Width { get; }
    /// <summary>
    ///               Called at defore starting of surface copying. This method is used by Draw() method.
    /// </summary>
    protected abstract void BeginDraw();
    /// <summary>
    ///               Called at after of surface copying. This method is used by Draw() method.
    /// </summary>
    protected abstract void EndDraw();
    /// <summary>
    ///               Copy rectangle pixel data to this surface.
    /// </summary>
    public abstract void WritePixels(int x, int y, int w, int h, int rawBytesStride, byte[] rawBytes);
    /// <summary>
    ///               Copy rectangle
    /// </summary>
    public abstract void CopyRect(int x, int y, int w, int h, int destX, int destY);
    /// <summary>
    ///               Fill rectangle with a specified pixel.
    /// </summary>
    public abstract void Fill(int x, int y, int w, int h, byte[] pixel);

    /// <summary>
    ///               Constructor
    /// </summary>
    public SurfaceBase(RfbServerDesktop desktop) {
      // Kept so subclasses can size their images and lock regions from the desktop geometry.
      ServerDesktop = desktop;
    }
    /// <summary>
    ///               A length of pixel in bytes
    /// </summary>
    protected int PixelSize { get { return Stride / Width; } }
    /// <summary>
    ///               calculate offset in the pixel array from screen coordination position (x,y)+(dx,dy)
    /// </summary>
    protected int CalcScreenOffset(int x, int y, int dx, int dy) {
      // Always uses the surface's own stride and pixel size, so offsets point into the surface
      // memory, not into a caller's packed buffer.
      return CalcOffset(x, y, dx, dy, Stride, PixelSize);
    }
    /// <summary>
    ///               calculate offset in the pixel array from coordination position (x,y)+(dx,dy)
    /// </summary>
    protected int CalcOffset(int x, int y, int dx, int dy, int stride, int pixelSize) {
      // Example: with stride 4096 and 4-byte pixels, (10,2)+(0,1) gives 3*4096 + 10*4 = 12328.
      return (y + dy) * stride + (x + dx) * pixelSize;
    }
    /// <summary>
    ///               Call an internal drawing methods as block.
    /// </summary>
    public void Draw(RfbFramebuffer[] framebuffers) {
      // Every framebuffer in the batch is drawn between a single BeginDraw and EndDraw, so the
      // image is locked only once per update.
      BeginDraw();
      try {
        foreach (var fb in framebuffers) {
          DrawImpl(fb);
        }
      } finally {
        // Runs even when an encoding throws, so the lock taken in BeginDraw is always released.
        EndDraw();
      }
    }
    /// <summary>
    ///               Implementation of Draw()
    /// </summary>
    protected virtual void DrawImpl(RfbFramebuffer framebuffer) {
      // The encoding carried by each framebuffer decides how to draw itself, calling back into
      // WritePixels, CopyRect or Fill.
      framebuffer.Encoding.Draw(this);
    }
  }
}
