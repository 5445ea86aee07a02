// Stand-in for ArcObjects and ArcMap, not the real library: the renderer property page id.
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.CartoUI
{
    public interface IRendererPropertyPage
    {
        UID ClassID { get; }
    }

    public class UniqueValuePropertyPageClass : IRendererPropertyPage
    {
        public UID ClassID { get { return new UID { Value = GetType().FullName }; } }
    }
}

namespace ESRI.ArcGIS.esriSystem
{
    /// <summary>Names a class.</summary>
    public class UID
    {
        public object Value { get; set; }
    }
}
