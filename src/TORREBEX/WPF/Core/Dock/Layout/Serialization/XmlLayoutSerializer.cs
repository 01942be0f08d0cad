using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace TORREBEX.WPF.Core.Dock.Layout.Serialization
{
    /// <summary>
    /// Returns the object to show for a restored content, or null to drop that content.
    /// </summary>
    public delegate object LayoutSerializationCallbackHandler(object sender, LayoutSerializationCallbackEventArgs e);

    /// <summary>
    /// Arguments of LayoutSerializationCallback.
    /// </summary>
    public class LayoutSerializationCallbackEventArgs : EventArgs
    {
        public LayoutSerializationCallbackEventArgs(LayoutContent model)
        {
            Model = model;
        }

        /// <summary>
        /// The restored content, without Content.
        /// </summary>
        public LayoutContent Model { get; }
    }

    /// <summary>
    /// Saves a manager's layout to an XML file and restores it.
    /// </summary>
    public class XmlLayoutSerializer
    {
        private readonly DockingManager manager;

        public XmlLayoutSerializer(DockingManager manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Raised for each restored content; the handler returns what it shows.
        /// </summary>
        public event LayoutSerializationCallbackHandler LayoutSerializationCallback;

        /// <summary>
        /// Raised with the old and the new layout before the new one is put on the manager.
        /// </summary>
        public event Action<LayoutRoot, LayoutRoot> DockingManagerLayoutChanging;

        public void Serialize(string filepath)
        {
            using (var writer = new StreamWriter(filepath))
            {
                new XmlSerializer(typeof(LayoutRoot)).Serialize(writer, manager.Layout);
            }
        }

        /// <summary>
        /// Reads the layout, fills each content through LayoutSerializationCallback (a null result
        /// drops the content; a plugin gets the content as its LayoutContent), raises
        /// DockingManagerLayoutChanging and makes the layout the manager's.
        /// </summary>
        public void Deserialize(string filepath)
        {
            LayoutRoot layout;
            using (var reader = new StreamReader(filepath))
            {
                layout = (LayoutRoot)new XmlSerializer(typeof(LayoutRoot)).Deserialize(reader);
            }
            foreach (var content in layout.Descendents().OfType<LayoutContent>().ToList())
            {
                object value = LayoutSerializationCallback?.Invoke(this, new LayoutSerializationCallbackEventArgs(content));
                if (value == null)
                {
                    content.Parent.RemoveChild(content);
                    continue;
                }
                content.Content = value;
                var plugin = value as PluginBase;
                if (plugin != null) plugin.LayoutContent = content;
            }
            layout.CollectGarbage();
            DockingManagerLayoutChanging?.Invoke(manager.Layout, layout);
            manager.Layout = layout;
        }
    }
}
