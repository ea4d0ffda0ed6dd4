/*
 * Starts the VNC console. It creates the main window, initializes the arguments as
 * VncConsoleArguments, and hands those arguments and the product info to the window before showing
 * it. The product info's component name is taken from the same arguments.
 */
using System.Windows;
using ZenvoNor.Gui.Models;
using ZenvoNor.Gui.VncConsole.Models;
using ZenvoNor.Gui.Logger;
using System.Resources;
using ZenvoNor.Gui.VncConsole.Views;

namespace ZenvoNor.Gui.VncConsole
{
  public partial class App : ApplicationBase
  {
    private static readonly ILogger logger = LogManager.Default.GetLogger(typeof(App));

    protected VncConsoleArguments Arguments
    {
      get
      {
        // Uses an `as` cast, so this is null when the base arguments are not a
        // VncConsoleArguments.
        return base.Arguments as VncConsoleArguments;
      }
    }

    protected override void OnAppStartupImpl()
    {
      var window = CreateMainWindow<MainWindow>();

      // initialize arguments
      Initialize<VncConsoleArguments>();

      logger.Info("Show Main window");
      // Read only after Initialize has run, so the window receives the initialized arguments.
      window.Arguments = this.Arguments;
      window.ProductInfo = this.ProductInfo;
      window.Show();
    }

    protected override void InitializeProductInfoImpl()
    {
      this.ProductInfo.ComponentName = this.Arguments.ComponentName;
    }
  }
}
