#region using

using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.CartoUI;
using KSClusterACXV2Lib;

#endregion

namespace KSCluster_ArcMap
{
	/// <summary>
	/// COM-visible toolbar. Registration writes its GUID under HKEY_CLASSES_ROOT\CLSID into the
	/// MxCommandBars category, and ArcMap offers it as a toolbar from there.
	/// </summary>
	[Guid("e1dd0a4d-3e5d-4474-aed4-9067b61cf0dc")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("KSCluster_ArcMap.KSClusterToolbar")]
	public sealed class KSClusterToolbar : BaseToolbar
	{
		#region COM Registration Function(s)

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
			// The doubled braces give literal braces around the GUID, e.g. "{e1dd0a4d-...}", which
			// is the form the CLSID key uses.
			string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
			MxCommandBars.Register(regKey);
		}
		/// <summary>
		/// Required method for ArcGIS Component Category unregistration -
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		private static void ArcGISCategoryUnregistration(Type registerType)
		{
			string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
			MxCommandBars.Unregister(regKey);
		}

		#endregion
		#endregion

		public KSClusterToolbar()
		{
			// This string must equal the ProgId attribute on KSClusterCommand, because the item is
			// resolved by that name.
			AddItem("KSCluster_ArcMap.KSClusterCommand");
		}

		public override string Caption
		{
			get
			{
				return "KSCluster";
			}
		}

		public override string Name
		{
			get
			{
				return "KSClusterToolbar";
			}
		}
	}
}
