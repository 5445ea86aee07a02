/*
 * Opens the add-in's dialog on an in-memory map and reads its layer combo box and field list by
 * control name. The map has a top-level layer, a group holding a layer, and a nested group whose
 * layer is two levels deep. The assertions pin which layers and which field types the dialog
 * offers.
 */
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using KSCluster_ArcMap;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KSCluster.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Each field name pairs with the type at the same index, so the two arrays must be the
        /// same length; rows give values for those fields in order, without the FID, which AddRow
        /// numbers from 1.
        /// </summary>
        internal static FeatureLayer Layer(string name, string[] fieldNames, esriFieldType[] fieldTypes, params object[][] rows)
        {
            FeatureClass featureClass = new FeatureClass("FID");
            for (int i = 0; i < fieldNames.Length; i++)
                featureClass.AddField(new FieldClass { Name_2 = fieldNames[i], Type_2 = fieldTypes[i] });
            foreach (object[] row in rows)
                featureClass.AddRow(row);
            return new FeatureLayer(name, featureClass);
        }

        [Fact]
        public void OpensOnTheFeatureLayersAndTheNumericFieldsOfTheFirst()
        {
            Map map = new Map();
            map.AddLayer(Layer("Towns", new[] { "Name", "People", "Area" },
                new[] { esriFieldType.esriFieldTypeString, esriFieldType.esriFieldTypeInteger, esriFieldType.esriFieldTypeDouble }));
            GroupLayer group = new GroupLayer("Water");
            group.Add(Layer("Rivers", new[] { "Depth" }, new[] { esriFieldType.esriFieldTypeSmallInteger }));
            GroupLayer inner = new GroupLayer("Deeper");
            inner.Add(Layer("Wells", new string[0], new esriFieldType[0]));
            group.Add(inner);
            map.AddLayer(group);

            using (frmKSCluster form = new frmKSCluster(new MxApplication(map)))
            {
                ComboBox layers = (ComboBox)form.Controls["cmbLayerName"];
                ListBox fields = (ListBox)form.Controls["lbxFieldNames"];

                // Wells, inside a group within a group, is expected to be absent; Rivers, one
                // group deep, is listed.
                Assert.Equal(new[] { "Towns", "Rivers" }, layers.Items.Cast<string>());
                Assert.Equal(0, layers.SelectedIndex);
                // FID, an OID field, is listed along with the Integer and Double fields; the
                // String field Name is not.
                Assert.Equal(new[] { "FID", "People", "Area" }, fields.Items.Cast<string>());
                Assert.Empty(fields.SelectedItems);

                layers.SelectedIndex = 1;
                // Selecting another layer refills the field list, and a SmallInteger field counts
                // as numeric.
                Assert.Equal(new[] { "FID", "Depth" }, fields.Items.Cast<string>());
            }
        }
    }
}
