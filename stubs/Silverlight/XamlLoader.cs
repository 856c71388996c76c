// Stand-in for the Silverlight runtime's XAML parser: builds the element tree of a XAML file
// and wires its event attributes to the root's handlers. Layout and drawing attributes are left out.
namespace System.Windows
{
    using System.Linq;
    using System.Reflection;
    using System.Xml.Linq;

    internal static class XamlLoader
    {
        private static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly XName NameAttribute = XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml");

        internal static object Create(object root, XElement element)
        {
            // Element types are found only by these fixed namespace prefixes within this assembly,
            // not through the file's xmlns mappings as the Silverlight parser does.
            string[] namespaces = element.Name.Namespace == Presentation
                ? new[] { "System.Windows.Controls.", "System.Windows." }
                : new[] { "Telerik.Windows.Controls." };
            Type type = namespaces.Select(name => typeof(XamlLoader).Assembly.GetType(name + element.Name.LocalName)).FirstOrDefault(found => found != null);
            if (type == null)
            {
                throw new InvalidOperationException("Unknown XAML element " + element.Name);
            }

            object target = Activator.CreateInstance(type);
            Fill(root, target, element);
            return target;
        }

        internal static void Fill(object root, object target, XElement element)
        {
            // Attributes other than x:Name and event names are skipped, while the Silverlight
            // parser sets each as a property and fails on one it does not know.
            foreach (XAttribute attribute in element.Attributes())
            {
                EventInfo info = target.GetType().GetEvent(attribute.Name.LocalName);
                if (attribute.Name == NameAttribute)
                {
                    ((FrameworkElement)target).Name = attribute.Value;
                }
                else if (info != null && attribute.Name.Namespace == XNamespace.None)
                {
                    MethodInfo handler = root.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (handler == null)
                    {
                        throw new InvalidOperationException(root.GetType().Name + " has no handler " + attribute.Value);
                    }

                    info.AddEventHandler(target, Delegate.CreateDelegate(info.EventHandlerType, root, handler));
                }
            }

            DataTemplate template = target as DataTemplate;
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name.Contains("."))
                {
                    XElement value = child.Elements().FirstOrDefault();
                    if (value != null)
                    {
                        target.GetType().GetProperty(name.Substring(name.IndexOf('.') + 1)).SetValue(target, Create(root, value), null);
                    }
                }
                else if (template != null)
                {
                    template.Root = root;
                    template.Content = child;
                }
                else
                {
                    ((FrameworkElement)target).AddChild((FrameworkElement)Create(root, child));
                }
            }
        }
    }
}
