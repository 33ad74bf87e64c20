namespace StandClock.ViewModels
{
    /// <summary>
    /// A snooze length in minutes; the title is what the settings file keeps.
    /// </summary>
    public class SnoozeInterval
    {
        public string Title { get; set; }

        public int Interval { get; set; }
    }
}
