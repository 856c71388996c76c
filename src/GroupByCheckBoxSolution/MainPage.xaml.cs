/*
 * Keeps per-group checkboxes in a grouped Telerik grid in step with the grid's row selection, in
 * both directions. Checking or unchecking a group's checkbox adds or removes every data item
 * beneath that group, recursing through nested groups, and then recomputes all group checkboxes.
 * Any selection change made elsewhere triggers the same recomputation. It walks the visible group
 * rows down to the innermost groups, sets each from its selected-item count, and then derives
 * parent checkboxes from their children. Two boolean flags stop the two directions from
 * re-triggering each other, and Customer2 supplies twenty sample rows.
 */
namespace GroupByCheckBoxSolution
{
    using System;
    using System.Collections.Generic; 
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.GridView;
    using Telerik.Windows.Data;

    public partial class MainPage : UserControl
    {
        // Let's see if we are in the CheckBox click operation
        private bool isInCheckSelectionChanges = false;
        /// <summary>
        /// Set while a group checkbox handler bulk-edits SelectedItems, so each resulting
        /// SelectionChanged skips recomputation and it runs once when the handler ends; the field
        /// above is the reverse guard, set while recomputation writes IsChecked.
        /// </summary>
        private bool isInCheckboxClicked = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainPage"/> class.
        /// </summary>
        public MainPage()
        {
            // The named DataGrid field is assigned by this call, so the column and data setup must
            // come after it.
            this.InitializeComponent();

            // Add a GridViewSelectColumn to selecting the rows
            this.DataGrid.Columns.Add(new GridViewSelectColumn());

            // Some sample data for the grid
            this.DataGrid.ItemsSource = Customer2.GetAll();
        }

        private void grpCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            // Ignores Checked events raised when UpdateStatusOfGroupCheckboxes sets IsChecked;
            // without this, recomputing would re-select whole groups.
            if (this.isInCheckSelectionChanges)
                return;

            this.isInCheckboxClicked = true;

            var cbox = sender as CheckBox;
            // The group row hosting the checkbox carries its group as DataContext.
            var grpRow = cbox.ParentOfType<GridViewGroupRow>();
            var grp = grpRow.DataContext as QueryableCollectionViewGroup;
            this.recursiveCheckSelectBoxes(grp);
            // Runs once here because SelectionChanged skipped it while isInCheckboxClicked was
            // true.
            this.UpdateStatusOfGroupCheckboxes();

            this.isInCheckboxClicked = false;
        }

        private void grpCheckbox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Same guard as the Checked handler; without it, clearing a parent checkbox during
            // recomputation would deselect every item in that group.
            if (this.isInCheckSelectionChanges)
                return;

            this.isInCheckboxClicked = true;

            var cbox = sender as CheckBox;
            var grpRow = cbox.ParentOfType<GridViewGroupRow>();
            var grp = grpRow.DataContext as QueryableCollectionViewGroup;
            this.recursiveUnCheckSelectBoxes(grp);
            this.UpdateStatusOfGroupCheckboxes();
            
            this.isInCheckboxClicked = false;
        }

        private void recursiveCheckSelectBoxes(QueryableCollectionViewGroup group)
        {
            foreach (var item in group.Items)
            {
                // This inner loop runs once per entry of group.Items, so child groups are visited
                // repeatedly; the Contains check below keeps repeat visits from adding an item
                // twice.
                foreach (var childGrp in group.Items.OfType<QueryableCollectionViewGroup>())
                {
                    this.recursiveCheckSelectBoxes(childGrp);
                }

                // Exact type comparison: only entries that are not groups, the data items, go into
                // the selection.
                if (item.GetType() != typeof(QueryableCollectionViewGroup))
                {
                    if (!this.DataGrid.SelectedItems.Contains(item))
                    {
                        this.DataGrid.SelectedItems.Add(item);
                    }
                }
            }
        }

        private void recursiveUnCheckSelectBoxes(QueryableCollectionViewGroup group)
        {
            foreach (var item in group.Items)
            {
                foreach (var childGrp in group.Items.OfType<QueryableCollectionViewGroup>())
                {
                    this.recursiveUnCheckSelectBoxes(childGrp);
                }

                if (item.GetType() != typeof(QueryableCollectionViewGroup))
                {
                    this.DataGrid.SelectedItems.Remove(item);
                }
            }
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // Selection changes from the select column or row clicks refresh the checkboxes; those
            // caused by the group handlers wait for the single refresh at the end.
            if (!this.isInCheckboxClicked)
                this.UpdateStatusOfGroupCheckboxes();
        }

        private void RecursiveUpdateStatusOfGroupCheckboxes(GridViewGroupRow groupRow)
        {
            // ChildrenOfType returns group rows at every depth below this one, so a non-empty
            // result means this group has subgroups, and the ParentGroup test below keeps only the
            // direct children.
            var childrenRows = groupRow.ChildrenOfType<GridViewGroupRow>();

            if (childrenRows.Count > 0)
            {
                foreach (var item in childrenRows)
                {
                    if(item.Group.ParentGroup == groupRow.Group)
                    {
                        this.RecursiveUpdateStatusOfGroupCheckboxes(item);
                    }
                }
            }
            else
            {
                // A group row with no nested group rows is an innermost group whose Items are data
                // items; the first CheckBox found inside it is taken as its header checkbox.
                var checkbox = groupRow.ChildrenOfType<CheckBox>().FirstOrDefault();
                QueryableCollectionViewGroup grp = groupRow.DataContext as QueryableCollectionViewGroup;

                int selectedCount = 0;
                foreach (var item in grp.Items)
                {
                    if (this.DataGrid.SelectedItems.Contains(item))
                    {
                        selectedCount++;
                    }
                }

                // Example: a group of 3 items with 3 selected is checked, with 2 selected it is
                // unchecked; either result is then pushed up to every ancestor.
                if (selectedCount == grp.ItemCount)
                {
                    checkbox.IsChecked = true;
                    this.recursiveCheckOrUncheckParents(groupRow, true);
                }
                else
                {
                    checkbox.IsChecked = false;
                    this.recursiveCheckOrUncheckParents(groupRow, false);
                }
            }
        }

        private void recursiveCheckOrUncheckParents(GridViewGroupRow groupRow, bool doCheck)
        {
            var parent = groupRow.ParentOfType<GridViewGroupRow>();
            if (parent != null)
            {
                var checkbox = parent.ChildrenOfType<CheckBox>().FirstOrDefault();
                // A parent is checked only when doCheck is true and every group row at any depth
                // beneath it is checked, so one unchecked innermost group clears every ancestor.
                checkbox.IsChecked = doCheck && parent.ChildrenOfType<GridViewGroupRow>().All(row => row.ChildrenOfType<CheckBox>().FirstOrDefault().IsChecked == true);

                this.recursiveCheckOrUncheckParents(parent, doCheck);
            }
        }

        private void UpdateStatusOfGroupCheckboxes()
        {
            try
            {
                // Only level-0 rows are starting points; deeper rows are reached through the
                // recursion.
                var topLevelGroupRows = this.DataGrid.ChildrenOfType<GridViewGroupRow>().Where(grp => grp.Level == 0).ToList();
            
                // Set before any IsChecked is written so the Checked and Unchecked handlers ignore
                // the events this raises.
                this.isInCheckSelectionChanges = true;
                if (topLevelGroupRows != null)
                {
                    if (topLevelGroupRows.Count > 0)
                    {
                        // First, walk down the group rows and check the checkboxes
                        foreach (var grprow in topLevelGroupRows)
                        {
                            this.RecursiveUpdateStatusOfGroupCheckboxes(grprow);
                        }
                        
                        // Then walk up the group rows and update the parent checkboxes
                        // Again, only for level 0 group rows!!
                        foreach (var grprow in topLevelGroupRows)
                        {
                            // Second pass: a top-level row with subgroups is checked exactly when
                            // all its direct child group rows are checked, e.g. 2 of 3 checked
                            // leaves it unchecked; a top-level row without subgroups keeps the
                            // value set in the first pass.
                            var innerRows = grprow.ChildrenOfType<GridViewGroupRow>();
                            if (innerRows.Count > 0)
                            {
                                int count = 0, checkedCount = 0;

                                foreach (var grp in innerRows)
                                {
                                    if (grp.Group.ParentGroup == grprow.Group)
                                    {
                                        count++;
                                        var cbox = grp.ChildrenOfType<CheckBox>().FirstOrDefault();
                                        if (cbox.IsChecked == true)
                                            checkedCount++;
                                    }
                                }

                                var topCbox = grprow.ChildrenOfType<CheckBox>().FirstOrDefault();
                                if (checkedCount == count)
                                    topCbox.IsChecked = true;
                                else
                                    topCbox.IsChecked = false;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from the walk are shown in a message box rather than propagated.
                MessageBox.Show(e.Message);
            }


            // Outside the try so the guard is cleared even after an exception; otherwise the group
            // checkbox handlers would keep returning early.
            this.isInCheckSelectionChanges = false;
        }
    }

    public class Customer2
    {
        public int ID { get; set; }

        public int Age { get; set; }

        public int JobCode { get; set; }

        public string Name { get; set; }

        public string City { get; set; }

        /// <summary>
        /// Gets all.
        /// </summary>
        public static IList<Customer2> GetAll()
        {
            // Builds 20 customers: IDs 1 to 20, names "Customer 1" to "Customer 20", JobCode 1001
            // to 1020, with the same age and city for all.
            return (from index in Enumerable.Range(1, 20)
                    select new Customer2()
                    {
                        ID = index,
                        Age = 20,
                        Name = "Customer " + index,
                        JobCode = 1000 + index,
                        City = "Halifax"
                    }).ToList();
        }

        public override string ToString()
        {
            // ID is left out, so for customer 3 this gives "Name: Customer 3, Age: 20, JobCode:
            // 1003" followed by the city.
            return string.Format("Name: {0}, Age: {1}, JobCode: {2}, City: {3}", this.Name, this.Age, this.JobCode, this.City);
        }
    }
}
