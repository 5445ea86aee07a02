#region using

using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using KSClusterACXV2Lib;

#endregion

namespace KSCluster_ArcMap
{

	[Guid("a44f73b4-0182-4327-acc8-1c7263373e55")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("KSCluster_ArcMap.KSClusterCommand")]
	public sealed class KSClusterCommand : BaseCommand
	{
		#region COM Registration Function(s)

		/// <summary>
		/// Set only in OnCreate. It stays null when the hook is null or does not implement
		/// IApplication.
		/// </summary>
		private IApplication m_application;

		[ComRegisterFunction()]
		[ComVisible(false)]
		static void RegisterFunction(Type registerType)
		{
			// Required for ArcGIS Component Category Registrar support
			ArcGISCategoryRegistration(registerType);
		}
		
		[ComUnregisterFunction()]
		[ComVisible(false)]
		static void UnregisterFunction(Type registerType)
		{
			// Required for ArcGIS Component Category Registrar support
			ArcGISCategoryUnregistration(registerType);
		}

		#region ArcGIS Component Category Registrar generated code
		/// <summary>
		/// Required method for ArcGIS Component Category registration -
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		private static void ArcGISCategoryRegistration(Type registerType)
		{
			// Same CLSID key layout as the toolbar, but registered in the MxCommands category so
			// the command can be placed on bars.
			string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
			MxCommands.Register(regKey);
		}
		/// <summary>
		/// Required method for ArcGIS Component Category unregistration -
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		private static void ArcGISCategoryUnregistration(Type registerType)
		{
			string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
			MxCommands.Unregister(regKey);
		}

		#endregion
		#endregion

		public KSClusterCommand()
		{
			base.m_category = "KSCluster"; //localizable text 
			base.m_caption = "KSCluster";//localizable text 
			base.m_message = "KSCluster";//localizable text 
			base.m_toolTip = "KSCluster";//localizable text 
			base.m_name = "KSClusterCommand";   //unique id, non-localizable (e.g. "MyCategory_ArcMapCommand")
			
			try
			{
				m_bitmap = null;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message, "Invalid Bitmap");
			}
		}

		#region Overridden Class Methods

		///<summary>Occurs when this command is created</summary>
		///<param name="hook">Instance of the application</param>
		public override void OnCreate(object hook)
		{
			if (hook == null)
				return;

			// The "as" cast yields null for a hook that is not an IApplication; the enabled flag
			// below is decided separately from the hook type.
			m_application = hook as IApplication;

			//Disable if it is not ArcMap
			if (hook is IMxApplication)
				base.m_enabled = true;
			else
				base.m_enabled = false;
		}

		///<summary>Occurs when this command is clicked</summary>
		public override void OnClick()
		{
			// The dialog is modal, and its constructor reads the focus map at click time. Layers
			// added while it is open are not listed.
			frmKSCluster frmKSCluster = new frmKSCluster(m_application);
			frmKSCluster.ShowDialog();
			frmKSCluster.Dispose();
		}
		#endregion
	}
}
