/*
 * Turns a LayoutRoot into XML and back by walking the element tree recursively. WriteRoot writes
 * the main panel, then one list per anchor side, then the floating windows and the hidden
 * anchorables; ReadRoot sends each top-level child to the matching list by its tag name.
 * ReadElement rebuilds each element from its tag name, restores its children before its
 * attributes, and stores a content's plugin names as its Tag. PersistedProperties picks the
 * attribute properties for both directions, so writing and reading agree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace TORREBEX.WPF.Core.Dock.Layout.Serialization
{
    /// <summary>
    /// The XML form of a layout. Each element is written under its type name (LayoutPanel,
    /// LayoutDocumentPane, LayoutAnchorable, ...) with its children inside and, as attributes, its
    /// public settable properties that convert to text and are not marked XmlIgnore; contents also
    /// get DllName and ClassFullName. The root adds LeftSide, TopSide, RightSide, BottomSide,
    /// FloatingWindows and Hidden lists.
    /// </summary>
    internal static class LayoutXml
    {
        private const string FloatingWindowsName = "FloatingWindows";
        private const string HiddenName = "Hidden";
        private const string DllNameName = "DllName";
        private const string ClassFullNameName = "ClassFullName";

        internal static void WriteRoot(LayoutRoot root, XmlWriter writer)
        {
            WriteElement(writer, root.RootPanel);
            // The list name is the edge plus "Side", e.g. Left gives "LeftSide"; ReadRoot builds
            // the same string to find the side again. Side itself is internal, so GetProperties
            // never returns it and it is not written as an attribute.
            foreach (var side in root.Children.OfType<LayoutAnchorSide>()) WriteList(writer, side.Side + "Side", side.Children);
            WriteList(writer, FloatingWindowsName, root.FloatingWindows);
            WriteList(writer, HiddenName, root.Hidden);
        }

        internal static void ReadRoot(LayoutRoot root, XmlReader reader)
        {
            // The reader starts on the root's own start tag, and ReadList consumes it through the
            // end tag.
            ReadList(reader, () =>
            {
                string name = reader.LocalName;
                var side = root.Children.OfType<LayoutAnchorSide>().FirstOrDefault(s => s.Side + "Side" == name);
                if (side != null)
                    ReadList(reader, () => side.Children.Add((LayoutAnchorGroup)ReadElement(reader)));
                else if (name == FloatingWindowsName)
                    ReadList(reader, () => root.FloatingWindows.Add((LayoutFloatingWindow)ReadElement(reader)));
                else if (name == HiddenName)
                    ReadList(reader, () => root.Hidden.Add((LayoutAnchorable)ReadElement(reader)));
                else
                    root.RootPanel = (LayoutPanel)ReadElement(reader);
            });
        }

        private static void WriteList(XmlWriter writer, string name, IEnumerable elements)
        {
            writer.WriteStartElement(name);
            foreach (ILayoutElement element in elements) WriteElement(writer, element);
            writer.WriteEndElement();
        }

        private static void WriteElement(XmlWriter writer, ILayoutElement element)
        {
            // The tag is the runtime type's short name, e.g. LayoutAnchorablePaneGroup;
            // ReadElement maps it back within LayoutRoot's namespace.
            writer.WriteStartElement(element.GetType().Name);
            foreach (var property in PersistedProperties(element.GetType()))
            {
                object value = property.GetValue(element);
                // Null values are left out; invariant text keeps numbers independent of culture,
                // e.g. 120.5 stays "120.5".
                if (value != null) writer.WriteAttributeString(property.Name, Converter(property).ConvertToInvariantString(value));
            }
            var content = element as LayoutContent;
            if (content != null)
            {
                var info = content.GetPluginInfo();
                writer.WriteAttributeString(DllNameName, info.DllName);
                writer.WriteAttributeString(ClassFullNameName, info.ClassFullName);
            }
            var container = element as ILayoutContainer;
            if (container != null)
            {
                foreach (var child in container.Children) WriteElement(writer, child);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the element under the reader, its children first and then its attributes, so a
        /// pane's selected index applies to its restored tabs.
        /// </summary>
        private static ILayoutElement ReadElement(XmlReader reader)
        {
            // Passing true makes an unknown tag name throw instead of returning null, which fails
            // the whole read.
            var type = typeof(LayoutRoot).Assembly.GetType(typeof(LayoutRoot).Namespace + "." + reader.LocalName, true);
            var element = (ILayoutElement)Activator.CreateInstance(type);
            var attributes = new Dictionary<string, string>();
            while (reader.MoveToNextAttribute()) attributes[reader.LocalName] = reader.Value;
            // Returns to the element node so ReadList can check IsEmptyElement and read the start
            // tag.
            reader.MoveToElement();
            ReadList(reader, () => AddChild(element, ReadElement(reader)));
            string value;
            foreach (var property in PersistedProperties(type))
            {
                // A property with no attribute keeps its default, e.g. DockWidth stays one star.
                if (attributes.TryGetValue(property.Name, out value)) property.SetValue(element, Converter(property).ConvertFromInvariantString(value));
            }
            var content = element as LayoutContent;
            if (content != null)
            {
                var info = new ExtenInfo();
                // Missing names leave those ExtenInfo fields at their defaults.
                if (attributes.TryGetValue(DllNameName, out value)) info.DllName = value;
                if (attributes.TryGetValue(ClassFullNameName, out value)) info.ClassFullName = value;
                content.Tag = info;
            }
            return element;
        }

        private static void AddChild(ILayoutElement parent, ILayoutElement child)
        {
            // Children of a group are appended in file order; the other parent read here is the
            // anchorable floating window, whose single child becomes its RootPanel.
            var group = parent as ILayoutGroup;
            if (group != null)
                group.InsertChildAt(group.ChildrenCount, child);
            else
                ((LayoutAnchorableFloatingWindow)parent).RootPanel = (LayoutAnchorablePaneGroup)child;
        }

        /// <summary>
        /// Reads past the start tag, calls readChild for each child element and reads the end tag.
        /// </summary>
        private static void ReadList(XmlReader reader, Action readChild)
        {
            // Must be read before ReadStartElement; an empty tag such as <Hidden/> has no end tag
            // for ReadEndElement to consume.
            bool empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (empty) return;
            while (reader.MoveToContent() == XmlNodeType.Element) readChild();
            reader.ReadEndElement();
        }

        private static IEnumerable<PropertyInfo> PersistedProperties(Type type)
        {
            // Parent, Root and ActualWidth drop out here: a setter is required, XmlIgnore
            // excludes, and the type must convert from text.
            return type.GetProperties().Where(p => p.GetSetMethod() != null && !p.IsDefined(typeof(XmlIgnoreAttribute), true)
                && Converter(p).CanConvertFrom(typeof(string)));
        }

        private static TypeConverter Converter(PropertyInfo property)
        {
            return TypeDescriptor.GetConverter(property.PropertyType);
        }
    }
}
