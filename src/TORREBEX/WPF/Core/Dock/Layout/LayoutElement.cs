using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace TORREBEX.WPF.Core.Dock.Layout
{
    /// <summary>
    /// Base of every layout element: the parent link, the root and change notification.
    /// </summary>
    public abstract class LayoutElement : ILayoutElement, INotifyPropertyChanged
    {
        private ILayoutContainer parent;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The container holding the element. Setting a group appends the element to its children
        /// (taking it from its old parent); setting null removes it.
        /// </summary>
        [XmlIgnore]
        public ILayoutContainer Parent
        {
            get { return parent; }
            set
            {
                if (parent == value) return;
                if (value == null)
                    parent.RemoveChild(this);
                else
                    ((ILayoutGroup)value).InsertChildAt(value.ChildrenCount, this);
            }
        }

        /// <summary>
        /// The top of the parent chain when it is a root, otherwise null.
        /// </summary>
        public ILayoutRoot Root
        {
            get
            {
                ILayoutElement element = this;
                while (element.Parent != null) element = element.Parent;
                return element as ILayoutRoot;
            }
        }

        /// <summary>
        /// Sets the link only; the containers' child collections call this.
        /// </summary>
        internal void SetParent(ILayoutContainer value)
        {
            parent = value;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and notifies when it differs from the current one.
        /// </summary>
        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            RaisePropertyChanged(propertyName);
        }
    }
}
