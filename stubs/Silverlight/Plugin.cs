// Stand-in for the Silverlight browser plug-in: it starts the application as the plug-in does,
// and prints the element tree of the RootVisual that the plug-in would show.
namespace System.Windows
{
    using GroupByCheckBoxSolution;

    public static class Plugin
    {
        public static void Main()
        {
            Start(new App());
        }

        public static void Start(Application application)
        {
            try
            {
                application.OnStartup();
            }
            catch (Exception exception)
            {
                var e = new ApplicationUnhandledExceptionEventArgs(exception, false);
                application.OnUnhandledException(e);
                if (!e.Handled)
                {
                    throw;
                }
            }

            if (application.RootVisual != null)
            {
                Show(application.RootVisual, string.Empty);
            }

            // Exit is raised at once; the real plug-in raises it on page unload.
            application.OnExit();
        }

        private static void Show(FrameworkElement element, string indent)
        {
            Console.WriteLine(indent + element.GetType().FullName + " " + element.Name);
            foreach (FrameworkElement child in element.Children)
            {
                Show(child, indent + "    ");
            }
        }
    }
}
