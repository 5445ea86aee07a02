// Stand-in for ArcObjects and ArcMap, not the real program: the ArcMap application, its
// document and view, the base classes of commands and toolbars, and the component categories,
// all in memory.
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.Framework
{
    public interface IApplication
    {
        object Document { get; }
    }
}

namespace ESRI.ArcGIS.ArcMapUI
{
    public interface IMxApplication
    {
    }

    public interface IMxDocument
    {
        IActiveView ActiveView { get; }
        IActiveView ActivatedView { get; }
        void UpdateContents();
    }

    public class MxDocument : IMxDocument
    {
        public MxDocument(Map map) { ActiveView = map; }
        public IActiveView ActiveView { get; }
        public IActiveView ActivatedView { get { return ActiveView; } }
        public void UpdateContents() { }
    }

    /// <summary>ArcMap, showing one map.</summary>
    public class MxApplication : IApplication, IMxApplication
    {
        public MxApplication(Map map) { Document = new MxDocument(map); }
        public object Document { get; }
    }
}

namespace ESRI.ArcGIS.ADF.BaseClasses
{
    /// <summary>Keeps what the command sets, for the host to read.</summary>
    public abstract class BaseCommand
    {
        protected string m_category;
        protected string m_caption;
        protected string m_message;
        protected string m_toolTip;
        protected string m_name;
        protected object m_bitmap;
        protected bool m_enabled = true;

        public string Category { get { return m_category; } }
        public string Caption { get { return m_caption; } }
        public string Message { get { return m_message; } }
        public string Tooltip { get { return m_toolTip; } }
        public string Name { get { return m_name; } }
        public bool Enabled { get { return m_enabled; } }

        public abstract void OnCreate(object hook);
        public abstract void OnClick();
    }

    /// <summary>Keeps the ProgIds of its items, for the host to resolve.</summary>
    public abstract class BaseToolbar
    {
        private readonly List<string> items = new List<string>();

        public IEnumerable<string> Items { get { return items; } }
        public abstract string Caption { get; }
        public abstract string Name { get; }

        protected void AddItem(string progId) { items.Add(progId); }
    }
}

namespace ESRI.ArcGIS.ADF.CATIDs
{
    /// <summary>A component category: the CLSID keys registered in it, for the host to read.</summary>
    public abstract class ComponentCategory<T>
    {
        public static readonly List<string> Keys = new List<string>();

        public static void Register(string regKey) { Keys.Add(regKey); }
        public static void Unregister(string regKey) { Keys.Remove(regKey); }
    }

    public sealed class MxCommands : ComponentCategory<MxCommands>
    {
    }

    public sealed class MxCommandBars : ComponentCategory<MxCommandBars>
    {
    }
}
