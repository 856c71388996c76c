// Stand-in for the Silverlight runtime's application model and the services of the hosting page.
// Eval writes the script to standard error, in place of the page's script engine;
// MessageBox.Show writes its text to standard output.
namespace System.Windows
{
    using System.IO;
    using System.Xml.Linq;
    using System.Windows.Threading;

    public class Application
    {
        public event EventHandler<StartupEventArgs> Startup;

        public event EventHandler Exit;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public FrameworkElement RootVisual { get; set; }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            using (Stream stream = component.GetType().Assembly.GetManifestResourceStream(path.Substring(path.IndexOf(";component/") + 11)))
            {
                XamlLoader.Fill(component, component, XElement.Load(stream));
            }
        }

        internal void OnStartup()
        {
            if (this.Startup != null)
            {
                this.Startup(this, new StartupEventArgs());
            }
        }

        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e)
        {
            if (this.UnhandledException != null)
            {
                this.UnhandledException(this, e);
            }
        }

        internal void OnExit()
        {
            if (this.Exit != null)
            {
                this.Exit(this, EventArgs.Empty);
            }
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exception, bool handled)
        {
            this.ExceptionObject = exception;
            this.Handled = handled;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }

    public class Deployment
    {
        public static Deployment Current
        {
            // Each get gives a new Deployment here, where Silverlight returns the one object of
            // the running application.
            get { return new Deployment(); }
        }

        public Dispatcher Dispatcher
        {
            get { return new Dispatcher(); }
        }
    }

    public static class MessageBox
    {
        public static void Show(string messageBoxText)
        {
            Console.WriteLine(messageBoxText);
        }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        /// <summary>
        /// Runs the action at once on the calling thread and returns after it, unlike Silverlight,
        /// which queues it to run later on the UI thread.
        /// </summary>
        public void BeginInvoke(Action action)
        {
            action();
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window
        {
            get { return new HtmlWindow(); }
        }
    }

    public class HtmlWindow
    {
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}
