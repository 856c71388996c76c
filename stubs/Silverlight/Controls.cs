// Stand-in for the Silverlight runtime's element tree and controls, with only the members
// that the app, its XAML and the Telerik stand-in use. Nothing is drawn: there is no renderer.
namespace System.Windows
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public class FrameworkElement
    {
        internal readonly List<FrameworkElement> Children = new List<FrameworkElement>();

        public string Name { get; set; }

        public FrameworkElement Parent { get; private set; }

        public object DataContext { get; set; }

        public object FindName(string name)
        {
            return this.Name == name ? this : this.Children.Select(child => child.FindName(name)).FirstOrDefault(found => found != null);
        }

        internal void AddChild(FrameworkElement child)
        {
            child.Parent = this;
            this.Children.Add(child);
        }
    }

    public class DataTemplate
    {
        internal object Root { get; set; }

        internal XElement Content { get; set; }

        public FrameworkElement LoadContent()
        {
            return (FrameworkElement)XamlLoader.Create(this.Root, this.Content);
        }
    }
}

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
    }

    public class Grid : FrameworkElement
    {
    }

    public class StackPanel : FrameworkElement
    {
    }

    public class TextBlock : FrameworkElement
    {
    }

    public class CheckBox : FrameworkElement
    {
        private bool? isChecked = false;

        public event RoutedEventHandler Checked;

        public event RoutedEventHandler Unchecked;

        public bool? IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                if (this.isChecked == value)
                {
                    return;
                }

                this.isChecked = value;
                // Setting IsChecked to null raises no event in this stub, whereas Silverlight's
                // CheckBox raises its Indeterminate event.
                RoutedEventHandler handler = value == true ? this.Checked : value == false ? this.Unchecked : null;
                if (handler != null)
                {
                    handler(this, new RoutedEventArgs());
                }
            }
        }
    }
}

// Namespaces that App.xaml.cs imports and does not use.
namespace System.Windows.Ink
{
}

namespace System.Windows.Media.Animation
{
}
