// Stand-in for Silverlight's one-way data binding and value converters.
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>
    /// Sets a property of its element from the property of the DataContext that the path names, again whenever the
    /// DataContext raises PropertyChanged for that path or a DataContext is set above the element.
    /// </summary>
    public class Binding
    {
        private FrameworkElement _target;
        private PropertyInfo _property;
        private object _source;

        public Binding(string path)
        {
            Path = path;
        }

        public string Path { get; set; }

        public IValueConverter Converter { get; set; }

        internal void Bind(FrameworkElement target, PropertyInfo property)
        {
            _target = target;
            _property = property;
            target.Bindings.Add(this);
            Refresh();
        }

        internal void Refresh()
        {
            object source = _target.DataContext;
            if (source != _source)
            {
                if (_source is INotifyPropertyChanged oldSource)
                    oldSource.PropertyChanged -= OnSourcePropertyChanged;
                if (source is INotifyPropertyChanged newSource)
                    newSource.PropertyChanged += OnSourcePropertyChanged;
                _source = source;
            }
            if (source == null)
                return;
            object value = source.GetType().GetProperty(Path).GetValue(source);
            if (Converter != null)
                value = Converter.Convert(value, _property.PropertyType, null, CultureInfo.CurrentCulture);
            _property.SetValue(_target, value);
        }

        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Path)
                Refresh();
        }
    }
}
