namespace StandClock
{
    /// <summary>
    /// A look of the clock face; the title is what the settings file keeps.
    /// </summary>
    public class ClockTheme
    {
        public string Title { get; set; }
    }
}
