/*
 * Runs the clustering dialog end to end on small in-memory point layers and checks what it writes
 * back. Points builds the layer, Show puts it on a map and opens the dialog, Press chooses the
 * index option, selects X and Y and clicks OK, and Column reads one field back for every feature.
 * The tests check the numbered fields KOB1_5 and KOB2_6, the unique value renderer and the display
 * field. They also check that only selected features are numbered, that a null value or an
 * existing field name raises a warning and changes nothing, and that Cancel changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using KSCluster_ArcMap;
using Xunit;

namespace KSCluster.Tests
{
    public class RunTests
    {
        private static FeatureLayer Points()
        {
            // X runs 0, 40, 60, 100 and Y runs 0, 5, 0, 5, so the expected cluster numbers below
            // follow from these four rows.
            return DialogTests.Layer("Points", new[] { "Name", "X", "Y" },
                new[] { esriFieldType.esriFieldTypeString, esriFieldType.esriFieldTypeDouble, esriFieldType.esriFieldTypeInteger },
                new object[] { "a", 0.0, 0 }, new object[] { "b", 40.0, 5 }, new object[] { "c", 60.0, 0 }, new object[] { "d", 100.0, 5 });
        }

        private static frmKSCluster Show(FeatureLayer layer)
        {
            Map map = new Map();
            map.AddLayer(layer);
            frmKSCluster form = new frmKSCluster(new MxApplication(map));
            form.Show();
            return form;
        }

        /// <summary>Picks X and Y and presses 実行.</summary>
        private static void Press(frmKSCluster form, bool useIndexValues)
        {
            ((CheckBox)form.Controls["chkIndex"]).Checked = useIndexValues;
            ListBox fields = (ListBox)form.Controls["lbxFieldNames"];
            fields.SetSelected(fields.Items.IndexOf("X"), true);
            fields.SetSelected(fields.Items.IndexOf("Y"), true);
            ((Button)form.Controls["btnOK"]).PerformClick();
        }

        /// <summary>Opens the dialog on the layer, picks X and Y and presses 実行.</summary>
        private static void Run(FeatureLayer layer, bool useIndexValues)
        {
            frmKSCluster form = Show(layer);
            Press(form, useIndexValues);
            // A successful run disposes the dialog, unlike the warning case, where the dialog
            // stays open.
            Assert.True(form.IsDisposed);
        }

        private static List<object> Column(FeatureLayer layer, string name)
        {
            List<object> values = new List<object>();
            // The cursor is non-recycling and has no filter, so each feature is read in turn and
            // values come back in feature order.
            IFeatureCursor cursor = layer.FeatureClass.Search(null, false);
            for (IFeature feature = cursor.NextFeature(); feature != null; feature = cursor.NextFeature())
                values.Add(feature.get_Value(layer.FeatureClass.FindField(name)));
            return values;
        }

        [Fact]
        public void NumbersTheFeaturesAndColoursTheLayerByKOB2()
        {
            FeatureLayer layer = Points();
            Run(layer, false);

            // KOB1_5 numbers the four features 1 to 4 in order, and KOB2_6 puts a and c in cluster
            // 1 and b and d in cluster 2.
            Assert.Equal(new object[] { 1, 2, 3, 4 }, Column(layer, "KOB1_5"));
            Assert.Equal(new object[] { 1, 2, 1, 2 }, Column(layer, "KOB2_6"));
            IUniqueValueRenderer renderer = (IUniqueValueRenderer)layer.Renderer;
            Assert.Equal("KOB2_6", renderer.get_Field(0));
            // The renderer stores its values as the strings "1" and "2", although the field holds
            // integers.
            Assert.Equal(new[] { "1", "2" }, Enumerable.Range(0, renderer.ValueCount).Select(renderer.get_Value));
            IColor one = ((ISimpleFillSymbol)renderer.get_Symbol("1")).Color, two = ((ISimpleFillSymbol)renderer.get_Symbol("2")).Color;
            // The RGB triples are compared so that the two clusters are shown to get different
            // colours.
            Assert.NotEqual(new[] { one.Red, one.Green, one.Blue }, new[] { two.Red, two.Green, two.Blue });
            Assert.Equal("KOB2_6", layer.DisplayField);
        }

        [Fact]
        public void UsingIndexValuesClustersTheValuesAsGiven()
        {
            FeatureLayer layer = Points();
            Run(layer, true);
            // With index values, a, b and c fall in cluster 1 and only d falls in cluster 2.
            Assert.Equal(new object[] { 1, 1, 1, 2 }, Column(layer, "KOB2_6"));
        }

        [Fact]
        public void OnlyTheSelectedFeaturesGetClusterNumbers()
        {
            FeatureLayer layer = Points();
            foreach (int oid in new[] { 2, 3, 4 }) layer.SelectionSet.Add(oid);
            Run(layer, false);
            // The -1 in first place shows that the unselected first feature is marked and not
            // numbered, while the three selected features are numbered 1 to 3.
            Assert.Equal(new object[] { -1, 1, 2, 3 }, Column(layer, "KOB1_5"));
            Assert.Equal(new object[] { -1, 1, 2, 3 }, Column(layer, "KOB2_6"));
        }

        [Fact]
        public void ANullValueOrAFieldNameTakenStopsTheRunWithAWarningAndNoChange()
        {
            esriFieldType[] types = { esriFieldType.esriFieldTypeDouble, esriFieldType.esriFieldTypeInteger, esriFieldType.esriFieldTypeInteger };
            FeatureLayer withNull = DialogTests.Layer("Points", new[] { "X", "Y" }, types,
                new object[] { 0.0, 0 }, new object[] { DBNull.Value, 5 }, new object[] { 60.0, 0 });
            // This layer already has a KOB1_5 field, so the run must refuse to add it.
            FeatureLayer nameTaken = DialogTests.Layer("Points", new[] { "X", "Y", "KOB1_5" }, types,
                new object[] { 0.0, 0, 7 }, new object[] { 40.0, 5, 7 }, new object[] { 60.0, 0, 7 });
            foreach (FeatureLayer layer in new[] { withNull, nameTaken })
            {
                int fieldCount = layer.FeatureClass.Fields.FieldCount;
                frmKSCluster form = Show(layer);
                string warning = null;
                using (Timer timer = new Timer { Interval = 100 })
                {
                    timer.Tick += (sender, e) =>
                    {
                        // Any open form other than the dialog is taken as the warning box, and its
                        // title is kept as the warning.
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(open => !(open is frmKSCluster)).ToList())
                        {
                            warning = box.Text;
                            box.Close();
                        }
                    };
                    timer.Start();
                    Press(form, false);
                }
                Assert.NotNull(warning);
                Assert.False(form.IsDisposed);
                // An unchanged field count and a still-null renderer show that the run stopped
                // before writing anything.
                Assert.Equal(fieldCount, layer.FeatureClass.Fields.FieldCount);
                Assert.Null(layer.Renderer);
                form.Close();
            }
        }

        [Fact]
        public void CancelClosesTheDialogWithNoChange()
        {
            FeatureLayer layer = Points();
            frmKSCluster form = Show(layer);
            ((Button)form.Controls["btnCancel"]).PerformClick();
            Assert.True(form.IsDisposed);
            // Four is the field count with no KOB fields added.
            Assert.Equal(4, layer.FeatureClass.Fields.FieldCount);
            Assert.Null(layer.Renderer);
        }
    }
}
