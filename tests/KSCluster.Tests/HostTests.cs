/*
 * Tests how the add-in plugs into its host, using the assembly that holds KSClusterCommand. One
 * test calls the COM register methods and then the unregister methods, checking that the command
 * and toolbar keys appear in their categories and then leave them. Another checks that the
 * toolbar's single item resolves to the command type. A third creates the command with and without
 * a map application, then clicks it and reads the dialog's layer list.
 */
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ArcMap;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using KSCluster_ArcMap;
using Xunit;

namespace KSCluster.Tests
{
    public class HostTests
    {
        private static readonly Assembly AddIn = typeof(KSClusterCommand).Assembly;

        [Fact]
        public void RegistrationPutsTheClassesIntoTheirCategoriesAndTakesThemOut()
        {
            const string command = @"HKEY_CLASSES_ROOT\CLSID\{a44f73b4-0182-4327-acc8-1c7263373e55}";
            const string toolbar = @"HKEY_CLASSES_ROOT\CLSID\{e1dd0a4d-3e5d-4474-aed4-9067b61cf0dc}";
            // Registration and unregistration share the category key sets, so the unregister step
            // must leave both sets empty again.
            Program.CallEach<ComRegisterFunctionAttribute>(AddIn);
            Assert.Equal(new[] { command }, MxCommands.Keys);
            Assert.Equal(new[] { toolbar }, MxCommandBars.Keys);
            Program.CallEach<ComUnregisterFunctionAttribute>(AddIn);
            Assert.Empty(MxCommands.Keys);
            Assert.Empty(MxCommandBars.Keys);
        }

        [Fact]
        public void TheToolbarItemResolvesToTheCommand()
        {
            Assert.Equal(typeof(KSClusterCommand), Program.FindByProgId(AddIn, new KSClusterToolbar().Items.Single()));
        }

        [Fact]
        public void TheCommandIsEnabledInArcMapAndOpensTheDialogOnItsMap()
        {
            Map map = new Map();
            map.AddLayer(DialogTests.Layer("Towns", new string[0], new esriFieldType[0]));
            KSClusterCommand command = new KSClusterCommand();
            // A plain object in place of an application must leave the command disabled.
            command.OnCreate(new object());
            Assert.False(command.Enabled);
            command.OnCreate(new MxApplication(map));
            Assert.True(command.Enabled);

            object[] listed = null;
            // The timer reads the layer combo box of any open dialog, stops itself and closes that
            // dialog, so listed is filled before the assertion after OnClick runs.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (frmKSCluster form in Application.OpenForms.OfType<frmKSCluster>().ToList())
                {
                    listed = ((ComboBox)form.Controls["cmbLayerName"]).Items.Cast<object>().ToArray();
                    timer.Stop();
                    form.Close();
                }
            };
            timer.Start();
            command.OnClick();
            Assert.Equal(new object[] { "Towns" }, listed);
        }
    }
}
