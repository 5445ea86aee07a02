/*
 * Declares COM interop types for a component registrar and a clustering engine, and implements the
 * engine itself in managed code. A caller creates the engine through the KSClusterATL coclass
 * interface, calls Init with the record and variable counts, feeds every value with SetData in
 * record-major order, may name an output file, then runs Execute or Execute2. Execute2 rebuilds
 * the record list from the stored values, and MoveFirst, MoveNext, EOF and GetRecord then walk
 * that list through one shared cursor. The registrar class forwards each call to its COM object
 * through extern members. The event provider looks up a COM connection point and, on Dispose,
 * unadvises each listed sink and releases that point.
 */
#pragma warning disable 1591

namespace KSClusterACXV2Lib {
    
    
    sealed internal partial class _IKSClusterATLEvents_EventProvider : _IKSClusterATLEvents_Event, System.IDisposable
    {

        /// <summary>
        /// Set once by the constructor; Init asks it for the connection point of the event
        /// interface.
        /// </summary>
        System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;



        /// <summary>
        /// Created by Init, so it exists only after Init has run; Finalize reads it only when
        /// m_ConnectionPoint is set, which Init assigns just before creating this list.
        /// </summary>
        System.Collections.ArrayList m_aEventSinkHelpers;



        System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the event interface and starts an empty sink list;
        /// Finalize has nothing to release until this has run.
        /// </summary>
        void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            System.Guid tmp = new System.Guid(new byte[16] { 131, 171, 216, 136, 29, 189, 45, 74, 140, 113, 167, 231, 113, 70, 8, 38 });
            // FindConnectionPoint takes the interface ID by reference, which is why the ID sits in
            // a local variable.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pCP);
            m_ConnectionPoint = pCP;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public _IKSClusterATLEvents_EventProvider(object pCPC)
        {
            // The cast throws InvalidCastException when pCPC does not implement
            // IConnectionPointContainer; no connection is looked up until Init.
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pCPC;
        }
        public void Dispose()
        {
            // Runs the same cleanup as Finalize, then removes the object from the finalization
            // queue.
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }

        public void Finalize()
        {
            // Unadvises every sink still connected and releases the connection point.
            System.Threading.Monitor.Enter(this);
            // Locking on this object keeps two cleanups from unadvising the same sinks at once;
            // the finally block releases the lock even if Unadvise throws.
            try
            {
                // A null point means Init never ran or cleanup already happened, so a second
                // Dispose does nothing.
                if (m_ConnectionPoint != null)
                {
                    foreach (_IKSClusterATLEvents_SinkHelper sink in m_aEventSinkHelpers)
                    {
                        // Each sink is disconnected with the cookie stored in its helper.
                        m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    }
                    // The list is cleared and the point released and set to null only after every
                    // Unadvise returned, so an exception in the loop leaves both in place.
                    m_aEventSinkHelpers.Clear();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Hidden from type-library browsers; the event interface it implements declares no members, so
    /// the class carries only a cookie.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IKSClusterATLEvents_SinkHelper : _IKSClusterATLEvents {
        /// <summary>
        /// The connection cookie that Finalize passes to Unadvise; the constructor starts it at 0.
        /// </summary>
        public int m_dwCookie;

        internal _IKSClusterATLEvents_SinkHelper() {
            this.m_dwCookie = 0;
        }
    }

    /// <summary>
    /// Every member is extern with InternalCall, so the runtime forwards each call to the COM
    /// object; the DispIds match IComponentRegistrar one for one.
    /// </summary>
    [
        System.Runtime.InteropServices.ComImportAttribute()
    ]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("A31080B4-4741-40F5-8D8C-CC96B2E71E29")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class CompRegClass : IComponentRegistrar, CompReg {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Attach([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPath);
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void RegisterAll();
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UnregisterAll();
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void GetComponents(out System.Array pbstrCLSIDs, out System.Array pbstrDescriptions);
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void RegisterComponent([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrCLSID);
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void UnregisterComponent([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrCLSID);
    }

    /// <summary>
    /// Dual interface: callers bind either through vtable slots in declaration order or late-bound
    /// by DispId, so both the order and the IDs of the members matter.
    /// </summary>
    [
        System.Runtime.InteropServices.ComImportAttribute(),
        System.Runtime.InteropServices.GuidAttribute("A817E7A2-43FA-11D0-9E44-00AA00B6770A")
    ]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IComponentRegistrar {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Attach([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPath);
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RegisterAll();
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UnregisterAll();
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetComponents(out System.Array pbstrCLSIDs, out System.Array pbstrDescriptions);
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RegisterComponent([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrCLSID);
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UnregisterComponent([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrCLSID);
    }

    /// <summary>
    /// Non-extensible dual interface; KSClusterATLClass implements each member with the same
    /// DispId, and the declaration order fixes the vtable slots.
    /// </summary>
    [
        System.Runtime.InteropServices.ComImportAttribute(),
        System.Runtime.InteropServices.GuidAttribute("7DD2FDC0-116E-4CB6-9BA1-6E1CA1BFAA37")
    ]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IKSClusterATL {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Init(
            [System.Runtime.InteropServices.InAttribute()] int Row, 
            [System.Runtime.InteropServices.InAttribute()] int Col, 
            [System.Runtime.InteropServices.InAttribute()] int Option);
        
        /// <summary>
        /// Values cross as single precision; the engine widens each one to double when storing it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetData([System.Runtime.InteropServices.InAttribute()] float v);
        
        /// <summary>
        /// The path is only stored here; Execute2 writes the file.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OpenOutputFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string path);
        
        /// <summary>
        /// Returns nothing, so a caller sees the cluster count only through Execute2.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Execute();
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void MoveFirst();
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void MoveNext();
        
        /// <summary>
        /// 0 while a result record is current, 1 after the last one.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        int EOF {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// The current result record, "number, KOB1, KOB2".
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        string GetRecord {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// Dispatch ID 9 follows EOF (7) and GetRecord (8). Late-bound callers look members up
        /// by these IDs, so they must keep the values in the type library and must not be
        /// renumbered.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int Execute2();
    }

    /// <summary>
    /// All state lives in the fields below and is shared by every call, so one instance serves one
    /// sequence of Init, SetData calls, Execute2 and the cursor walk; it lists the event interface
    /// as a source but raises nothing.
    /// </summary>
    [
        System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None),
        System.Runtime.InteropServices.ComSourceInterfacesAttribute("KSClusterACXV2Lib._IKSClusterATLEvents\0\0"),
        System.Runtime.InteropServices.GuidAttribute("15DE098B-14FE-49FC-BE59-1F12C8099190"),
        System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)
    ]
    public class KSClusterATLClass : IKSClusterATL, KSClusterATL, _IKSClusterATLEvents_Event {
        
        /// <summary>
        /// Record and variable counts; Execute2 needs row of at least 2, col of at least 1 and
        /// exactly row*col values.
        /// </summary>
        private int row;
        private int col;
        /// <summary>
        /// Any nonzero option makes Execute2 standardise each variable before clustering.
        /// </summary>
        private int option;
        /// <summary>
        /// Not reset by Init, so a path set once stays in use; null means Execute2 writes no file.
        /// </summary>
        private string outputPath;
        /// <summary>
        /// Raw values in record-major order: value j of record i sits at index i*col + j; Execute2
        /// works on copies, so this list always keeps the raw values.
        /// </summary>
        private readonly System.Collections.Generic.List<double> data = new System.Collections.Generic.List<double>();
        /// <summary>
        /// Filled only by an Execute2 that gets past its early returns; its entries are what
        /// GetRecord returns.
        /// </summary>
        private readonly System.Collections.Generic.List<string> records = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Cursor into records; no member bounds it, and EOF reports 1 once it reaches
        /// records.Count.
        /// </summary>
        private int current;
        
        /// <summary>
        /// The engine itself: Execute2 runs the KS cluster analysis on the values set since Init,
        /// and MoveFirst, MoveNext, EOF and GetRecord walk its records. DispIds and order mirror
        /// IKSClusterATL.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual void Init(
            [System.Runtime.InteropServices.InAttribute()] int Row, 
            [System.Runtime.InteropServices.InAttribute()] int Col, 
            [System.Runtime.InteropServices.InAttribute()] int Option) {
            row = Row;
            col = Col;
            option = Option;
            // Clearing values, records and cursor keeps an earlier run from mixing into the next
            // one.
            data.Clear();
            records.Clear();
            current = 0;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual void SetData([System.Runtime.InteropServices.InAttribute()] float v) {
            // No check against row*col here; a wrong count shows only when Execute2 returns -1.
            data.Add(v);
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual void OpenOutputFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string path) {
            outputPath = path;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual void Execute() {
            // The cluster count returned by Execute2 is dropped.
            Execute2();
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual void MoveFirst() {
            current = 0;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual void MoveNext() {
            // No upper bound: stepping past the end just keeps EOF at 1.
            current++;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual int EOF {
            get { return current < records.Count ? 0 : 1; }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        public virtual string GetRecord {
            // Throws ArgumentOutOfRangeException when EOF is 1, including right after Execute2
            // returned -1, because records is then empty.
            get { return records[current]; }
        }
        
        /// <summary>
        /// Ward's hierarchical clustering of the records, cut twice where the merge cost jumps most:
        /// KOB2 at the largest jump, KOB1 at the largest jump among the finer cuts. Returns the
        /// number of KOB2 clusters, or -1 without records when there is nothing to cluster.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        public virtual int Execute2() {
            // Records and cursor are reset first, so every early -1 leaves an empty list with EOF
            // at 1.
            records.Clear();
            current = 0;
            // Fewer than two records cannot be cut into clusters, and a mismatched count means
            // SetData was called the wrong number of times since Init.
            if (row < 2 || col < 1 || data.Count != row * col) return -1;
            double[][] points = new double[row][];
            // Each record's values are copied out of data, so Standardise changes only these
            // copies.
            for (int i = 0; i < row; i++) points[i] = data.GetRange(i * col, col).ToArray();
            // If every record equals the first, all merge costs are 0 and no cut means anything;
            // the test runs on raw values, before standardising.
            if (System.Array.TrueForAll(points, p => System.Linq.Enumerable.SequenceEqual(p, points[0]))) return -1;
            if (option != 0) Standardise(points);

            // cost[a, b]: the rise of the within-cluster sum of squares when clusters a and b merge.
            // A cluster is kept at the index of its first record.
            double[,] cost = new double[row, row];
            // For two single records the Ward merge cost is half their squared distance: values 0
            // and 1 give 0.5, 0 and 10 give 50, 1 and 10 give 40.5. The diagonal stays 0 and is
            // never read.
            for (int a = 0; a < row; a++)
                for (int b = 0; b < row; b++)
                    for (int j = 0; j < col; j++) cost[a, b] += (points[a][j] - points[b][j]) * (points[a][j] - points[b][j]) / 2;
            // size[i] counts the records of the cluster kept at i; 0 marks an index already
            // absorbed into another cluster.
            int[] size = new int[row];
            for (int i = 0; i < row; i++) size[i] = 1;
            // h[step] is the cost of each merge; h[0] stays 0 and serves LargestGap as the
            // baseline for a cut into row clusters.
            double[] h = new double[row];
            // merges[step] holds the kept and the absorbed index; merges[0] stays null and Cut
            // never reads it.
            int[][] merges = new int[row][];
            // Each of the row-1 steps merges the cheapest pair of live clusters, so the pair scan
            // runs row times over about row² pairs.
            for (int step = 1; step < row; step++) {
                int first = -1, second = -1;
                for (int a = 0; a < row; a++)
                    for (int b = a + 1; b < row; b++)
                        if (size[a] > 0 && size[b] > 0 && (first < 0 || cost[a, b] < cost[first, second])) { first = a; second = b; }
                h[step] = cost[first, second];
                merges[step] = new[] { first, second };
                // Lance–Williams update for Ward: the new cost from k to the merged cluster uses
                // the sizes from before the merge, so size must change only after this loop.
                // Example with 0, 1, 10: after 0 and 1 merge at 0.5, the cost to 10 becomes (2·50
                // + 2·40.5 − 0.5)/3 ≈ 60.17.
                for (int k = 0; k < row; k++) {
                    if (size[k] == 0 || k == first || k == second) continue;
                    cost[k, first] = cost[first, k] = ((size[first] + size[k]) * cost[k, first] + (size[second] + size[k]) * cost[k, second]
                        - size[k] * h[step]) / (size[first] + size[second] + size[k]);
                }
                // The absorbed index gets size 0, so later scans and updates skip it and its stale
                // costs are never read.
                size[first] += size[second];
                size[second] = 0;
            }

            // k2 is searched over 2..row clusters. For 0, 1, 10, h is [0, 0.5, 60.17]: k=2 gives
            // the gap h[2]−h[1] ≈ 59.67 and k=3 gives h[1]−h[0] = 0.5, so k2 = 2.
            int k2 = LargestGap(h, 2, row);
            // When k2 already equals row there is no finer cut, and the guard keeps LargestGap
            // from returning row+1; in the example k1 = LargestGap(h, 3, 3) = 3.
            int k1 = k2 == row ? row : LargestGap(h, k2 + 1, row);
            // Cutting to k clusters means replaying the first row−k merges; the example replays
            // none for KOB1 and one for KOB2.
            int[] kob1 = Cut(merges, row - k1);
            int[] kob2 = Cut(merges, row - k2);
            // Each record reads "1-based index, KOB1 cluster, KOB2 cluster"; the example yields
            // "1, 1, 1", "2, 2, 1" and "3, 3, 2", and returns 2.
            for (int i = 0; i < row; i++) records.Add((i + 1) + ", " + kob1[i] + ", " + kob2[i]);
            // The file is overwritten with five header lines followed by the records; records are
            // already filled, so if writing throws the list can still be walked but no count is
            // returned.
            if (outputPath != null)
                System.IO.File.WriteAllLines(outputPath, System.Linq.Enumerable.Concat(new[] {
                    "Records: " + row, "Variables: " + col, "Option: " + option, "KOB1: " + k1, "KOB2: " + k2 }, records));
            return k2;
        }

        /// <summary>
        /// Each variable to mean 0 and standard deviation 1; a variable with no spread becomes 0.
        /// </summary>
        private static void Standardise(double[][] points) {
            // points[0] exists because Execute2 only calls this with at least two records.
            for (int j = 0; j < points[0].Length; j++) {
                double mean = 0, variance = 0;
                // Mean and variance both divide by the record count, a population variance.
                // Example: values 0 and 2 give mean 1 and variance 1, then become −1 and 1.
                foreach (double[] p in points) mean += p[j] / points.Length;
                foreach (double[] p in points) variance += (p[j] - mean) * (p[j] - mean) / points.Length;
                // Variance is tested for exactly 0, so a constant variable becomes all zeros
                // instead of dividing by zero.
                foreach (double[] p in points) p[j] = variance == 0 ? 0 : (p[j] - mean) / System.Math.Sqrt(variance);
            }
        }

        /// <summary>
        /// The k in from..to whose cut leaves the largest gap h[n-k+1] - h[n-k]; ties take the smaller k.
        /// </summary>
        private static int LargestGap(double[] h, int from, int to) {
            // n equals row; k clusters remain after n−k merges, so h[n−k+1] is the next merge a
            // cut at k avoids and h[n−k] the last one taken, with h[0] = 0 as the baseline when k
            // = n.
            int n = h.Length, best = from;
            for (int k = from + 1; k <= to; k++)
                if (h[n - k + 1] - h[n - k] > h[n - best + 1] - h[n - best]) best = k;
            return best;
        }

        /// <summary>
        /// The cluster of each record after the first steps merges, numbered 1, 2, ... in the order of
        /// their first record.
        /// </summary>
        private static int[] Cut(int[][] merges, int steps) {
            // n is row, since merges has one slot per record.
            int n = merges.Length;
            int[] cluster = new int[n];
            for (int i = 0; i < n; i++) cluster[i] = i;
            // Each replayed merge relabels every record of the absorbed cluster with the kept
            // index, so cluster[i] ends as the smallest record index in its cluster.
            for (int step = 1; step <= steps; step++)
                for (int i = 0; i < n; i++)
                    if (cluster[i] == merges[step][1]) cluster[i] = merges[step][0];
            int[] number = new int[n];
            int count = 0;
            // That representative is never above i, so its number is already set unless i is the
            // representative itself, and a new number is handed out only at a cluster's first
            // record. Example: cluster [0, 0, 2] becomes [1, 1, 2].
            for (int i = 0; i < n; i++) number[i] = number[cluster[i]] > 0 ? number[cluster[i]] : ++count;
            return number;
        }
    }

    /// <summary>
    /// The coclass interface: "new KSClusterATL()" creates a KSClusterATLClass.
    /// </summary>
    [
        System.Runtime.InteropServices.ComImportAttribute(),
        System.Runtime.InteropServices.GuidAttribute("7DD2FDC0-116E-4CB6-9BA1-6E1CA1BFAA37"),
        System.Runtime.InteropServices.CoClassAttribute(typeof(KSClusterATLClass))
    ]
    public interface KSClusterATL : IKSClusterATL, _IKSClusterATLEvents_Event {
    }

    /// <summary>
    /// Coclass interface for CompRegClass with the GUID of IComponentRegistrar, so "new CompReg()"
    /// creates a CompRegClass.
    /// </summary>
    [
        System.Runtime.InteropServices.ComImportAttribute(),
        System.Runtime.InteropServices.GuidAttribute("A817E7A2-43FA-11D0-9E44-00AA00B6770A"),
        System.Runtime.InteropServices.CoClassAttribute(typeof(CompRegClass))
    ]
    public interface CompReg : IComponentRegistrar {
    }

    /// <summary>
    /// The source interface of KSClusterATL. The engine raises no event, so it declares none.
    /// </summary>
    [
        System.Runtime.InteropServices.ComImportAttribute(),
        System.Runtime.InteropServices.GuidAttribute("88D8AB83-BD1D-4A2D-8C71-A7E771460826"),
        System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)
    ]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _IKSClusterATLEvents {
    }

    /// <summary>
    /// Event-side interface of the empty source interface; it declares nothing to subscribe to, and
    /// the attribute names _IKSClusterATLEvents_EventProvider as the class that manages the
    /// connection.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IKSClusterATLEvents), typeof(_IKSClusterATLEvents_EventProvider))]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public interface _IKSClusterATLEvents_Event {
    }
}
#pragma warning restore 1591
