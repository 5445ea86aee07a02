/*
 * Runs a clustering pass of the KSClusterATL component over numeric attributes of a feature layer
 * in the focus map, stores the results in two new integer fields, and draws the layer by the
 * second of them. The constructor fills the layer combo box, and its selection handler fills the
 * field list and records pvLayerName. The Reference button and the check box set pvOutputFilePath
 * and pvChecked. btnOK_Click reads all three, sends attribute values to the component and runs it,
 * then adds the fields, resets them to -1, copies the returned cluster numbers back feature by
 * feature, and builds a unique value renderer with seeded random colors.
 */
#region using

using System;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.CartoUI;
using KSClusterACXV2Lib;
using ESRI.ArcGIS.esriSystem;

#endregion

namespace KSCluster_ArcMap
{
    public class frmKSCluster : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnReference;
        private System.Windows.Forms.Label lblOutputFilePath;
        private System.Windows.Forms.TextBox txtOutputFilePath;
        private System.Windows.Forms.Label lblFieldNames;
        private System.Windows.Forms.ListBox lbxFieldNames;
        private System.Windows.Forms.Label lblLayerName;
        private System.Windows.Forms.ComboBox cmbLayerName;
        private SaveFileDialog sfdOutputFilePath;
        private CheckBox chkIndex;
        /// <summary>
        /// pvApp, pvMxDocument and pvMap are fixed by the constructor, so every layer lookup goes
        /// against the focus map as it was when the dialog opened.
        /// </summary>
        private IApplication pvApp;
        private IMxDocument pvMxDocument;
        private IMap pvMap;
        /// <summary>
        /// Set by cmbLayerName_SelectedIndexChanged, including the first selection made by the
        /// constructor, so it holds a name whenever the map lists at least one feature layer.
        /// </summary>
        private string pvLayerName;
        /// <summary>
        /// Stays null until a file is picked in the save dialog; while null, btnOK_Click opens no
        /// output file.
        /// </summary>
        private string pvOutputFilePath;
        /// <summary>
        /// Mirrors chkIndex and is passed to Init as 0 when checked and 1 when unchecked.
        /// </summary>
        private bool pvChecked;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnReference = new System.Windows.Forms.Button();
            this.lblOutputFilePath = new System.Windows.Forms.Label();
            this.txtOutputFilePath = new System.Windows.Forms.TextBox();
            this.lblFieldNames = new System.Windows.Forms.Label();
            this.lbxFieldNames = new System.Windows.Forms.ListBox();
            this.lblLayerName = new System.Windows.Forms.Label();
            this.cmbLayerName = new System.Windows.Forms.ComboBox();
            this.sfdOutputFilePath = new System.Windows.Forms.SaveFileDialog();
            this.chkIndex = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(197, 319);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(71, 18);
            this.btnCancel.TabIndex = 20;
            this.btnCancel.Text = "中止";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(116, 318);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 18);
            this.btnOK.TabIndex = 19;
            this.btnOK.Text = "実行";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnReference
            // 
            this.btnReference.Location = new System.Drawing.Point(196, 269);
            this.btnReference.Name = "btnReference";
            this.btnReference.Size = new System.Drawing.Size(71, 18);
            this.btnReference.TabIndex = 18;
            this.btnReference.Text = "参照";
            this.btnReference.UseVisualStyleBackColor = true;
            this.btnReference.Click += new System.EventHandler(this.btnReference_Click);
            // 
            // lblOutputFilePath
            // 
            this.lblOutputFilePath.AutoSize = true;
            this.lblOutputFilePath.Location = new System.Drawing.Point(12, 253);
            this.lblOutputFilePath.Name = "lblOutputFilePath";
            this.lblOutputFilePath.Size = new System.Drawing.Size(84, 11);
            this.lblOutputFilePath.TabIndex = 17;
            this.lblOutputFilePath.Text = "ログファイル出力先";
            // 
            // txtOutputFilePath
            // 
            this.txtOutputFilePath.Location = new System.Drawing.Point(14, 270);
            this.txtOutputFilePath.Name = "txtOutputFilePath";
            this.txtOutputFilePath.Size = new System.Drawing.Size(176, 18);
            this.txtOutputFilePath.TabIndex = 16;
            // 
            // lblFieldNames
            // 
            this.lblFieldNames.AutoSize = true;
            this.lblFieldNames.Location = new System.Drawing.Point(12, 59);
            this.lblFieldNames.Name = "lblFieldNames";
            this.lblFieldNames.Size = new System.Drawing.Size(55, 11);
            this.lblFieldNames.TabIndex = 15;
            this.lblFieldNames.Text = "フィールド名";
            // 
            // lbxFieldNames
            // 
            this.lbxFieldNames.FormattingEnabled = true;
            this.lbxFieldNames.ItemHeight = 11;
            this.lbxFieldNames.Location = new System.Drawing.Point(12, 76);
            this.lbxFieldNames.Name = "lbxFieldNames";
            this.lbxFieldNames.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lbxFieldNames.Size = new System.Drawing.Size(255, 169);
            this.lbxFieldNames.TabIndex = 14;
            // 
            // lblLayerName
            // 
            this.lblLayerName.AutoSize = true;
            this.lblLayerName.Location = new System.Drawing.Point(10, 11);
            this.lblLayerName.Name = "lblLayerName";
            this.lblLayerName.Size = new System.Drawing.Size(50, 11);
            this.lblLayerName.TabIndex = 13;
            this.lblLayerName.Text = "レイヤー名";
            // 
            // cmbLayerName
            // 
            this.cmbLayerName.FormattingEnabled = true;
            this.cmbLayerName.Location = new System.Drawing.Point(12, 25);
            this.cmbLayerName.Name = "cmbLayerName";
            this.cmbLayerName.Size = new System.Drawing.Size(255, 19);
            this.cmbLayerName.TabIndex = 12;
            this.cmbLayerName.SelectedIndexChanged += new System.EventHandler(this.cmbLayerName_SelectedIndexChanged);
            // 
            // chkIndex
            // 
            this.chkIndex.AutoSize = true;
            this.chkIndex.Location = new System.Drawing.Point(14, 304);
            this.chkIndex.Name = "chkIndex";
            this.chkIndex.Size = new System.Drawing.Size(104, 15);
            this.chkIndex.TabIndex = 21;
            this.chkIndex.Text = "指標値を利用する";
            this.chkIndex.UseVisualStyleBackColor = true;
            this.chkIndex.CheckedChanged += new System.EventHandler(this.chkIndex_CheckedChanged);
            // 
            // frmKSCluster
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 11F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(276, 349);
            this.Controls.Add(this.chkIndex);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnReference);
            this.Controls.Add(this.lblOutputFilePath);
            this.Controls.Add(this.txtOutputFilePath);
            this.Controls.Add(this.lblFieldNames);
            this.Controls.Add(this.lbxFieldNames);
            this.Controls.Add(this.lblLayerName);
            this.Controls.Add(this.cmbLayerName);
            this.Name = "frmKSCluster";
            this.Text = "KSCluster Method";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The cast below requires the application's document to be an IMxDocument.
        /// </summary>
        public frmKSCluster(IApplication Application)
        {
            InitializeComponent();

            pvApp = Application;
            pvMxDocument = (IMxDocument)pvApp.Document;
            // pvMap has to be assigned before the combo box is filled, because selecting the first
            // item raises cmbLayerName_SelectedIndexChanged, which reads pvMap.
            pvMap = pvMxDocument.ActiveView.FocusMap;
            SetLayerNameToComboBox(this.cmbLayerName, pvMap);
        }

        /// <summary>
        /// Looks up a feature layer by name among top-level layers and the direct children of group
        /// layers; groups nested deeper are not searched. A match inside a group is returned at
        /// once, while a top-level match ends the loop and is returned after it.
        /// </summary>
        public static IFeatureLayer GetFeatureLayer(string strLayerName, IMap pMap)
        {
            int intLp;
            ILayer pLayer;
            ICompositeLayer pCompositeLayer;
            IFeatureLayer pFeatureLayer = null;

            for (intLp = 0; intLp < pMap.LayerCount; intLp++)
            {
                pLayer = pMap.get_Layer(intLp);

                if (pLayer is IGroupLayer)
                {
                    pCompositeLayer = (ICompositeLayer)pLayer;
                    for (int i = 0; i < pCompositeLayer.Count; i++)
                    {
                        if (pCompositeLayer.get_Layer(i) is IFeatureLayer)
                        {
                            pFeatureLayer = (IFeatureLayer)pCompositeLayer.get_Layer(i);
                            if (pFeatureLayer.Name == strLayerName) return pFeatureLayer;
                        }
                    }
                }
                else
                {
                    if (pLayer is IFeatureLayer)
                    {
                        pFeatureLayer = (IFeatureLayer)pLayer;
                        if (pFeatureLayer.Name == strLayerName) break;
                    }
                }
            }
            return pFeatureLayer;
        }

        /// <summary>
        /// Lists feature layer names in map order with the same one-level group traversal as
        /// GetFeatureLayer, so every listed name can be looked up by it. Layers that are not
        /// feature layers are skipped.
        /// </summary>
        public static void SetLayerNameToComboBox(ComboBox cboBox, IMap pMap)
        {
            int intLp;
            ILayer pLayer;
            ICompositeLayer pCompositeLayer;
            IFeatureLayer pFeatureLayer = null;

            cboBox.Items.Clear();
            for (intLp = 0; intLp < pMap.LayerCount; intLp++)
            {
                pLayer = pMap.get_Layer(intLp);

                if (pLayer is IGroupLayer)
                {
                    pCompositeLayer = (ICompositeLayer)pLayer;
                    for (int i = 0; i < pCompositeLayer.Count; i++)
                    {
                        if (pCompositeLayer.get_Layer(i) is IFeatureLayer)
                        {
                            pFeatureLayer = (IFeatureLayer)pCompositeLayer.get_Layer(i);
                            cboBox.Items.Add(pFeatureLayer.Name);
                        }
                    }
                }
                else
                {
                    if (pLayer is IFeatureLayer)
                    {
                        pFeatureLayer = (IFeatureLayer)pLayer;
                        cboBox.Items.Add(pFeatureLayer.Name);
                    }
                }

            }
            // Selecting index 0 raises SelectedIndexChanged, which fills the field list; when the
            // map has no feature layer nothing is selected and the field list stays empty.
            if (cboBox.Items.Count > 0) cboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Fills the list with the numeric field names of the named layer. Type 0 accepts long,
        /// small integer and object ID fields, type 1 also accepts double, and any other value
        /// leaves the list empty. Returns with an empty list when no layer is found.
        /// </summary>
        public static void SetFieldNameToListBox(ListBox lstBox, string strLayerName, IMap pMap,int intFieldType)
        {
            // FieldType
            // 0 : Point(Byte,Short,Long)
            // 1 : Polygon(Byte,Short,Long,Double)

            lstBox.Items.Clear();

            IFeatureLayer pFeatureLayer = GetFeatureLayer(strLayerName, pMap);
            if (pFeatureLayer == null) return;
            IFeatureClass pFeatureClass = pFeatureLayer.FeatureClass;
            IFields pFields = pFeatureClass.Fields;
            IField pField;


            switch (intFieldType)
            {
                case 0:
                    for (int i = 0; i < pFields.FieldCount; i++)
                    {
                        pField = pFields.get_Field(i);
                        if (pField.Type == esriFieldType.esriFieldTypeInteger ||
                            pField.Type == esriFieldType.esriFieldTypeOID ||
                            pField.Type == esriFieldType.esriFieldTypeSmallInteger)
                        {
                            lstBox.Items.Add(pField.Name);
                        }
                    }
                    break;
                case 1:
                    for (int i = 0; i < pFields.FieldCount; i++)
                    {
                        pField = pFields.get_Field(i);
                        if (pField.Type == esriFieldType.esriFieldTypeInteger ||
                            pField.Type == esriFieldType.esriFieldTypeOID ||
                            pField.Type == esriFieldType.esriFieldTypeSmallInteger ||
                            pField.Type == esriFieldType.esriFieldTypeDouble)
                        {
                            lstBox.Items.Add(pField.Name);
                        }
                    }
                    break;
            }
        
            // Clears the selection so that no field is preselected and the user has to pick the
            // fields to cluster on.
            if (lstBox.Items.Count > 0) lstBox.SelectedIndex = -1;
        }

        /// <summary>
        /// Builds a field description through IFieldEdit and appends it to the feature class. Any
        /// exception while building or adding it is shown in a warning box and returned as false,
        /// so the caller can stop.
        /// </summary>
        public bool AddField(string strFieldName, esriFieldType fieldType, bool blnNull, int intLength, int intPrecision, int intScale, int objDefaultValue, IFeatureClass FC)
        {
            try
            {
                IFieldEdit pFieldEdit = new FieldClass();
                pFieldEdit.Name_2 = strFieldName;
                pFieldEdit.Type_2 = fieldType;
                pFieldEdit.IsNullable_2 = blnNull;
                pFieldEdit.Length_2 = intLength;
                pFieldEdit.Precision_2 = intPrecision;
                pFieldEdit.Scale_2 = intScale;
                pFieldEdit.DefaultValue_2 = objDefaultValue;
                FC.AddField(pFieldEdit);
                return true;
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        #region Event

        /// <summary>
        /// Always fills the list with type 1, so double fields are offered next to integer fields.
        /// </summary>
        private void cmbLayerName_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cboBox = (ComboBox)sender;
            SetFieldNameToListBox(this.lbxFieldNames, cboBox.Text, pvMap, 1);
            pvLayerName = cboBox.Text;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Only this dialog sets pvOutputFilePath; the text box just shows it, and btnOK_Click
        /// never reads the box.
        /// </summary>
        private void btnReference_Click(object sender, EventArgs e)
        {
            if (sfdOutputFilePath.ShowDialog() == DialogResult.OK)
            {
                pvOutputFilePath = sfdOutputFilePath.FileName;
                txtOutputFilePath.Text = pvOutputFilePath;
            }
        }

        /// <summary>
        /// Runs the whole pipeline. Every early return leaves the dialog open, and only a complete
        /// run reaches Close.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            IKSClusterATL pACX = new KSClusterATL();
            string strResult;
            float fValue;
            int intFieldIndex;
            int intCount = 0;
            int intObjCount;
            string strValue;

            IFeatureCursor pFeatureCursor = null;
            IFeatureLayer pFLayer = GetFeatureLayer(pvLayerName, pvMap);
            if (pFLayer == null) return;
            IFeatureClass pFeatureClass = pFLayer.FeatureClass;
            IFeatureSelection pFeatureSelection = (IFeatureSelection)pFLayer;
            ISelectionSet pSelectionSet = pFeatureSelection.SelectionSet;
            ICursor pICursor;
            IDataset pDataset = (IDataset)pFeatureClass;
            IWorkspaceEdit pWorkspaceEdit = (IWorkspaceEdit)pDataset.Workspace;

            // With no selection every feature is processed, otherwise only the selected ones. The
            // same test picks the cursor again for the write-back, so both passes cover the same
            // set of features.
            if (pSelectionSet.Count == 0)
            {
                pFeatureCursor = pFeatureClass.Search(null, false);
                intCount = pFeatureClass.FeatureCount(null);
            }
            else
            {
                pSelectionSet.Search(null, false, out pICursor);
                intCount = pSelectionSet.Count;
                pFeatureCursor = (IFeatureCursor)pICursor;
            }

            // SelectedItems follows list order, and values reach the component row by row: for 3
            // features and 2 chosen fields SetData is called 6 times, first feature field A, first
            // feature field B, second feature field A, and so on.
            intObjCount = lbxFieldNames.SelectedItems.Count;
            // Init receives the number of features, the number of values per feature and the mode
            // taken from the check box.
            pACX.Init(intCount, intObjCount, pvChecked ? 0 : 1);
            if (pvOutputFilePath != null) pACX.OpenOutputFile(pvOutputFilePath);

            IFeature pFeature = pFeatureCursor.NextFeature();
            while (pFeature != null)
            {
                foreach (string strFieldName in lbxFieldNames.SelectedItems)
                {
                    intFieldIndex = pFeatureClass.FindField(strFieldName);
                    // A null attribute becomes an empty string, which stops the run before any field
                    // is added or edited. Parsing follows the current culture.
                    if (!float.TryParse(pFeature.get_Value(intFieldIndex).ToString(), out fValue))
                    {
                        System.Windows.Forms.MessageBox.Show(strFieldName + " に数値でない値があります。", "エラー", System.Windows.Forms.MessageBoxButtons.OK);
                        return;
                    }
                    pACX.SetData(fValue);
                }
                pFeature = pFeatureCursor.NextFeature();
            }

            // A negative Execute2 result is treated as no clusters formed, and the run stops
            // before the feature class is changed.
            if (pACX.Execute2() < 0)
            {
                System.Windows.Forms.MessageBox.Show("クラスターが生成されません。", "エラー", System.Windows.Forms.MessageBoxButtons.OK);
                return;
            }

            // Added fields are appended, so the two new fields take indexes intFields and
            // intFields + 1, which the set_Value calls below use. Their names carry those future
            // positions: with 5 existing fields they become KOB1_6 and KOB2_7.
            int intFields = pFeatureClass.Fields.FieldCount;
            string strKOB1 = "KOB1_"+ (intFields + 1).ToString();
            string strKOB2 = "KOB2_"+ (intFields + 2).ToString();

            // Non-nullable with default -1, the same "unassigned" value written in the reset pass.
            // AddField has shown the failure; the run stops before any feature is edited.
            if (!AddField(strKOB1, esriFieldType.esriFieldTypeInteger, false, 5, 0, 0, -1, pFeatureClass)) return;
            if (!AddField(strKOB2, esriFieldType.esriFieldTypeInteger, false, 5, 0, 0, -1, pFeatureClass)) return;

            // Editing starts without undo and redo; the edits are saved by StopEditing(true) after
            // the write-back.
            pWorkspaceEdit.StartEditing(false);
            pFeatureCursor = pFeatureClass.Update(null, false);
            pFeature = pFeatureCursor.NextFeature();
            pACX.MoveFirst();
            // Every feature in the class gets -1 in both fields first, so features outside the
            // selection keep -1 as the unassigned marker.
            while (pFeature != null)
            {
                pFeature.set_Value(intFields, -1);
                pFeature.set_Value(intFields + 1, -1);
                pFeatureCursor.UpdateFeature(pFeature);
                pFeature = pFeatureCursor.NextFeature();
            }

            if (pSelectionSet.Count == 0)
            {
                pFeatureCursor = pFeatureClass.Update(null, false);
                intCount = pFeatureClass.FeatureCount(null);
            }
            else
            {
                pSelectionSet.Update(null, false, out pICursor);
                intCount = pSelectionSet.Count;
                pFeatureCursor = (IFeatureCursor)pICursor;
            }
            pFeature = pFeatureCursor.NextFeature();
            pACX.MoveFirst();

            // Records are paired with features only by position: each record goes to the next
            // feature from the cursor, which relies on the cursor returning features in the same
            // order as the data pass.
            while (pACX.EOF == 0)
            {
                strResult = pACX.GetRecord;

                //クラスター番号でグループ化し、属性に反映
                pFeature.set_Value(intFields, int.Parse(strResult.Split(',')[1].Trim()));
                // Each record is comma separated, and items 1 and 2 become KOB1 and KOB2: for "7,
                // 2, 4" KOB1 gets 2 and KOB2 gets 4.
                pFeature.set_Value(intFields + 1, int.Parse(strResult.Split(',')[2].Trim()));

                pFeatureCursor.UpdateFeature(pFeature);
                pFeature = pFeatureCursor.NextFeature();
                pACX.MoveNext();
            }

            // Ends the edit session and saves both the reset values and the cluster numbers.
            pWorkspaceEdit.StopEditing(true);

            //クラスター番号で塗分け(ユニークシンボル）
            IGeoFeatureLayer pGeoFLayer = (IGeoFeatureLayer)pFLayer;
            // Fixed saturation and a narrow value band keep every fill in a similar tone across
            // the full hue circle; the fixed seed repeats the same colors on each run with the
            // same number of clusters.
            IRandomColorRamp pRandomColorRamp = new RandomColorRamp();
            pRandomColorRamp.MinSaturation = 60;
            pRandomColorRamp.MaxSaturation = 60;
            pRandomColorRamp.MinValue = 60;
            pRandomColorRamp.MaxValue = 80;
            pRandomColorRamp.StartHue = 0;
            pRandomColorRamp.EndHue = 360;
            pRandomColorRamp.UseSeed = true;
            pRandomColorRamp.Seed = 43;

            IUniqueValueRenderer pUniqueValueRenderer = new UniqueValueRendererClass();
            ISimpleFillSymbol pSimpleFillSymbol1 = new SimpleFillSymbolClass();
            pSimpleFillSymbol1.Style = esriSimpleFillStyle.esriSFSSolid;
            pSimpleFillSymbol1.Outline.Width = 0.4;
            pUniqueValueRenderer.FieldCount = 1;
            pUniqueValueRenderer.set_Field(0, strKOB2);
            pUniqueValueRenderer.DefaultSymbol = (ISymbol)pSimpleFillSymbol1;
            // Features whose KOB2 value has no class in the renderer, such as the -1 of unselected
            // features, are drawn with this default symbol.
            pUniqueValueRenderer.UseDefaultSymbol = true;

            // With a selection only the selected features are scanned, so only their cluster
            // numbers become renderer classes.
            if (pSelectionSet.Count == 0)
            {
                pFeatureCursor = pFeatureClass.Update(null, false);
                intCount = pFeatureClass.FeatureCount(null);
            }
            else
            {
                pSelectionSet.Search(null, false, out pICursor);
                intCount = pSelectionSet.Count;
                pFeatureCursor = (IFeatureCursor)pICursor;
            }
            pFeature = pFeatureCursor.NextFeature();

            // Collects the distinct KOB2 values as strings by checking each one against the values
            // already added; each new value gets its own solid fill and uses the value itself as
            // its label.
            while (pFeature != null)
            {
                strValue = pFeature.get_Value(intFields + 1).ToString();
                bool blnExists = false;
                for (int i = 0; i < pUniqueValueRenderer.ValueCount; i++)
				{
                    if (pUniqueValueRenderer.get_Value(i) == strValue)
                    {
                        blnExists = true;
                        break;
                    }
                }

                if (!blnExists)
                {
                    ISimpleFillSymbol pSimpleFillSymbol2 = new SimpleFillSymbolClass();
                    pSimpleFillSymbol2.Style = esriSimpleFillStyle.esriSFSSolid;
                    pSimpleFillSymbol2.Outline.Width = 0.4;
                    pUniqueValueRenderer.AddValue(strValue, strKOB2, (ISymbol)pSimpleFillSymbol2);
                    pUniqueValueRenderer.set_Label(strValue, strValue);
                    pUniqueValueRenderer.set_Symbol(strValue, (ISymbol)pSimpleFillSymbol2);
                }

                pFeature = pFeatureCursor.NextFeature();
            }

            bool ok = true;
            // The ramp is sized to the number of distinct values so that each class receives one
            // color.
            pRandomColorRamp.Size = pUniqueValueRenderer.ValueCount;
            pRandomColorRamp.CreateRamp(out ok);
            IEnumColors enumColors = pRandomColorRamp.Colors;
            enumColors.Reset();

            for (int i = 0; i < pUniqueValueRenderer.ValueCount; i++)
			{
                strValue = pUniqueValueRenderer.get_Value(i).ToString();
                if (strValue != null)
                {
                    ISimpleFillSymbol pSimpleFillSymbol3 = (ISimpleFillSymbol)pUniqueValueRenderer.get_Symbol(strValue);

                    // Colors are handed out in the renderer's value order, one per class.
                    pSimpleFillSymbol3.Color = enumColors.Next();
                    pUniqueValueRenderer.set_Symbol(strValue, (ISymbol)pSimpleFillSymbol3);
                }
			}
            pUniqueValueRenderer.ColorScheme = "Custom";
            // Marks the renderer field as a string field, matching the string values added above.
            pUniqueValueRenderer.set_FieldType(0, true);
            pGeoFLayer.Renderer = (IFeatureRenderer)pUniqueValueRenderer;
            pGeoFLayer.DisplayField = strKOB2;
            IRendererPropertyPage pvPage = new UniqueValuePropertyPageClass();
            // Points the layer's symbology page at the unique values page so that it opens on this
            // renderer.
            pGeoFLayer.RendererPropertyPageClassID = pvPage.ClassID;

            // Refreshes the table of contents and redraws the view so the new fields and symbols
            // show at once.
            pvMxDocument.ActivatedView.ContentsChanged();
            pvMxDocument.UpdateContents();
            pvMxDocument.ActivatedView.Refresh();

            Close();
        }

        private void chkIndex_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            pvChecked = chk.Checked;
        }

        #endregion
    }
}
