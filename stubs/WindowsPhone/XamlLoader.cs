// Stand-in for Silverlight's runtime XAML reader, behind Application.LoadComponent: it builds the elements that an
// embedded XAML file names, sets their properties and wires their events. Layout, fonts and attached properties name
// no member of the stand-in types and are skipped: nothing is laid out or drawn here.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        internal static readonly XNamespace XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// Where the default XAML namespace looks for a type.
        /// </summary>
        private static readonly string[] PresentationNamespaces =
        {
            "System.Windows", "System.Windows.Controls", "System.Windows.Shapes", "System.Windows.Media"
        };

        /// <summary>
        /// Reads the XAML that the URI names ("/Assembly;component/Path.xaml" or "/Path.xaml") from the assembly's resources.
        /// </summary>
        internal static XElement Read(Assembly assembly, Uri uri)
        {
            string path = uri.OriginalString;
            int component = path.IndexOf(";component/", StringComparison.Ordinal);
            string name = component < 0 ? path.TrimStart('/') : path.Substring(component + ";component/".Length);
            using (Stream stream = assembly.GetManifestResourceStream(name) ?? throw new IOException("No XAML resource " + name))
                return XDocument.Load(stream).Root;
        }

        internal static void Load(object component, Uri uri)
        {
            var names = new Dictionary<string, object>();
            Apply(component, Read(component.GetType().Assembly, uri), component, names);
            if (component is FrameworkElement element)
                element.NameScope = names;
        }

        private static void Apply(object target, XElement xml, object component, Dictionary<string, object> names)
        {
            foreach (XAttribute attribute in xml.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = attribute.Name.LocalName;
                if (name == "Name")
                    names[attribute.Value] = target;
                EventInfo eventInfo = target.GetType().GetEvent(name);
                PropertyInfo property = target.GetType().GetProperty(name);
                if (eventInfo != null)
                    eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, component, attribute.Value));
                else if (property != null && property.CanWrite)
                {
                    object value = Convert(attribute.Value, property.PropertyType, target as FrameworkElement);
                    if (value is Binding binding)
                        binding.Bind((FrameworkElement)target, property);
                    else
                        property.SetValue(target, value);
                }
            }

            foreach (XElement child in xml.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    object created = Create(child);
                    if (target is Panel panel)
                        panel.Children.Add((UIElement)created);
                    else
                        target.GetType().GetProperty("Content").SetValue(target, created);
                    Apply(created, child, component, names);
                    continue;
                }

                // A property element: its children go into that collection or dictionary.
                object collection = target.GetType().GetProperty(child.Name.LocalName.Substring(dot + 1))?.GetValue(target);
                // Unlike Silverlight, which can also set a single object through a property
                // element, this stub only adds to an existing collection or dictionary, and skips
                // the children when the property is missing or null.
                foreach (XElement item in collection == null ? Enumerable.Empty<XElement>() : child.Elements())
                {
                    object created = Create(item);
                    if (collection is IDictionary dictionary)
                        dictionary.Add(item.Attribute(XamlNamespace + "Key").Value, created);
                    else
                        ((IList)collection).Add(created);
                    Apply(created, item, component, names);
                }
            }
        }

        /// <summary>
        /// Creates the element's type: clr-namespace:NS;assembly=A names NS.Name in whichever loaded assembly holds it.
        /// </summary>
        private static object Create(XElement xml)
        {
            string xmlNamespace = xml.Name.NamespaceName;
            string[] namespaces = xmlNamespace.StartsWith("clr-namespace:")
                ? new[] { xmlNamespace.Substring("clr-namespace:".Length).Split(';')[0] }
                : PresentationNamespaces;
            Type type = (from assembly in AppDomain.CurrentDomain.GetAssemblies()
                         from ns in namespaces
                         select assembly.GetType(ns + "." + xml.Name.LocalName)).FirstOrDefault(t => t != null);
            return Activator.CreateInstance(type ?? throw new TypeLoadException("Unknown XAML type " + xml.Name));
        }

        private static object Convert(string text, Type type, FrameworkElement element)
        {
            if (text.StartsWith("{StaticResource "))
                return FindResource(element, text.Substring(16, text.Length - 17).Trim());
            // This stub reads only a path and a Converter; other binding settings Silverlight
            // accepts, such as Mode or ConverterParameter, are not understood.
            if (text.StartsWith("{Binding "))
            {
                // {Binding Path} or {Binding Path, Converter={StaticResource Key}}
                string[] parts = text.Substring(9, text.Length - 10).Split(new[] { ',' }, 2);
                var binding = new Binding(parts[0].Trim());
                if (parts.Length > 1)
                    binding.Converter = (IValueConverter)Convert(parts[1].Trim().Substring("Converter=".Length), typeof(IValueConverter), element);
                return binding;
            }
            if (type == typeof(Color))
                return ParseColor(text);
            if (type == typeof(Brush))
                return new SolidColorBrush(ParseColor(text));
            if (type.IsEnum)
                return Enum.Parse(type, text);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A colour as #AARRGGBB or by its name in Colors.
        /// </summary>
        private static Color ParseColor(string text)
        {
            if (!text.StartsWith("#"))
                return (Color)typeof(Colors).GetProperty(text).GetValue(null);
            // Unlike Silverlight, which reads #RRGGBB as opaque, this stub gives six digits alpha
            // 0: #FF0000 yields A=0, R=0xFF, G=0, B=0.
            uint argb = uint.Parse(text.Substring(1), NumberStyles.HexNumber);
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        /// <summary>
        /// Resolves a StaticResource key up the element tree.
        /// </summary>
        private static object FindResource(FrameworkElement element, string key)
        {
            // Unlike Silverlight, which falls back to the application's resources, this stub
            // searches only the element and its parents, then throws.
            for (; element != null; element = element.Parent)
            {
                if (element.Resources.TryGetValue(key, out object value))
                    return value;
            }
            throw new KeyNotFoundException("No resource " + key);
        }
    }
}
