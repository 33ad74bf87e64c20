namespace StandClock
{
    /// <summary>
    /// An alarm sound; the title is what the settings file keeps.
    /// </summary>
    public class RingTheme
    {
        public string Title { get; set; }
    }
}
