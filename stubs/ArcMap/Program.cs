// Stand-in for ArcMap, not the real program. It loads a map from a folder of CSV files, does
// what regasm does for the add-in (its register functions), then what ArcMap does: creates the
// toolbars registered in MxCommandBars and their commands, and clicks each enabled command once.
// When the dialog has closed it prints the layers, and it ends by unregistering the add-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;

namespace ArcMap
{
    public static class Program
    {
        /// <summary>ArcMap.exe &lt;map folder&gt; [&lt;layer&gt;=&lt;FID&gt;,&lt;FID&gt;,...]</summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Map map = LoadMap(args[0]);
            foreach (string[] selection in args.Skip(1).Select(arg => arg.Split('=')))
            {
                FeatureLayer layer = FeatureLayers(map).First(candidate => candidate.Name == selection[0]);
                foreach (string oid in selection[1].Split(','))
                    layer.SelectionSet.Add(int.Parse(oid));
            }

            Assembly addIn = Assembly.Load("KSCluster_ArcMap");
            CallEach<ComRegisterFunctionAttribute>(addIn);
            MxApplication application = new MxApplication(map);
            foreach (string key in MxCommandBars.Keys.ToList())
            {
                Type toolbarType = addIn.GetTypes().First(type => key.EndsWith("{" + type.GUID + "}"));
                BaseToolbar toolbar = (BaseToolbar)Activator.CreateInstance(toolbarType);
                foreach (string progId in toolbar.Items)
                {
                    BaseCommand command = (BaseCommand)Activator.CreateInstance(FindByProgId(addIn, progId));
                    command.OnCreate(application);
                    if (command.Enabled)
                        command.OnClick();
                }
            }

            foreach (FeatureLayer layer in FeatureLayers(map))
                Print(layer);
            CallEach<ComUnregisterFunctionAttribute>(addIn);
        }

        /// <summary>Calls each static method of the add-in marked with the attribute, with its type.</summary>
        public static void CallEach<TAttribute>(Assembly addIn) where TAttribute : Attribute
        {
            foreach (Type type in addIn.GetTypes())
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (method.IsDefined(typeof(TAttribute), false))
                        method.Invoke(null, new object[] { type });
        }

        public static Type FindByProgId(Assembly addIn, string progId)
        {
            return addIn.GetTypes().First(type => type.GetCustomAttributes<ProgIdAttribute>().Any(attribute => attribute.Value == progId));
        }

        /// <summary>
        /// Each .csv file of the folder becomes a feature layer and each subfolder a group layer of
        /// its .csv files, in name order.
        /// </summary>
        private static Map LoadMap(string folder)
        {
            Map map = new Map();
            foreach (string path in Directory.GetFileSystemEntries(folder).OrderBy(Path.GetFileName, StringComparer.Ordinal))
            {
                if (Directory.Exists(path))
                {
                    GroupLayer group = new GroupLayer(Path.GetFileName(path));
                    foreach (string file in Directory.GetFiles(path, "*.csv").OrderBy(Path.GetFileName, StringComparer.Ordinal))
                        group.Add(LoadLayer(file));
                    map.AddLayer(group);
                }
                else if (path.EndsWith(".csv"))
                    map.AddLayer(LoadLayer(path));
            }
            return map;
        }

        /// <summary>
        /// The first row names the fields. A column is Integer when all its values are whole
        /// numbers, Double when all are numbers, String otherwise. FID numbers the rows.
        /// </summary>
        private static FeatureLayer LoadLayer(string path)
        {
            string[][] lines = File.ReadAllLines(path).Where(line => line.Length > 0).Select(line => line.Split(',')).ToArray();
            object[][] rows = lines.Skip(1).Select(line => new object[line.Length]).ToArray();
            FeatureClass featureClass = new FeatureClass("FID");
            for (int j = 0; j < lines[0].Length; j++)
            {
                string[] column = lines.Skip(1).Select(line => line[j]).ToArray();
                esriFieldType type = column.All(value => int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
                    ? esriFieldType.esriFieldTypeInteger
                    : column.All(value => double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                    ? esriFieldType.esriFieldTypeDouble : esriFieldType.esriFieldTypeString;
                featureClass.AddField(new FieldClass { Name_2 = lines[0][j], Type_2 = type });
                for (int i = 0; i < rows.Length; i++)
                    rows[i][j] = type == esriFieldType.esriFieldTypeInteger ? int.Parse(column[i], CultureInfo.InvariantCulture)
                        : type == esriFieldType.esriFieldTypeDouble ? double.Parse(column[i], CultureInfo.InvariantCulture) : (object)column[i];
            }
            foreach (object[] row in rows)
                featureClass.AddRow(row);
            return new FeatureLayer(Path.GetFileNameWithoutExtension(path), featureClass);
        }

        private static IEnumerable<FeatureLayer> FeatureLayers(Map map)
        {
            for (int i = 0; i < map.LayerCount; i++)
            {
                ICompositeLayer group = map.get_Layer(i) as ICompositeLayer;
                if (group == null)
                    yield return (FeatureLayer)map.get_Layer(i);
                else
                    for (int j = 0; j < group.Count; j++)
                        yield return (FeatureLayer)group.get_Layer(j);
            }
        }

        /// <summary>The layer's fields and rows, and its display field and renderer values where a renderer was set.</summary>
        private static void Print(FeatureLayer layer)
        {
            IFields fields = layer.FeatureClass.Fields;
            Console.WriteLine("Layer " + layer.Name);
            Console.WriteLine(string.Join(", ", Enumerable.Range(0, fields.FieldCount).Select(i => fields.get_Field(i).Name)));
            IFeatureCursor cursor = layer.FeatureClass.Search(null, false);
            for (IFeature feature = cursor.NextFeature(); feature != null; feature = cursor.NextFeature())
                Console.WriteLine(string.Join(", ", Enumerable.Range(0, fields.FieldCount).Select(feature.get_Value)));

            IUniqueValueRenderer renderer = layer.Renderer as IUniqueValueRenderer;
            if (renderer == null)
                return;
            Console.WriteLine("Display field: " + layer.DisplayField);
            for (int i = 0; i < renderer.ValueCount; i++)
            {
                string value = renderer.get_Value(i);
                IColor color = ((ISimpleFillSymbol)renderer.get_Symbol(value)).Color;
                Console.WriteLine("{0} \"{1}\": RGB({2}, {3}, {4})", value, renderer.get_Label(value), color.Red, color.Green, color.Blue);
            }
        }
    }
}
