// Stand-in for ArcObjects and ArcMap, not the real library: the geodatabase types that the
// add-in uses, with a feature class that keeps its fields and rows in memory.
using System.Collections.Generic;
using System.Linq;

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>
    /// Query filters and the recycling flag are ignored throughout. Search, Update and FeatureCount
    /// always cover every row, or every selected OID, whereas ArcObjects applies a filter's where
    /// clause, and a recycling cursor there reuses one row object while here each NextFeature
    /// returns a new copy. The field type enum lacks most ArcObjects members, so Double, String and
    /// OID have different numbers here than there.
    /// </summary>
    public enum esriFieldType
    {
        esriFieldTypeSmallInteger,
        esriFieldTypeInteger,
        esriFieldTypeDouble,
        esriFieldTypeString,
        esriFieldTypeOID
    }

    public interface IField
    {
        string Name { get; }
        esriFieldType Type { get; }
    }

    public interface IFieldEdit : IField
    {
        string Name_2 { set; }
        esriFieldType Type_2 { set; }
        bool IsNullable_2 { set; }
        int Length_2 { set; }
        int Precision_2 { set; }
        int Scale_2 { set; }
        object DefaultValue_2 { set; }
    }

    public interface IFields
    {
        int FieldCount { get; }
        IField get_Field(int index);
    }

    /// <summary>Only null is passed: every row.</summary>
    public interface IQueryFilter
    {
    }

    public interface ICursor
    {
    }

    public interface IFeature
    {
        object get_Value(int index);
        void set_Value(int index, object value);
    }

    public interface IFeatureCursor
    {
        IFeature NextFeature();
        void UpdateFeature(IFeature feature);
    }

    public interface ISelectionSet
    {
        int Count { get; }
        void Add(int OID);
        void Search(IQueryFilter filter, bool recycling, out ICursor cursor);
        void Update(IQueryFilter filter, bool recycling, out ICursor cursor);
    }

    public interface IFeatureClass
    {
        IFields Fields { get; }
        int FindField(string name);
        IFeatureCursor Search(IQueryFilter filter, bool recycling);
        IFeatureCursor Update(IQueryFilter filter, bool recycling);
        int FeatureCount(IQueryFilter filter);
        void AddField(IField field);
    }

    public interface IDataset
    {
        object Workspace { get; }
    }

    public interface IWorkspaceEdit
    {
        void StartEditing(bool withUndoRedo);
        void StopEditing(bool saveEdits);
    }

    public class FieldClass : IFieldEdit
    {
        public string Name { get; private set; }
        public esriFieldType Type { get; private set; }
        internal object DefaultValue { get; private set; }
        public string Name_2 { set { Name = value; } }
        public esriFieldType Type_2 { set { Type = value; } }
        public object DefaultValue_2 { set { DefaultValue = value; } }
        // Nothing here checks nullability, length, precision or scale.
        public bool IsNullable_2 { set { } }
        public int Length_2 { set { } }
        public int Precision_2 { set { } }
        public int Scale_2 { set { } }
    }

    /// <summary>
    /// A feature class in memory. Its first field is the OID field; row i has OID i + 1.
    /// </summary>
    public class FeatureClass : IFeatureClass, IFields, IDataset
    {
        private readonly List<IField> fields = new List<IField>();
        private readonly List<List<object>> rows = new List<List<object>>();

        public FeatureClass(string oidFieldName)
        {
            fields.Add(new FieldClass { Name_2 = oidFieldName, Type_2 = esriFieldType.esriFieldTypeOID });
        }

        /// <summary>Appends a row with the next OID and the values of the other fields.</summary>
        public void AddRow(params object[] values)
        {
            rows.Add(new List<object> { rows.Count + 1 }.Concat(values).ToList());
        }

        public IFields Fields { get { return this; } }
        public int FieldCount { get { return fields.Count; } }
        public IField get_Field(int index) { return fields[index]; }
        public int FindField(string name) { return fields.FindIndex(field => field.Name == name); }
        public int FeatureCount(IQueryFilter filter) { return rows.Count; }
        public object Workspace { get; } = new Workspace();

        public IFeatureCursor Search(IQueryFilter filter, bool recycling)
        {
            return new FeatureCursor(this, Enumerable.Range(1, rows.Count));
        }

        public IFeatureCursor Update(IQueryFilter filter, bool recycling)
        {
            return Search(filter, recycling);
        }

        /// <summary>Like a geodatabase, refuses a name that the class has already.</summary>
        public void AddField(IField field)
        {
            if (FindField(field.Name) >= 0)
                throw new System.ArgumentException("The field " + field.Name + " exists already.");
            fields.Add(field);
            rows.ForEach(row => row.Add(((FieldClass)field).DefaultValue));
        }

        internal Feature Read(int oid) { return new Feature(rows[oid - 1]); }
        internal void Write(Feature feature) { rows[(int)feature.Values[0] - 1] = new List<object>(feature.Values); }
    }

    /// <summary>A copy of a row; the cursor's UpdateFeature writes it back.</summary>
    internal class Feature : IFeature
    {
        internal readonly List<object> Values;
        internal Feature(List<object> values) { Values = new List<object>(values); }
        public object get_Value(int index) { return Values[index]; }
        public void set_Value(int index, object value) { Values[index] = value; }
    }

    internal class FeatureCursor : IFeatureCursor, ICursor
    {
        private readonly FeatureClass featureClass;
        private readonly IEnumerator<int> oids;

        internal FeatureCursor(FeatureClass featureClass, IEnumerable<int> oids)
        {
            this.featureClass = featureClass;
            this.oids = oids.ToList().GetEnumerator();
        }

        public IFeature NextFeature() { return oids.MoveNext() ? featureClass.Read(oids.Current) : null; }
        public void UpdateFeature(IFeature feature) { featureClass.Write((Feature)feature); }
    }

    /// <summary>The features of a layer chosen by OID, walked in OID order.</summary>
    internal class SelectionSet : ISelectionSet
    {
        private readonly FeatureClass featureClass;
        private readonly SortedSet<int> oids = new SortedSet<int>();

        internal SelectionSet(FeatureClass featureClass) { this.featureClass = featureClass; }

        public int Count { get { return oids.Count; } }
        public void Add(int OID) { oids.Add(OID); }
        public void Search(IQueryFilter filter, bool recycling, out ICursor cursor) { cursor = new FeatureCursor(featureClass, oids); }
        public void Update(IQueryFilter filter, bool recycling, out ICursor cursor) { Search(filter, recycling, out cursor); }
    }

    /// <summary>Edits are written as they are made; the workspace only keeps the editing state.</summary>
    public class Workspace : IWorkspaceEdit
    {
        public bool IsBeingEdited { get; private set; }
        public void StartEditing(bool withUndoRedo) { IsBeingEdited = true; }
        /// <summary>
        /// StopEditing(false) keeps every edit here, unlike ArcObjects, which discards the edit
        /// session's changes when saveEdits is false.
        /// </summary>
        public void StopEditing(bool saveEdits) { IsBeingEdited = false; }
    }
}
