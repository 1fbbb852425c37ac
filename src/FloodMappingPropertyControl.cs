/*
 * Shows a FloodMappingPfs as rows in a property grid and rebuilds all the rows whenever the
 * "FloodMappingPfs.General" sync point fires from another sender. Row labels come from the
 * resource strings of FloodMappingControl, so the captions here match that control's group boxes,
 * check boxes and labels. Each row gets a running number in Tag1 and the Pfs itself in Tag2. Pfs
 * must be set before SetDataCore runs, because every row reads its value from it.
 */
using System.ComponentModel;

using LANNOLOR.SetupEditorEx.Gui;
using LANNOLOR.FloodWorkbenchEditor.Gui;
using LANNOLOR.FloodMapping.Data;

namespace LANNOLOR.FloodMapping.Gui
{
    /// <summary>
    /// PropertyControl for FloodMappingPfs
    /// </summary>
    public class FloodMappingPropertyControl : PropertyControlBase
    {
        #region Private fields
        /// <summary>
        /// Created in InitializeComponent and released in Dispose.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Each label is looked up once per instance, when the control is constructed, using the
        /// keys of FloodMappingControl.
        /// </summary>
        private string sResult = Util.GetResourceString(typeof(FloodMappingControl), "gbResults.Text");
        private string sBathymetry = Util.GetResourceString(typeof(FloodMappingControl), "gbBathymetry.Text");
        private string sDike = Util.GetResourceString(typeof(FloodMappingControl), "gbDikes.Text");
        private string sBuilding = Util.GetResourceString(typeof(FloodMappingControl), "gbBuildings.Text");
        private string sAddArea = Util.GetResourceString(typeof(FloodMappingControl), "gbAddAreas.Text");
        private string sUse = Util.GetResourceString(typeof(FloodMappingControl), "cbUseBuilding.Text");
        private string sUseDikes = Util.GetResourceString(typeof(FloodMappingControl), "cbUseBank.Text");
        private string sMesh = Util.GetResourceString(typeof(FloodMappingControl), "lblMesh.Text");
        private string sFrom2D = Util.GetResourceString(typeof(FloodMappingControl), "rb2DResult.Text");
        private string sFromBathy = Util.GetResourceString(typeof(FloodMappingControl), "rbBathy.Text");
        private string sCustomized = Util.GetResourceString(typeof(FloodMappingControl), "rbCustomized.Text");
        private string sMaxArea = Util.GetResourceString(typeof(FloodMappingControl), "lblElementArea.Text");
        private string sMaxNodes = Util.GetResourceString(typeof(FloodMappingControl), "lblNodes.Text");
        private string sMapArea = Util.GetResourceString(typeof(FloodMappingControl), "gbMapArea.Text");
        private string sOutputFile = Util.GetResourceString(typeof(FloodMappingControl), "gbOutput.Text");
        private string sOutputDfs2 = Util.GetResourceString(typeof(FloodMappingControl), "cbOutputDfs2.Text");

        /// <summary>
        /// Not taken from resources; it labels the file row under the Dike, Building and Add Areas
        /// groups.
        /// </summary>
        private string sFile ="File";
        /// <summary>
        /// Two decimals with the current culture's separators, so 1234.5 is shown as "1,234.50"
        /// under an English culture.
        /// </summary>
        private const string NumericFormat = "N2";
        /// <summary>
        /// Used as the name of every 1D result row, so those rows can only be told apart by their
        /// values.
        /// </summary>
        private string sSpace = " ";
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public FloodMappingPropertyControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the PFS linked to this control.
        /// </summary>
        [Bindable(false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FloodMappingPfs Pfs
        {
            // The as cast gives null when the PFS held by the base is not a FloodMappingPfs.
            get { return GetPfs() as FloodMappingPfs; }
            set { SetPfs(value); }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Initializes synchronization rules.
        /// </summary>
        /// <param name="syncer">The syncer.</param>
        protected override void InitSyncRules(SyncPump syncer)
        {
            //synchronize on element changed
            syncer.SyncPoints["FloodMappingPfs.General"].Synced += OnSynced;
        }

        // Event handler for Sync events.
        private void OnSynced(object sender, SyncContext context)
        {
            // Ignore if this PropertyControl caused the change.
            if (sender == this) return;
            // Rebuilds the whole grid from the Pfs; the sender check above skips changes made by
            // this control itself.
            SetData();
        }

        #endregion

        #region SetData

        /// <summary>
        /// Refreshes (or invalidates a PropertyControl that does not support refreshing).
        /// </summary>
        protected override void SetDataCore()
        {
            LannolorSeProperty item;
            LannolorSeProperty parent;

            // The base refresh runs before the rows are cleared and rebuilt.
            base.SetDataCore();

            // The title at index 0 is passed to every row as its caption argument.
            string caption = Pfs.GetTitle(0);

            // Clearing first keeps repeated sync refreshes from stacking duplicate rows.
            lannolorSePropertyGrid.Item.Clear();

            // Running row number stored in Tag1. With two result files, Results gets 1 and its
            // children 2 and 3, Bathymetry 4, Dike 5 to 7, Building 8 to 10 and Add Areas 11 to
            // 13. The numbers in this block therefore shift with the number of result files.
            int i = 1;

            //results
            parent = lannolorSePropertyGrid.Item.Add(sResult, string.Empty, true, caption, sResult, true);
            // Group rows are flagged browsable; their own value is an empty string, and their
            // content is in their children.
            parent.IsBrowsable = true;
            parent.Tag1 = i;
            parent.Tag2 = Pfs;

            // Adds one child per option. An empty list leaves the Results group with no children.
            foreach (OptionItem option in Pfs.OneDResultsFile)
            {
                item = parent.Children.Add(sSpace, option.DisplayName, true, caption, option.DisplayName, true);
                // The counter is incremented before it is assigned, so the first result row gets 2
                // and not 1.
                i++;
                item.Tag1 = i;
                item.Tag2 = Pfs;
                // Links the child back to its group row, in addition to adding it to the group's
                // Children.
                item.Parent = parent;
            }

            //Bathymetry
            item = lannolorSePropertyGrid.Item.Add(sBathymetry, Pfs.BathySelected.DisplayName, true, caption, Pfs.BathySelected.DisplayName, true);
            item.Tag1 = ++i;
            item.Tag2 = Pfs;

            //Dike
            parent = lannolorSePropertyGrid.Item.Add(sDike, string.Empty, true, caption, sDike, true);
            parent.IsBrowsable = true;
            parent.Tag1 = ++i;
            parent.Tag2 = Pfs;

            item = parent.Children.Add(sFile, Pfs.Dike.DisplayName, true, caption, Pfs.Dike.DisplayName, true);
            item.Tag1 = ++i;
            item.Tag2 = Pfs;
            item.Parent = parent;

            // The boolean is passed as the row value, and its ToString text is passed as the
            // display text.
            item = parent.Children.Add(sUseDikes, Pfs.UseDikes, true, caption, Pfs.UseDikes.ToString(), true);
            item.Tag1 = ++i;
            item.Tag2 = Pfs;
            item.Parent = parent;

            //Building
            parent = lannolorSePropertyGrid.Item.Add(sBuilding, string.Empty, true, caption, sBuilding, true);
            parent.IsBrowsable = true;
            parent.Tag1 = ++i;
            parent.Tag2 = Pfs;

            item = parent.Children.Add(sUse, Pfs.UseBuildings, true, caption, Pfs.UseBuildings.ToString(), true);
            item.Tag1 = ++i;
            item.Tag2 = Pfs;
            item.Parent = parent;

            item = parent.Children.Add(sFile, Pfs.Building.DisplayName, true, caption, Pfs.Building.DisplayName, true);
            item.Tag1 = ++i;
            item.Tag2 = Pfs;
            item.Parent = parent;

            //Add Areas
            parent = lannolorSePropertyGrid.Item.Add(sAddArea, string.Empty, true, caption, sAddArea, true);
            parent.IsBrowsable = true;
            parent.Tag1 = ++i;
            parent.Tag2 = Pfs;

            item = parent.Children.Add(sUse, Pfs.UseStorageAreas, true, caption, Pfs.UseStorageAreas.ToString(), true);
            item.Tag1 = ++i;
            item.Tag2 = Pfs;
            item.Parent = parent;

            item = parent.Children.Add(sFile, Pfs.Areas.DisplayName, true, caption, Pfs.Areas.DisplayName, true);
            item.Tag1 = ++i;
            item.Tag2 = Pfs;
            item.Parent = parent;

            //Mesh
            {
                // An OutputMesh of 1 selects the 2D-result label, 2 selects the bathymetry label,
                // and any other value, including 0, selects the customized label.
                string meshCaption =  (Pfs.OutputMesh == 1)? sFrom2D: (Pfs.OutputMesh == 2)? sFromBathy: sCustomized;
                // Restarting at 1000 gives the mesh rows fixed numbers whatever the result count:
                // mesh 1001, max area 1002, max nodes 1003, map area group 1004, X1 to Y2 1005 to
                // 1008, output file 1009 and dfs2 1010. These numbers only stay unique while the
                // first block uses fewer than 1000.
                i = 1000;
                
                item = lannolorSePropertyGrid.Item.Add(sMesh, meshCaption, true, caption, meshCaption, true);
                item.Tag1 = ++i;
                item.Tag2 = Pfs;

                // MaxArea and MaxNodes pass their raw values, whereas the map area coordinates
                // below pass preformatted strings.
                item = lannolorSePropertyGrid.Item.Add(sMaxArea, Pfs.MaxArea, true, caption, Pfs.MaxArea.ToString(), true);
                item.Tag1 = ++i;
                item.Tag2 = Pfs;

                item = lannolorSePropertyGrid.Item.Add(sMaxNodes, Pfs.MaxNodes, true, caption, Pfs.MaxNodes.ToString(), true);
                item.Tag1 = ++i;
                item.Tag2 = Pfs;

                //Add map area
                parent = lannolorSePropertyGrid.Item.Add(sMapArea, string.Empty, true, caption, sMapArea, true);
                parent.IsBrowsable = true;
                parent.Tag1 = ++i;
                parent.Tag2 = Pfs;

                // Both the value and the display text are the N2 string, so the grid holds text
                // rounded to two decimals, not the raw number.
                item = parent.Children.Add("X1", Pfs.MapAreaX1.ToString(NumericFormat), true, caption, Pfs.MapAreaX1.ToString(NumericFormat), true);
                item.Tag1 = ++i;
                item.Tag2 = Pfs;
                item.Parent = parent;
         
                item = parent.Children.Add("X2", Pfs.MapAreaX2.ToString(NumericFormat), true, caption, Pfs.MapAreaX2.ToString(NumericFormat), true);
                item.Tag1 = ++i;
                item.Tag2 = Pfs;
                item.Parent = parent;

                item = parent.Children.Add("Y1", Pfs.MapAreaY1.ToString(NumericFormat), true, caption,  Pfs.MapAreaY1.ToString(NumericFormat), true);
                item.Tag1 = ++i;
                item.Tag2 = Pfs;
                item.Parent = parent;

                item = parent.Children.Add("Y2", Pfs.MapAreaY2.ToString(NumericFormat), true, caption, Pfs.MapAreaY2.ToString(NumericFormat), true);
                item.Tag1 = ++i;
                item.Tag2 = Pfs;
                item.Parent = parent;

                //Output file
                item = lannolorSePropertyGrid.Item.Add(sOutputFile, Pfs.OutputFileName, true, caption,  Pfs.OutputFileName, true);
                item.Tag1 = ++i;
                item.Tag2 = Pfs;

                //dfs2 file
                item = lannolorSePropertyGrid.Item.Add(sOutputDfs2, Pfs.OutputDfs2File, true, caption,  Pfs.OutputDfs2File.ToString(), true);
                item.Tag1 = ++i;
                item.Tag2 = Pfs;
            }

        }
        #endregion

        #region Dispose, InitializeComponent
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container is only disposed on explicit disposal and not when called from a
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup that creates the component container and sets font-based scaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

    }
}
