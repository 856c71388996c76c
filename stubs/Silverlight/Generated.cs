// Stand-in for the code that the Silverlight build generates from App.xaml and MainPage.xaml.
namespace GroupByCheckBoxSolution
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using Telerik.Windows.Controls;

    public partial class App
    {
        /// <summary>
        /// Unlike the generated code, neither method here guards against a second call, which loads
        /// the XAML again.
        /// </summary>
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/GroupByCheckBoxSolution;component/SmartGridView/App.xaml", UriKind.Relative));
        }
    }

    public partial class MainPage
    {
        internal Grid LayoutRoot;

        public RadGridView DataGrid;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/GroupByCheckBoxSolution;component/GroupByCheckBoxSolution/MainPage.xaml", UriKind.Relative));
            this.LayoutRoot = (Grid)this.FindName("LayoutRoot");
            this.DataGrid = (RadGridView)this.FindName("DataGrid");
        }
    }
}
