namespace GroupByCheckBoxSolution.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.GridView;
    using Telerik.Windows.Data;

    using Xunit;

    public class AppTests
    {
        [Fact]
        public void StartShowsMainPageWithCustomersAndSelectColumn()
        {
            var app = new App();
            Plugin.Start(app);

            var page = Assert.IsType<MainPage>(app.RootVisual);
            Assert.Equal(Customer2.GetAll().Select(customer => customer.ToString()), page.DataGrid.ItemsSource.Select(customer => customer.ToString()));
            Assert.IsType<GridViewSelectColumn>(Assert.Single(page.DataGrid.Columns));
        }

        [Fact]
        public void UnhandledErrorIsHandledAndReportedToThePage()
        {
            var app = new App();
            ApplicationUnhandledExceptionEventArgs reported = null;
            app.Startup += (sender, e) => { throw new InvalidOperationException("boom"); };
            app.UnhandledException += (sender, e) => reported = e;
            // HtmlWindow.Eval writes the page script to standard error, so the test captures that
            // stream to read it and restores it in finally for later tests.
            TextWriter standardError = Console.Error;
            var error = new StringWriter();
            Console.SetError(error);
            try
            {
                // Start rethrows a startup exception whose Handled stays false, so reaching the
                // asserts already means a handler set it.
                Plugin.Start(app);
            }
            finally
            {
                Console.SetError(standardError);
            }

            Assert.True(reported.Handled);
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application boom", error.ToString());
        }

        [Fact]
        public void GroupBoxSelectsAndDeselectsItsRows()
        {
            RadGridView grid = StartGroupedByCityAndName();
            var rows = grid.ChildrenOfType<GridViewGroupRow>();

            Box(rows[0]).IsChecked = true;
            Assert.Equal(20, grid.SelectedItems.Count);
            Assert.All(rows, row => Assert.True(Box(row).IsChecked));

            Box(rows[0]).IsChecked = false;
            Assert.Empty(grid.SelectedItems);
            Assert.All(rows, row => Assert.False(Box(row).IsChecked));

            // From an empty selection, checking one row is expected to select just that group's
            // customers and leave the first row's box unchecked.
            Box(rows[20]).IsChecked = true;
            Assert.Equal(rows[20].Group.Items, grid.SelectedItems);
            Assert.False(Box(rows[0]).IsChecked);
        }

        [Fact]
        public void SelectingRowsByHandSetsTheBoxes()
        {
            RadGridView grid = StartGroupedByCityAndName();
            var rows = grid.ChildrenOfType<GridViewGroupRow>();

            foreach (object customer in grid.ItemsSource)
            {
                grid.SelectedItems.Add(customer);
            }

            Assert.All(rows, row => Assert.True(Box(row).IsChecked));

            // Removing one customer of rows[3]'s group unchecks that row and its parent City row,
            // while rows[4], another group, stays checked.
            grid.SelectedItems.Remove(rows[3].Group.Items[0]);
            Assert.False(Box(rows[3]).IsChecked);
            Assert.False(Box(rows[0]).IsChecked);
            Assert.True(Box(rows[4]).IsChecked);

            // Inserting Age at index 1 regroups at once into City, Age and Name levels; the
            // removal below still uses a group from before the regroup, and rows is refetched only
            // after it.
            grid.GroupDescriptors.Insert(1, new GroupDescriptor { Member = "Age" });
            grid.SelectedItems.Remove(rows[4].Group.Items[0]);
            rows = grid.ChildrenOfType<GridViewGroupRow>();
            Assert.True(Box(rows[21]).IsChecked);
            Assert.False(Box(rows[1]).IsChecked);
            Assert.False(Box(rows[0]).IsChecked);
        }

        private static RadGridView StartGroupedByCityAndName()
        {
            var app = new App();
            Plugin.Start(app);
            RadGridView grid = ((MainPage)app.RootVisual).DataGrid;
            grid.GroupDescriptors.Add(new GroupDescriptor { Member = "City" });
            grid.GroupDescriptors.Add(new GroupDescriptor { Member = "Name" });
            // Each Add regroups the grid; the tests' row positions rest on Halifax being the first
            // City group.
            Assert.Equal("Halifax", grid.ChildrenOfType<GridViewGroupRow>()[0].Group.Key);
            return grid;
        }

        private static CheckBox Box(GridViewGroupRow row)
        {
            // ChildrenOfType also reaches nested rows' boxes, but a row's header is added before
            // its nested rows, so First gives the row's own box.
            return row.ChildrenOfType<CheckBox>().First();
        }
    }
}
