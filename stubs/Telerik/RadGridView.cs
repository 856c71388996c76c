// Stand-in for Telerik's RadGridView for Silverlight, written from MainPage's calls: it groups its items
// by its group descriptors into group rows whose headers come from GroupHeaderTemplate, and keeps a selection.
namespace Telerik.Windows.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;

    using Telerik.Windows.Controls.GridView;
    using Telerik.Windows.Data;

    public class RadGridView : FrameworkElement
    {
        private IEnumerable<object> itemsSource;

        public RadGridView()
        {
            this.Columns = new List<object>();
            this.SelectedItems = new ObservableCollection<object>();
            this.SelectedItems.CollectionChanged += (sender, e) =>
            {
                if (this.SelectionChanged != null)
                {
                    // Raised once for each change to SelectedItems with empty arguments, whereas
                    // Telerik's SelectionChangeEventArgs carries the added and removed items.
                    this.SelectionChanged(this, new SelectionChangeEventArgs());
                }
            };
            this.GroupDescriptors = new ObservableCollection<GroupDescriptor>();
            this.GroupDescriptors.CollectionChanged += (sender, e) => this.Regroup();
        }

        public event EventHandler<SelectionChangeEventArgs> SelectionChanged;

        public IList<object> Columns { get; private set; }

        public ObservableCollection<object> SelectedItems { get; private set; }

        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; private set; }

        public DataTemplate GroupHeaderTemplate { get; set; }

        public IEnumerable<object> ItemsSource
        {
            get
            {
                return this.itemsSource;
            }

            set
            {
                this.itemsSource = value;
                this.Regroup();
            }
        }

        private void Regroup()
        {
            this.Children.Clear();
            if (this.itemsSource != null)
            {
                this.Group(this, null, this.itemsSource, 0);
            }
        }

        private IList<object> Group(FrameworkElement parentRow, QueryableCollectionViewGroup parentGroup, IEnumerable<object> items, int level)
        {
            if (level == this.GroupDescriptors.Count)
            {
                return items.ToList();
            }

            string member = this.GroupDescriptors[level].Member;
            var groups = new List<object>();
            foreach (var data in items.GroupBy(item => item.GetType().GetProperty(member).GetValue(item, null)))
            {
                var group = new QueryableCollectionViewGroup { Key = data.Key, ParentGroup = parentGroup, ItemCount = data.Count() };
                var row = new GridViewGroupRow { Group = group, Level = level, DataContext = group };
                // A grid with no GroupHeaderTemplate throws here once it is grouped; Telerik's
                // grid shows a default group header instead.
                row.AddChild(this.GroupHeaderTemplate.LoadContent());
                parentRow.AddChild(row);
                group.Items = this.Group(row, group, data, level + 1);
                groups.Add(group);
            }

            return groups;
        }
    }

    public class GridViewSelectColumn
    {
    }

    public class SelectionChangeEventArgs : EventArgs
    {
    }

    public static class ChildrenOfTypeExtensions
    {
        public static T ParentOfType<T>(this FrameworkElement element) where T : FrameworkElement
        {
            FrameworkElement parent = element.Parent;
            while (parent != null && !(parent is T))
            {
                parent = parent.Parent;
            }

            return (T)parent;
        }

        public static IList<T> ChildrenOfType<T>(this FrameworkElement element) where T : FrameworkElement
        {
            var found = new List<T>();
            foreach (FrameworkElement child in element.Children)
            {
                if (child is T)
                {
                    found.Add((T)child);
                }

                found.AddRange(child.ChildrenOfType<T>());
            }

            return found;
        }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    using System.Windows;

    using Telerik.Windows.Data;

    public class GridViewGroupRow : FrameworkElement
    {
        public QueryableCollectionViewGroup Group { get; internal set; }

        public int Level { get; internal set; }
    }
}

namespace Telerik.Windows.Data
{
    using System.Collections.Generic;

    public class QueryableCollectionViewGroup
    {
        public object Key { get; internal set; }

        public IList<object> Items { get; internal set; }

        public int ItemCount { get; internal set; }

        public QueryableCollectionViewGroup ParentGroup { get; internal set; }
    }

    public class GroupDescriptor
    {
        public string Member { get; set; }
    }
}
