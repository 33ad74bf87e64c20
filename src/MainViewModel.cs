/*
 * Holds the clock's display state and user preferences for data binding. Assigning Time fans out
 * into the formatted Hours, Minutes, Seconds, AmPm and Date, and into the seven one-hot day flags,
 * each of which raises PropertyChanged only when its value really changes. LoadData fills fixed
 * lists of clock themes, ring themes and snooze intervals. It then loads the shared AppSettings
 * singleton from the XML settings file, or writes defaults when that file is missing, and maps the
 * stored titles and strings back onto properties. SaveData reverses that mapping and rewrites the
 * file, so it needs the three Current… selections to be non-null first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace StandClock
{
    public class MainViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// This is the process-wide singleton, so any other holder of AppSettings.GetSettings reads
        /// and overwrites the same keys.
        /// </summary>
        private readonly AppSettings _appSettings = AppSettings.GetSettings();
        private System.Windows.Media.SolidColorBrush _bgSolidColorBrush;
        private DateTime _alarmTime = DateTime.Now;

        private string _ampm = "";
        private System.Windows.Media.Color _backlightColor = Colors.Green;
        private ClockTheme _currentClockTheme;
        private ViewModels.SnoozeInterval _currentSnoozeInterval;
        private RingTheme _currentRingTheme;
        private string _date = "";
        /// <summary>
        /// -1 is outside 1–7, so all seven day flags stay false until Time first changes. It also
        /// makes sure the first real day number counts as a change.
        /// </summary>
        private int _dayNumber = -1;
        private Brush _fgBrush;
        private bool _flashLightEnabled;
        private System.Windows.Media.Color _foreColor = Colors.Green;
        /// <summary>
        /// Hours, Minutes and Seconds start from their own reading of the clock, in 12-hour form
        /// for Hours. They are reformatted only when Time is given a value that differs from _time.
        /// </summary>
        private string _hours = DateTime.Now.ToString("hh");
        private System.Windows.Media.Color _infoButtonColor = Colors.White;
        private bool _is1;
        private bool _is2;
        private bool _is24Hours = true;
        private bool _is3;
        private bool _is4;
        private bool _is5;
        private bool _is6;
        private bool _is7;
        private bool _isAlarmEnabled;
        private bool _isAlarmPlaying;
        private string _minutes = DateTime.Now.Minute.ToString("00");
        private string _seconds = DateTime.Now.Second.ToString("00");
        private bool _showSeconds = true;
        private bool _showDate = true;
        private bool _showSecondsFlip = true;
        private DateTime _time = DateTime.Now;
        private bool _isSnoozeMode = false;
        /// <summary>
        /// This is a plain field, so changing it raises no notification.
        /// </summary>
        public int SnoozeCount = 0;

        // Constructor
        public MainViewModel()
        {
            // The lists start empty, and LoadData appends to them without clearing. App guards
            // with IsDataLoaded so the items aren't added twice.
            Themes = new List<ClockTheme>();
            SnoozeIntervals = new List<ViewModels.SnoozeInterval>();
            RingThemes = new List<RingTheme>();

            IsDataLoaded = false;
            // Is24Hours still holds its default of true here, so this first formatting uses the
            // 24-hour form.
            Time = DateTime.Now;
        }

        public List<ClockTheme> Themes { get; private set; }
        public List<ViewModels.SnoozeInterval> SnoozeIntervals { get; private set; }
        public List<RingTheme> RingThemes { get; private set; }
        /// <summary>
        /// The scale of the LED digits; MainPage sets it to 1 before LedClockControl reads it.
        /// </summary>
        public double LedTransform { get; set; }

        /// <summary>
        /// Like every setter here except IsSnoozeMode, it stores and notifies only on a change. For
        /// brushes that test compares references, so a new brush instance with the same colour
        /// still notifies.
        /// </summary>
        public Brush FgBrush
        {
            get { return _fgBrush; }
            set
            {
                if (value != _fgBrush)
                {
                    _fgBrush = value;
                    NotifyPropertyChanged("FgBrush");
                }
            }
        }

        public string Date
        {
            get { return _date; }
            set
            {
                if (value != _date)
                {
                    _date = value;
                    NotifyPropertyChanged("Date");
                }
            }
        }

        public SolidColorBrush BgSolidColorBrush
        {
            get { return _bgSolidColorBrush; }
            set
            {
                if (value != _bgSolidColorBrush)
                {
                    _bgSolidColorBrush = value;
                    NotifyPropertyChanged("BgSolidColorBrush");
                }
            }
        }

        /// <summary>
        /// Example: 14:05:09 on a Sunday with Is24Hours true gives Hours "14", AmPm "", Minutes
        /// "05", Seconds "09" and DayNumber 7. With Is24Hours false, Hours is "02" and AmPm holds
        /// the culture's afternoon designator.
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
            set
            {
                if (value != _time)
                {
                    _time = value;

                    // Is24Hours is read only at this point. Toggling it alone leaves Hours and
                    // AmPm in the old format until Time next changes.
                    if (Is24Hours)
                    {
                        Hours = _time.ToString("HH");
                        AmPm = string.Empty;
                    }
                    else
                    {
                        Hours = _time.ToString("hh");
                        AmPm = _time.ToString("tt");
                    }

                    // Formats as the abbreviated weekday, day and abbreviated month, upper-cased.
                    // The names depend on the current culture.
                    Date = _time.ToString("ddd, d MMM").ToUpper();
                    Minutes = _time.Minute.ToString("00");
                    Seconds = _time.Second.ToString("00");
                    // DayOfWeek counts from Sunday = 0, but the LED's day row runs MON (1) to SUN (7).
                    DayNumber = _time.DayOfWeek == DayOfWeek.Sunday ? 7 : (int) _time.DayOfWeek;

                    // Time is announced last, after all of its derived properties are updated.
                    NotifyPropertyChanged("Time");
                }
            }
        }

        public System.Windows.Media.Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                if (value != _foreColor)
                {
                    _foreColor = value;
                    NotifyPropertyChanged("ForeColor");
                }                
            }
        }

        /// <summary>
        /// SaveData stores only the short time string. After a reload, AlarmTime therefore holds
        /// the load day's date, with the seconds dropped.
        /// </summary>
        public DateTime AlarmTime
        {
            get { return _alarmTime; }
            set
            {
                if (value != _alarmTime)
                {
                    _alarmTime = value;
                    NotifyPropertyChanged("AlarmTime");
                }
            }
        }

        public System.Windows.Media.Color BacklightColor
        {
            get { return _backlightColor; }
            set
            {
                if (value != _backlightColor)
                {
                    _backlightColor = value;
                    NotifyPropertyChanged("BacklightColor");
                }
            }
        }

        public System.Windows.Media.Color InfoButtonColor
        {
            get { return _infoButtonColor; }
            set
            {
                if (value != _infoButtonColor)
                {
                    _infoButtonColor = value;
                    NotifyPropertyChanged("InfoButtonColor");
                }
            }
        }

        public ClockTheme CurrentClockTheme
        {
            get { return _currentClockTheme; }
            set
            {
                if (value != _currentClockTheme)
                {
                    _currentClockTheme = value;
                    NotifyPropertyChanged("CurrentClockTheme");
                }
            }
        }

        public RingTheme CurrentRingTheme
        {
            get { return _currentRingTheme; }
            set
            {
                if (value != _currentRingTheme)
                {
                    _currentRingTheme = value;
                    NotifyPropertyChanged("CurrentRingTheme");
                }
            }
        }

        public ViewModels.SnoozeInterval CurrentSnoozeInterval
        {
            get { return _currentSnoozeInterval; }
            set
            {
                if (value != _currentSnoozeInterval)
                {
                    _currentSnoozeInterval = value;
                    NotifyPropertyChanged("CurrentSnoozeInterval");
                }
            }
        }

        public string Hours
        {
            get { return _hours; }
            set
            {
                if (value != _hours)
                {
                    _hours = value;
                    NotifyPropertyChanged("Hours");
                }
            }
        }

        public string Minutes
        {
            get { return _minutes; }
            set
            {
                if (value != _minutes)
                {
                    _minutes = value;
                    NotifyPropertyChanged("Minutes");
                }
            }
        }

        public string Seconds
        {
            get { return _seconds; }
            set
            {
                if (value != _seconds)
                {
                    _seconds = value;
                    NotifyPropertyChanged("Seconds");
                }
            }
        }

        /// <summary>
        /// Example: setting 3 makes Is3 true and the rest false. Any value outside 1–7 leaves all
        /// seven flags false.
        /// </summary>
        public int DayNumber
        {
            get { return _dayNumber; }
            set
            {
                if (value != _dayNumber)
                {
                    _dayNumber = value;
                    // Each flag's setter notifies only when it flips, so moving from day 2 to day
                    // 3 raises just Is2 and Is3.
                    Is1 = _dayNumber == 1;
                    Is2 = _dayNumber == 2;
                    Is3 = _dayNumber == 3;
                    Is4 = _dayNumber == 4;
                    Is5 = _dayNumber == 5;
                    Is6 = _dayNumber == 6;
                    Is7 = _dayNumber == 7;
                    NotifyPropertyChanged("DayNumber");
                }
            }
        }

        public string AmPm
        {
            get { return _ampm; }
            set
            {
                if (value != _ampm)
                {
                    _ampm = value;
                    NotifyPropertyChanged("AmPm");
                }
            }
        }

        public bool ShowSeconds
        {
            get { return _showSeconds; }
            set
            {
                if (value != _showSeconds)
                {
                    _showSeconds = value;
                    NotifyPropertyChanged("ShowSeconds");
                }
            }
        }

        public bool ShowDate
        {
            get { return _showDate; }
            set
            {
                if (value != _showDate)
                {
                    _showDate = value;
                    NotifyPropertyChanged("ShowDate");
                }
            }
        }

        public bool FlashLightEnabled
        {
            get { return _flashLightEnabled; }
            set
            {
                if (value != _flashLightEnabled)
                {
                    _flashLightEnabled = value;
                    NotifyPropertyChanged("FlashLightEnabled");
                }
            }            
        }

        public bool ShowSecondsFlip
        {
            get { return _showSecondsFlip; }
            set
            {
                if (value != _showSecondsFlip)
                {
                    _showSecondsFlip = value;
                    NotifyPropertyChanged("ShowSecondsFlip");
                }
            }
        }

        /// <summary>
        /// This doesn't reformat Hours; the new format shows up only after the next change to Time.
        /// </summary>
        public bool Is24Hours
        {
            get { return _is24Hours; }
            set
            {
                if (value != _is24Hours)
                {
                    _is24Hours = value;
                    NotifyPropertyChanged("Is24Hours");
                }
            }
        }

        public bool IsAlarmEnabled
        {
            get { return _isAlarmEnabled; }
            set
            {
                if (value != _isAlarmEnabled)
                {
                    _isAlarmEnabled = value;
                    NotifyPropertyChanged("IsAlarmEnabled");
                }
            }
        }

        public bool IsAlarmPlaying
        {
            get { return _isAlarmPlaying; }
            set
            {
                if (value != _isAlarmPlaying)
                {
                    _isAlarmPlaying = value;
                    NotifyPropertyChanged("IsAlarmPlaying");
                }
            }
        }           

        public bool Is1
        {
            get { return _is1; }
            set
            {
                if (value != _is1)
                {
                    _is1 = value;
                    NotifyPropertyChanged("Is1");
                }
            }
        }

        public bool Is2
        {
            get { return _is2; }
            set
            {
                if (value != _is2)
                {
                    _is2 = value;
                    NotifyPropertyChanged("Is2");
                }
            }
        }

        public bool Is3
        {
            get { return _is3; }
            set
            {
                if (value != _is3)
                {
                    _is3 = value;
                    NotifyPropertyChanged("Is3");
                }
            }
        }

        public bool Is4
        {
            get { return _is4; }
            set
            {
                if (value != _is4)
                {
                    _is4 = value;
                    NotifyPropertyChanged("Is4");
                }
            }
        }

        public bool Is5
        {
            get { return _is5; }
            set
            {
                if (value != _is5)
                {
                    _is5 = value;
                    NotifyPropertyChanged("Is5");
                }
            }
        }

        public bool Is6
        {
            get { return _is6; }
            set
            {
                if (value != _is6)
                {
                    _is6 = value;
                    NotifyPropertyChanged("Is6");
                }
            }
        }

        public bool Is7
        {
            get { return _is7; }
            set
            {
                if (value != _is7)
                {
                    _is7 = value;
                    NotifyPropertyChanged("Is7");
                }
            }
        }

        /// <summary>
        /// Becomes true only at the end of LoadData, so it stays false if any parse there throws.
        /// </summary>
        public bool IsDataLoaded { get; private set; }

        /// <summary>
        /// Unlike the other properties, this setter raises no PropertyChanged, so bindings won't
        /// refresh when it changes.
        /// </summary>
        public bool IsSnoozeMode {
            get { return _isSnoozeMode; }
            set
            {
                _isSnoozeMode = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Cargamos los datos y los ponemos en las listas.
        /// </summary>
        public void LoadData()
        {
            #region Clock themes

            // Titles double as the values saved under "Theme", "RingTheme" and "SnoozeInterval".
            // Renaming a title stops saved choices from matching, and the first entry stays
            // selected.
            Themes.Add(new ClockTheme
                       {
                           Title = "LCD 绿色"
                       });
            Themes.Add(new ClockTheme
                       {
                           Title = "LCD 黑蓝"
                       });

            #endregion

            #region Ring themes

            RingThemes.Add(new RingTheme
                           {
                               Title = "Classic"
                           });
            RingThemes.Add(new RingTheme
                           {
                               Title = "Cuckoo"
                           });
            RingThemes.Add(new RingTheme
                           {
                               Title = "Digital"
                           });
            RingThemes.Add(new RingTheme
                           {
                               Title = "Electronic"
                           });
            RingThemes.Add(new RingTheme
                           {
                               Title = "High Tone"
                           });
            RingThemes.Add(new RingTheme
                           {
                               Title = "Old Clock"
                           });
            RingThemes.Add(new RingTheme
                           {
                               Title = "School Bell"
                           });

            // First entries are preselected so that a saved title matching nothing still leaves a
            // non-null choice for SaveData.
            CurrentRingTheme = RingThemes[0];

            #endregion

            #region Snooze themes

            SnoozeIntervals.Add(new ViewModels.SnoozeInterval
                                {
                                    Title = "2 Minutes",
                                    Interval = 2
                                });
            SnoozeIntervals.Add(new ViewModels.SnoozeInterval
                                {
                                    Title = "5 Minutes",
                                    Interval = 5
                                });
            SnoozeIntervals.Add(new ViewModels.SnoozeInterval
                                {
                                    Title = "10 Minutes",
                                    Interval = 10
                                });
            SnoozeIntervals.Add(new ViewModels.SnoozeInterval
                                {
                                    Title = "15 Minutes",
                                    Interval = 15
                                });
            SnoozeIntervals.Add(new ViewModels.SnoozeInterval
                                {
                                    Title = "30 Minutes",
                                    Interval = 30
                                });
            // This entry uses -1 as its interval, unlike the positive minute counts above.
            SnoozeIntervals.Add(new ViewModels.SnoozeInterval
                                {
                                    Title = "Never",
                                    Interval = -1
                                });

            CurrentSnoozeInterval = SnoozeIntervals[0];

            #endregion

            CurrentClockTheme = Themes[0];

            // ReadConfig clears the store first and returns false only when the file doesn't
            // exist. Add throws on an existing key, but the store has just been emptied.
            if (!_appSettings.ReadConfig("Settings1.1.1.xml"))
            {
                _appSettings.Add("RingTheme", "Old Clock");
                _appSettings.Add("SnoozeInterval", "Never");
                _appSettings.Add("Theme", "LCD 黑蓝");
                _appSettings.Add("ShowSeconds", "true");
                _appSettings.Add("ShowDate", "true");
                _appSettings.Add("Is24HoursClock", "true");
                _appSettings.Add("IsAlarmEnabled", "false");
                // The short time string follows the current culture, and DateTime.Parse below
                // reads it back with that culture.
                _appSettings.Add("AlarmTime", DateTime.Now.ToShortTimeString());
                _appSettings.WriteConfig("Settings1.1.1.xml");
            }

            // The first-run defaults above are applied the same way as values read from the file.
            foreach (ClockTheme theme in Themes)
            {
                // The indexer returns an empty string for an absent key. That matches no title, so
                // the preselected entry stays.
                if (theme.Title == _appSettings["Theme"])
                {
                    CurrentClockTheme = theme;
                    break;
                }
            }

            foreach (ViewModels.SnoozeInterval snoozeInterval in SnoozeIntervals)
            {
                if (snoozeInterval.Title == _appSettings["SnoozeInterval"])
                {
                    CurrentSnoozeInterval = snoozeInterval;
                    break;
                }
            }

            foreach (RingTheme ringTheme in RingThemes)
            {
                if (ringTheme.Title == _appSettings["RingTheme"])
                {
                    CurrentRingTheme = ringTheme;
                    break;
                }
            }

            // bool.Parse ignores case, so it reads both "true" from the defaults and "True" from
            // SaveData. It throws FormatException when a key is absent (empty string) or holds
            // other text.
            Is24Hours = bool.Parse(_appSettings["Is24HoursClock"]);
            ShowSeconds = bool.Parse(_appSettings["ShowSeconds"]);
            ShowDate = bool.Parse(_appSettings["ShowDate"]);
            IsAlarmEnabled = bool.Parse(_appSettings["IsAlarmEnabled"]);
            // A time-only string parses to the current day's date at that time.
            AlarmTime = DateTime.Parse(_appSettings["AlarmTime"]);

            IsDataLoaded = true;
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            // Copying to a local keeps the null check and the call on the same delegate, even if
            // the last subscriber detaches in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Dereferences CurrentClockTheme, CurrentRingTheme and CurrentSnoozeInterval, which are
        /// null until LoadData or a caller sets them. App calls this on deactivation and on
        /// closing.
        /// </summary>
        public void SaveData()
        {
            _appSettings["Theme"] = CurrentClockTheme.Title;
            _appSettings["RingTheme"] = CurrentRingTheme.Title;
            _appSettings["SnoozeInterval"] = CurrentSnoozeInterval.Title;
            // bool.ToString writes "True" or "False", which bool.Parse in LoadData accepts.
            _appSettings["Is24HoursClock"] = Is24Hours.ToString();
            _appSettings["ShowSeconds"] = ShowSeconds.ToString();
            _appSettings["ShowDate"] = ShowDate.ToString();
            _appSettings["IsAlarmEnabled"] = IsAlarmEnabled.ToString();
            _appSettings["AlarmTime"] = AlarmTime.ToShortTimeString();
            // WriteConfig deletes any existing file and writes every key in the store, including
            // any key other code added to the shared singleton.
            _appSettings.WriteConfig("Settings1.1.1.xml");
        }
    }
}
