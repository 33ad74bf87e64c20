using System;
using System.Windows.Threading;
using Microsoft.Phone.Controls;

namespace StandClock
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// The first page: one LED clock bound to App.ViewModel, whose Time a one-second timer keeps current.
        /// </summary>
        public MainPage()
        {
            // LedClockControl scales its digits by LedTransform when it is created.
            App.ViewModel.LedTransform = 1;
            InitializeComponent();
            DataContext = App.ViewModel;

            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            timer.Tick += (sender, e) => App.ViewModel.Time = DateTime.Now;
            timer.Start();
        }
    }
}
