// Stand-in for ArcObjects and ArcMap, not the real library: the map, its layers and the
// unique-value renderer, kept in memory. Nothing is drawn.
using System.Collections.Generic;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    /// <summary>
    /// Layers here get their name, and a feature layer its feature class, only when they are
    /// constructed, whereas in ArcObjects ILayer.Name and IFeatureLayer.FeatureClass are settable
    /// properties of layers made with no arguments; the renderer stores the headings AddValue
    /// receives but has no member that returns them.
    /// </summary>
    public interface ILayer
    {
        string Name { get; }
    }

    public interface IGroupLayer
    {
    }

    public interface ICompositeLayer
    {
        int Count { get; }
        ILayer get_Layer(int index);
    }

    public interface IFeatureLayer : ILayer
    {
        IFeatureClass FeatureClass { get; }
    }

    public interface IFeatureSelection
    {
        ISelectionSet SelectionSet { get; }
    }

    public interface IFeatureRenderer
    {
    }

    public interface IGeoFeatureLayer
    {
        IFeatureRenderer Renderer { get; set; }
        string DisplayField { get; set; }
        UID RendererPropertyPageClassID { get; set; }
    }

    public interface IMap
    {
        int LayerCount { get; }
        ILayer get_Layer(int index);
    }

    public interface IActiveView
    {
        IMap FocusMap { get; }
        void ContentsChanged();
        void Refresh();
    }

    public interface IUniqueValueRenderer
    {
        int FieldCount { get; set; }
        string get_Field(int index);
        void set_Field(int index, string field);
        void set_FieldType(int index, bool isString);
        ISymbol DefaultSymbol { get; set; }
        bool UseDefaultSymbol { get; set; }
        string ColorScheme { get; set; }
        int ValueCount { get; }
        string get_Value(int index);
        void AddValue(string value, string heading, ISymbol symbol);
        string get_Label(string value);
        void set_Label(string value, string label);
        ISymbol get_Symbol(string value);
        void set_Symbol(string value, ISymbol symbol);
    }

    /// <summary>The map, which is also the view that shows it.</summary>
    public class Map : IMap, IActiveView
    {
        private readonly List<ILayer> layers = new List<ILayer>();

        public void AddLayer(ILayer layer) { layers.Add(layer); }
        public int LayerCount { get { return layers.Count; } }
        public ILayer get_Layer(int index) { return layers[index]; }
        public IMap FocusMap { get { return this; } }
        /// <summary>
        /// ContentsChanged and Refresh do nothing here, whereas ArcMap updates its table of
        /// contents and redraws the view when they are called.
        /// </summary>
        public void ContentsChanged() { }
        public void Refresh() { }
    }

    public class GroupLayer : ILayer, IGroupLayer, ICompositeLayer
    {
        private readonly List<ILayer> layers = new List<ILayer>();

        public GroupLayer(string name) { Name = name; }
        public string Name { get; }
        public void Add(ILayer layer) { layers.Add(layer); }
        public int Count { get { return layers.Count; } }
        public ILayer get_Layer(int index) { return layers[index]; }
    }

    public class FeatureLayer : IFeatureLayer, IFeatureSelection, IGeoFeatureLayer
    {
        public FeatureLayer(string name, FeatureClass featureClass)
        {
            Name = name;
            FeatureClass = featureClass;
            SelectionSet = new SelectionSet(featureClass);
        }

        public string Name { get; }
        public IFeatureClass FeatureClass { get; }
        public ISelectionSet SelectionSet { get; }
        public IFeatureRenderer Renderer { get; set; }
        public string DisplayField { get; set; }
        public UID RendererPropertyPageClassID { get; set; }
    }

    /// <summary>Keeps its values in the order added, each with its heading, label and symbol.</summary>
    public class UniqueValueRendererClass : IUniqueValueRenderer, IFeatureRenderer
    {
        private readonly List<string> values = new List<string>();
        private readonly Dictionary<string, string> headings = new Dictionary<string, string>();
        private readonly Dictionary<string, string> labels = new Dictionary<string, string>();
        private readonly Dictionary<string, ISymbol> symbols = new Dictionary<string, ISymbol>();
        private string[] fields = new string[0];
        private bool[] fieldTypes = new bool[0];

        public int FieldCount
        {
            get { return fields.Length; }
            set { fields = new string[value]; fieldTypes = new bool[value]; }
        }

        public string get_Field(int index) { return fields[index]; }
        public void set_Field(int index, string field) { fields[index] = field; }
        public void set_FieldType(int index, bool isString) { fieldTypes[index] = isString; }
        public ISymbol DefaultSymbol { get; set; }
        public bool UseDefaultSymbol { get; set; }
        public string ColorScheme { get; set; }
        public int ValueCount { get { return values.Count; } }
        public string get_Value(int index) { return values[index]; }
        public string get_Label(string value) { return labels[value]; }
        public void set_Label(string value, string label) { labels[value] = label; }
        public ISymbol get_Symbol(string value) { return symbols[value]; }
        public void set_Symbol(string value, ISymbol symbol) { symbols[value] = symbol; }

        public void AddValue(string value, string heading, ISymbol symbol)
        {
            values.Add(value);
            headings[value] = heading;
            symbols[value] = symbol;
        }
    }
}
