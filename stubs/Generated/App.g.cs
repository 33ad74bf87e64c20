// Stands in for the code that the phone build generates from App.xaml.
using System;
using System.Windows;

namespace StandClock
{
    public partial class App : Application
    {
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            Application.LoadComponent(this, new Uri("/StandClock;component/App.xaml", UriKind.Relative));
        }
    }
}
