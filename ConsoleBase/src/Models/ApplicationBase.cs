using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace ZenvoNor.Gui.Models
{
    /// <summary>
    /// A console application: on start-up it lets the console create its main window, parse its
    /// arguments and name its product. An <see cref="ApplicationExit"/> that reaches the dispatcher
    /// shows its message and ends the application with its status.
    /// </summary>
    public abstract class ApplicationBase : Application
    {
        protected ApplicationArguments Arguments { get; private set; }
        protected ProductInfo ProductInfo { get; private set; }
        private string[] commandLine = new string[0];

        protected ApplicationBase()
        {
            ProductInfo = new ProductInfo();
            DispatcherUnhandledException += OnDispatcherUnhandledException;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            commandLine = e.Args;
            OnAppStartupImpl();
        }

        protected abstract void OnAppStartupImpl();
        protected abstract void InitializeProductInfoImpl();

        /// <summary>
        /// Parses the command line into a new T, then names the product.
        /// </summary>
        protected void Initialize<T>() where T : ApplicationArguments, new()
        {
            var args = new T();
            args.Parse(commandLine);
            Arguments = args;
            InitializeProductInfoImpl();
        }

        protected T CreateMainWindow<T>() where T : Window, new()
        {
            var window = new T();
            MainWindow = window;
            return window;
        }

        public static void QueueUserWorkItem(WaitCallback callback)
        {
            ThreadPool.QueueUserWorkItem(callback);
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            var exit = e.Exception as ApplicationExit;
            if (exit == null)
                return;
            e.Handled = true;
            if (!string.IsNullOrEmpty(exit.Message))
                MessageBox.Show(exit.Message, ProductInfo.ComponentName, MessageBoxButton.OK, MessageBoxImage.Error);
            Shutdown((int)exit.Status);
        }
    }

    /// <summary>
    /// Command-line arguments given as name=value words; names ignore case.
    /// </summary>
    public class ApplicationArguments
    {
        protected System.Collections.Generic.Dictionary<string, string> Values { get; private set; }

        public ApplicationArguments()
        {
            Values = new System.Collections.Generic.Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        public virtual void Parse(string[] args)
        {
            foreach (var arg in args)
            {
                var i = arg.IndexOf('=');
                if (i <= 0)
                    throw new ArgumentException("Expected name=value: " + arg);
                Values[arg.Substring(0, i).TrimStart('-', '/')] = arg.Substring(i + 1);
            }
        }

        protected string Get(string name, string defaultValue)
        {
            string value;
            return Values.TryGetValue(name, out value) ? value : defaultValue;
        }
    }

    public enum ExitStatus
    {
        Normal = 0,
        Disconnected = 1,
    }

    /// <summary>
    /// Thrown to end the application with a status and a message for the user.
    /// </summary>
    public class ApplicationExit : Exception
    {
        public ExitStatus Status { get; private set; }

        public ApplicationExit(ExitStatus status, string message) : base(message)
        {
            Status = status;
        }
    }

    /// <summary>
    /// The product's name in titles and the about box.
    /// </summary>
    public class ProductInfo
    {
        public string ComponentName { get; set; }

        public string CreateTitle(string target)
        {
            return string.IsNullOrEmpty(target) ? ComponentName : string.Format("{0} - {1}", target, ComponentName);
        }

        public void ShowAboutDialog(Window owner, System.Collections.Specialized.OrderedDictionary items)
        {
            var text = new System.Text.StringBuilder(ComponentName).AppendLine().AppendLine();
            foreach (System.Collections.DictionaryEntry item in items)
                text.AppendFormat("{0}: {1}", item.Key, item.Value).AppendLine();
            MessageBox.Show(owner, text.ToString(), ComponentName, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
