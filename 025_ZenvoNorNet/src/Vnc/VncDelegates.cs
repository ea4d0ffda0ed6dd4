/*
 * Handler signatures for the VNC client's events: three carry only the sender, and two add event
 * data.
 */
namespace ZenvoNor.Net.Vnc
{
	public delegate void HandshakeCompletedEventHandler(object sender);
	public delegate void BellReceivedEventHandler(object sender);
	public delegate void DesktopSizeChangedEventHandler(object sender);
	public delegate void FramebufferUpdatedEventHandler(object sender, FramebufferUpdatedEventArgs e);
	public delegate void ColorMapEntriesReceivedEventHandler(object sender, ColorMapEntriesReceivedEventArgs e);
}
