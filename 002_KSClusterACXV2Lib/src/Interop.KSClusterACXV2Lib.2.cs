namespace KSClusterACXV2Lib
{


    sealed internal partial class _IKSClusterATLEvents_EventProvider : _IKSClusterATLEvents_Event, System.IDisposable
    {

        System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;



        System.Collections.ArrayList m_aEventSinkHelpers;



        System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            System.Guid tmp = new System.Guid(new byte[16] { 131, 171, 216, 136, 29, 189, 45, 74, 140, 113, 167, 231, 113, 70, 8, 38 });
            // A failing HRESULT, such as no matching event interface, is thrown as an exception.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pCP);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)pCP;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public _IKSClusterATLEvents_EventProvider(object pCPC)
        {
            // Only the container is stored; the connection point and listener list stay null until
            // Init runs.
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pCPC;
        }
        public void Dispose()
        {
            this.Finalize();
            // Cleanup already ran, so the finalizer must not repeat it.
            System.GC.SuppressFinalize(this);
        }
    }
}
