// Stand-in for Silverlight's controls, panels and shapes: they hold their content and properties; nothing is laid out or drawn.
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        private UIElement _content;

        public UIElement Content
        {
            get { return _content; }
            set
            {
                ReplaceChild(_content, value);
                _content = value;
            }
        }
    }

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement _owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Unlike Silverlight, which throws when the element already has a parent, this stub adds
        /// it anyway.
        /// </summary>
        protected override void InsertItem(int index, UIElement item)
        {
            _owner.ReplaceChild(null, item);
            base.InsertItem(index, item);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; private set; }

        public Brush Background { get; set; }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }

        public Brush Foreground { get; set; }
    }
}

namespace System.Windows.Shapes
{
    public class Path : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}
