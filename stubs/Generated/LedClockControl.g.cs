// Stands in for the code that the phone build generates from LedClockControl.xaml.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace StandClock
{
    public partial class LedClockControl : UserControl
    {
        internal Grid LayoutRoot;
        internal StackPanel digitsPanel;
        internal Path bellPath;
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            Application.LoadComponent(this, new Uri("/StandClock;component/LedClockControl.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            digitsPanel = (StackPanel)FindName("digitsPanel");
            bellPath = (Path)FindName("bellPath");
        }
    }
}
