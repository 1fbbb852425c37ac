/*
 * Edits one flood mapping parameter set (the Pfs) through an input tab and an output tab. The
 * input tab covers result files, bathymetry, dikes, buildings and added areas; the output tab
 * covers mesh choice, map extent, element limits and output files. SetDataCore points a
 * BindingSource at the Pfs, rebuilds each pick list from root entries whose files exist on disk,
 * and restores the saved choices. Each edit handler writes the change into the Pfs and calls
 * SyncDataChanges, which runs the shared "FloodMappingPfs.General" sync point with this control as
 * sender; OnSynced skips its own notices and reloads on the others. Generate refreshes the extent
 * unless the mesh is customized, validates, saves a .pfs file and launches an engine, and the
 * button comes back on SimEnd.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ThinkGeo.MapSuite.Core;

using LANNOLOR.FloodMapping.Data;
using LANNOLOR.FloodWorkbenchEditor.Data;
using LANNOLOR.FloodWorkbenchEditor.Gui;
using LANNOLOR.SetupEditorEx.Data;
using LANNOLOR.SetupEditorEx.Gui;

namespace LANNOLOR.FloodMapping.Gui
{
    /// <summary>
    /// Tabular editor for a FloodMappingPfs. Control state and the Pfs are kept in step both by
    /// data bindings and by explicit writes in the change handlers.
    /// </summary>
    public class FloodMappingControl : TabularControlBase
    {
        #region fields
        /// <summary>
        /// Culture-aware format with two decimals and group separators, e.g. 1234.5 shows as
        /// "1,234.50" in an en-US culture. double.TryParse accepts group separators, so
        /// Output_TextChanged can read such text back.
        /// </summary>
        private const string NumericFormat = "N2";
        /// <summary>
        /// Zero formatted like every other coordinate. It is shown in the four corner boxes when
        /// the computed extent has no area.
        /// </summary>
        private string PlaceHolder = 0.0.ToString(NumericFormat);
        /// <summary>
        /// Every result file from the root that exists on disk, rebuilt on each
        /// UpdateResultsOptions.
        /// </summary>
        private List<OptionItem> allResults;
        /// <summary>
        /// The results still available to add: allResults minus anything whose display name matches
        /// a selected entry.
        /// </summary>
        private List<OptionItem> resultsOptions;
        /// <summary>
        /// After UpdateResultsOptions this is the same list instance as Pfs.OneDResultsFile, so
        /// adding and removing here changes the Pfs directly.
        /// </summary>
        private List<OptionItem> selectedResults;

        /// <summary>
        /// Designer container; Dispose releases it together with the BindingSource created on it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private BindingSource bsFloodMapping;
        private TabControl tabRoot;
        private TabPage tpInput;
        private TabPage tpOutput;
        private GroupBox gbResults;
        private ListBox lbOptions;
        private ListBox lbSelected;
        private Button btnRemove;
        private Button btnAdd;
        private GroupBox gbBathymetry;
        private ComboBox cbBathymatry;
        private GroupBox gbDikes;
        private ComboBox cbDikes;
        private GroupBox gbBuildings;
        private CheckBox cbUseBuilding;
        private ComboBox cbBuildings;
        private GroupBox gbAddAreas;
        private CheckBox cbUseAddAreas;
        private ComboBox cbAddAreas;
        private GroupBox gbOutput;
        private Label lblElementArea;
        private Label lblNodes;
        private TextBox tbMaxArea;
        private TextBox tbMaxNodes;
        private Label lblUnit;
        private GroupBox gbMapArea;
        private Label lblLowerLeft;
        private Label lblUpperRight;
        private Label lblX;
        private Label lblY;
        private TextBox tbUpperRigthY;
        private TextBox tbUpperRigthX;
        private TextBox tbLowerLeftY;
        private TextBox tbLowerLeftX;
        private Button btnCalculateExtent;
        private Button btnBrowse;
        private TextBox tbOutputFilePath;
        private Button btnGenerate;
        private Label label1;
        private Label lblProjection;
        private CheckBox cbOutputDfs2;
        private CheckBox cbUseBank;
        private Label lblMesh;
        private RadioButton rb2DResult;
        private RadioButton rbBathy;
        private RadioButton rbCustomized;
        private GroupBox groupBoxOutputDfs2;
        private CheckBox checkBoxUserSpecifiedSize;
        private Panel panel1;
        private TextBox textBoxOutputWidth;
        private TextBox textBoxOutputHeight;
        private Label labelOutputWidth;
        private Label labelOutputHeight;
        #endregion

        /// <summary>
        /// Designer setup runs first, then the optional inputs start switched off. Their combos
        /// stay disabled until the CheckedChanged handlers turn them on along with their
        /// checkboxes.
        /// </summary>
        public FloodMappingControl()
            : base()
        {
            InitializeComponent();
            cbUseBank.Checked = false;
            cbUseAddAreas.Checked = false;
            cbAddAreas.Enabled = false;
            cbUseBuilding.Checked = false;
            cbBuildings.Enabled = false;
            AutoFocus = true;
        }

        #region properties

        /// <summary>
        /// Hidden from the designer and from data binding because the base class owns the stored
        /// object. The getter yields null if the stored object is not a FloodMappingPfs.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(false)]
        public FloodMappingPfs Pfs
        {
            get { return GetPfs() as FloodMappingPfs; }
            set { SetPfs(value); }
        }
        #endregion

        #region Implement abstract methods

        /// <summary>
        /// Any change published on the general sync point, by this control or another, reaches
        /// OnSynced.
        /// </summary>
        protected override void InitSyncRules(SyncPump syncer)
        {
            syncer.SyncPoints["FloodMappingPfs.General"].Synced += OnSynced;
        }
        /// <summary>
        /// The sender check stops this control from reloading after its own SyncDataChanges. Such a
        /// reload would rebuild every list in the middle of an edit.
        /// </summary>
        private void OnSynced(object sender, SyncContext context)
        {
            if (sender == this) return;
            
            base.SetData();
        }

        /// <summary>
        /// Reload order matters: bindings first, then the pick lists, which also set which mesh
        /// radio buttons are enabled, and the mesh radio last.
        /// </summary>
        protected override void SetDataCore()
        {
            base.SetDataCore();

            // Repointing the binding source at the current Pfs and resetting it with false pushes
            // values into the bound controls without re-reading the property schema.
            bsFloodMapping.DataSource = Pfs;
            bsFloodMapping.ResetBindings(false);

            //  output projection
            Pfs.ProjString = Controller.Root.CoordinateSystem.MapProjection;

            // Names longer than 30 characters are cut to 27 plus "...", so a 40-character name
            // shows as exactly 30 characters.
            string strShortProjectionName = Controller.Root.CoordinateSystem.ShortProjectionName;
            if (strShortProjectionName.Length > 30)
                strShortProjectionName = strShortProjectionName.Substring(0, 27) + "...";
            lblProjection.Text = strShortProjectionName;

            // Read before the pick lists are rebuilt. Rebinding cbDikes can select the "Use"
            // entry, which unchecks cbUseBank and so writes false to UseDikes through its handler.
            bool useBank = Pfs.UseDikes;

            // Results come before bathymetry because UpdateResultsOptions sets rb2DResult.Enabled
            // and UpdateBathymetryOptions then falls back to it when no bathymetry exists.
            UpdateResultsOptions();
            UpdateDikesOptions();
            UpdateBuildingsOptions();
            UpdateAddAreasOptions();
            UpdateBathymetryOptions();

            //  check bank as last
            cbUseBank.Checked = useBank;

            // Codes 1, 2 and 3 map to the 2D result, bathymetry and customized meshes; any other
            // value leaves the radios as they are. Checking a radio runs
            // rbMeshOption_CheckedChanged, which writes the code back and sets which fields are
            // editable.
            switch (Pfs.OutputMesh)
            {
                case 1:
                    rb2DResult.Checked = true;
                    break;
                case 2:
                    rbBathy.Checked = true;
                    break;
                case 3:
                    rbCustomized.Checked = true;
                    break;
            }

            // output Depth Average Velocities file (.dfs2)
            cbOutputDfs2.Checked = Pfs.OutputDfs2File;
            // Setting this text also raises Output_TextChanged; the path box matches none of its
            // branches, so at most a sync results.
            tbOutputFilePath.Text = Pfs.OutputFileName;
            // Moves the caret to the end so a long path shows its file name rather than its
            // folder.
            tbOutputFilePath.Select(tbOutputFilePath.Text.Length, 0);

            //Output size
            panel1.Enabled = checkBoxUserSpecifiedSize.Checked = Pfs.UserSpecifiedSize;
            // Setting these texts raises Output_TextChanged, which parses them back into the Pfs
            // and syncs; OnSynced ignores that sync because this control is the sender.
            textBoxOutputWidth.Text = Pfs.OutputWidth.ToString(NumericFormat);
            textBoxOutputHeight.Text = Pfs.OutputHeight.ToString(NumericFormat);
        }
        #endregion

        /// <summary>
        /// Moves the highlighted items from the available list to the selected list, then rebinds
        /// both boxes. The rebind writes the selection into the Pfs and syncs it.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            ListBox.SelectedObjectCollection selectedItems = lbOptions.SelectedItems;
            if (selectedItems != null && selectedItems.Count > 0)
            {
                foreach (object o in selectedItems)
                {
                    resultsOptions.Remove((OptionItem)o);
                    selectedResults.Add((OptionItem)o);
                }

                RefreshListBoxes(true);
            }
        }

        /// <summary>
        /// Moves items back to the available list. They are appended at its end, so the list order
        /// can differ from the order after a reload.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            ListBox.SelectedObjectCollection selectedItems = lbSelected.SelectedItems;
            if (selectedItems != null && selectedItems.Count > 0)
            {
                foreach (object o in selectedItems)
                {
                    selectedResults.Remove((OptionItem)o);
                    resultsOptions.Add((OptionItem)o);
                }

                RefreshListBoxes(true);
            }
        }

        /// <summary>
        /// When both is false only the available list is rebound; every call in this control passes
        /// true.
        /// </summary>
        private void RefreshListBoxes(bool both)
        {
            #region  refresh result options
            // Clearing DataSource before assigning the same list instance again forces the list
            // box to rebind. Otherwise the change in list contents would not show. Refreshing the
            // list's currency manager keeps its position inside a list that has shrunk, since
            // Mono selects that position again on rebinding.
            lbOptions.DataSource = null;
            ((CurrencyManager)BindingContext[resultsOptions]).Refresh();
            // Display member is set again after each rebind because the list box shows items
            // through DisplayName.
            lbOptions.DataSource = resultsOptions;
            lbOptions.DisplayMember = "DisplayName";
            #endregion

            #region  refresh selecte results
            if (both)
            {
                lbSelected.DataSource = null;
                ((CurrencyManager)BindingContext[selectedResults]).Refresh();
                lbSelected.DataSource = selectedResults;
                lbSelected.DisplayMember = "DisplayName";
                // Keeps the Pfs pointing at the list shown in lbSelected, whichever instance
                // selectedResults holds.
                Pfs.OneDResultsFile = selectedResults;

                // Entries with Item above zero come from grids or meshes; river entries are those
                // with Item equal to zero, as btnCalculateExtent and
                // lbOptions_SelectedIndexChanged also assume.
                bool is2DResultExist = selectedResults.Find(sr => sr.Item > 0) != null;
                rb2DResult.Enabled = is2DResultExist;
                // If the last 2D entry was removed while the 2D mesh was chosen, the choice moves
                // to bathymetry when it is enabled, otherwise to customized. For example, removing
                // the only .dfsu result with no bathymetry available lands on customized.
                if (!is2DResultExist && rb2DResult.Checked && rbBathy.Enabled)
                {
                    rbBathy.Checked = true;
                }
                else if (!is2DResultExist && rb2DResult.Checked && rbCustomized.Enabled)
                {
                    rbCustomized.Checked = true;
                }

                // Moves back to the 2D mesh when 2D results exist but the customized radio is
                // checked while disabled.
                if (is2DResultExist && rbCustomized.Checked && !rbCustomized.Enabled)
                {
                    rb2DResult.Checked = true;
                }                

                // Publishes the new selection and any mesh change made just above.
                SyncDataChanges();
            }
            #endregion
        }
        /// <summary>
        /// Gathers river, grid and flexible mesh results whose files exist. Only grid and mesh
        /// entries carry an Item, so river entries keep Item at zero.
        /// </summary>
        private void UpdateResultsOptions()
        {
            allResults = (from river in Controller.Root.RiverResultsList
                          where !string.IsNullOrEmpty(river.FileName) && File.Exists(river.FileName)
                          select new OptionItem { ID = river.ID, FileName = river.FileName, DisplayName = river.DisplayName, ObjectID = river.ObjectID.ToString() })
                          .Union(from grid in Controller.Root.CartesianGridList
                                 where !string.IsNullOrEmpty(grid.FileName) && File.Exists(grid.FileName)
                                 select new OptionItem { ID = grid.ID, FileName = grid.FileName, DisplayName = grid.DisplayName,Item=grid.Item, ObjectID = grid.ObjectID.ToString() })
                          .Union(from mesh in Controller.Root.FlexibleMeshList
                                 where !string.IsNullOrEmpty(mesh.FileName) && File.Exists(mesh.FileName)
                                 select new OptionItem { ID = mesh.ID, FileName = mesh.FileName, DisplayName = mesh.DisplayName,Item=mesh.Item, ObjectID = mesh.ObjectID.ToString() })
                          .ToList();

            // River and 2D selections are kept in a single list. The 2D entries are folded into
            // OneDResultsFile once and then cleared, so a reload does not add them again, and from
            // here on that list is the only selection store.
            Pfs.OneDResultsFile.AddRange(Pfs.TwoDResultsFile);
            // Cleared so that the next reload does not append the same 2D entries a second time.
            Pfs.TwoDResultsFile.Clear();
            // Drops saved selections whose file and item no longer match any existing result. For
            // example, a saved mesh entry with item 2 is removed when its file has been deleted or
            // no longer offers that item.
            Pfs.OneDResultsFile.RemoveAll(o => allResults.Find(ar => ar.FileName == o.FileName && ar.Item == o.Item) == null);
            foreach (OptionItem item in Pfs.OneDResultsFile)
            {
                // The removal above guarantees that a result with this file name exists, so the
                // match is not null. Copying its name and IDs makes the selection show and address
                // the current root entries.
                OptionItem match = allResults.Find(ar => ar.FileName == item.FileName);
                item.DisplayName = match.DisplayName;
                item.ID = match.ID;
                item.ObjectID = match.ObjectID;
            }

            // From here on the buttons change the Pfs list itself.
            selectedResults = Pfs.OneDResultsFile;
            resultsOptions = new List<OptionItem>(allResults);
            foreach (OptionItem selected in selectedResults)
            {
                // Matching is by display name, so an available result sharing a name with a
                // selected one is hidden even if it points at a different file.
                resultsOptions.RemoveAll(r => r.DisplayName == selected.DisplayName);
            }

            RefreshListBoxes(true);
        }
        /// <summary>
        /// Builds the dike list with a leading placeholder whose ID is "Use" and whose file name is
        /// "None", standing for no dike. The bank checkbox and the extent calculation both treat
        /// that ID specially.
        /// </summary>
        private void UpdateDikesOptions()
        {
            if (Controller != null)
            {
                List<DikesPfs> dikesList = Controller.Root.Dikes.FindAll(dike => !string.IsNullOrEmpty(dike.FileName) && File.Exists(dike.FileName));
                List<DikesPfs> dikesListNew = new List<DikesPfs>();
                dikesListNew.Add(new DikesPfs(Controller.Root) { ID = "Use", FileName = "None" });
                dikesListNew.AddRange(dikesList);

                // A stored file name is a one-time hint. It is resolved to a dike by file name and
                // then cleared, so later reloads rely on Pfs.Dike alone.
                if (!string.IsNullOrEmpty(Pfs.DikesFileName))
                {
                    DikesPfs dike = dikesList.Find(l => l.FileName == Pfs.DikesFileName);
                    Pfs.DikesFileName = string.Empty;
                    if (dike != null)
                        Pfs.Dike = dike;
                }
                // Captured before rebinding, because assigning a DataSource selects the first item
                // and raises SelectedIndexChanged, whose handler overwrites Pfs.Dike.
                DikesPfs savedDike = Pfs.Dike;

                #region set dikes data source

                // Clearing first forces the combo to rebind even when the new list holds the same
                // items.
                cbDikes.DataSource = null;
                cbDikes.DataSource = dikesListNew;
                cbDikes.DisplayMember = "DisplayName";

                #endregion
                // The saved dike is restored only if an entry with the same ID is still listed.
                if (!string.IsNullOrEmpty(savedDike.ID) && dikesListNew.Find(dike => dike.ID == savedDike.ID) != null)
                {
                    cbDikes.SelectedItem = savedDike;
                }
                else if (dikesListNew.Count > 0)
                {
                    // Falls back to the first entry, which is the "Use" placeholder, and stores it
                    // in the Pfs.
                    cbDikes.SelectedIndex = 0;
                    Pfs.Dike = dikesListNew[0];
                }
                else
                    Pfs.Dike = new DikesPfs(Controller.Root);
            }
        }
        /// <summary>
        /// Same pattern as the dikes but without a placeholder entry. An empty list leaves a fresh
        /// BuildingsPfs in the Pfs.
        /// </summary>
        private void UpdateBuildingsOptions()
        {
            if (Controller != null)
            {
                List<BuildingsPfs> buildings = Controller.Root.Buildings.FindAll(building => !string.IsNullOrEmpty(building.FileName) && File.Exists(building.FileName));
                if (!string.IsNullOrEmpty(Pfs.BuildingsFileName))
                {
                    BuildingsPfs building = buildings.Find(l => l.FileName == Pfs.BuildingsFileName);
                    Pfs.BuildingsFileName = string.Empty;
                    if (building != null)
                        Pfs.Building = building;
                }

                // Captured before the DataSource reset, since that selects item 0 and the handler
                // writes it into Pfs.Building.
                BuildingsPfs savedBuilding = Pfs.Building;

                #region set buildings data source

                cbBuildings.DataSource = null;
                cbBuildings.DataSource = buildings;
                cbBuildings.DisplayMember = "DisplayName";

                #endregion

                // Restores the saved building by ID; otherwise the first building is taken, or a
                // blank one when none exist.
                if (!string.IsNullOrEmpty(savedBuilding.ID) && buildings.Find(build => build.ID == savedBuilding.ID) != null)
                {
                    cbBuildings.SelectedItem = savedBuilding;
                }
                else if (buildings.Count > 0)
                {
                    cbBuildings.SelectedIndex = 0;
                    Pfs.Building = buildings[0];
                }
                else
                    Pfs.Building = new BuildingsPfs(Controller.Root);
            }
        }
        /// <summary>
        /// Same pattern for the added flooded areas, read from the StorageAreasFileName hint and
        /// the Areas property.
        /// </summary>
        private void UpdateAddAreasOptions()
        {
            if (Controller != null)
            {
                List<AdditionalFloodedAreaPfs> areas = Controller.Root.AdditionalFloodedAreaList.FindAll(area => !string.IsNullOrEmpty(area.FileName) && File.Exists(area.FileName));
                if (!string.IsNullOrEmpty(Pfs.StorageAreasFileName))
                {
                    AdditionalFloodedAreaPfs area = areas.Find(l => l.FileName == Pfs.StorageAreasFileName);
                    Pfs.StorageAreasFileName = string.Empty;
                    if (area != null)
                        Pfs.Areas = area;
                }

                // Captured before the DataSource reset overwrites Pfs.Areas through the combo
                // handler.
                AdditionalFloodedAreaPfs savedArea = Pfs.Areas;

                #region set storage area data source

                cbAddAreas.DataSource = null;
                cbAddAreas.DataSource = areas;
                cbAddAreas.DisplayMember = "DisplayName";

                #endregion

                if (!string.IsNullOrEmpty(savedArea.ID) && areas.Find(area => area.ID == savedArea.ID) != null)
                {
                    cbAddAreas.SelectedItem = savedArea;
                }
                else if (areas.Count > 0)
                {
                    cbAddAreas.SelectedIndex = 0;
                    Pfs.Areas = areas[0];
                }
                else
                    Pfs.Areas = new AdditionalFloodedAreaPfs(Controller.Root);
            }
        }
        /// <summary>
        /// Lists grid and flexible mesh bathymetry files that exist. Only grid entries carry an
        /// Item, so the hint match below needs an equal item as well as an equal file name.
        /// </summary>
        private void UpdateBathymetryOptions()
        {
            if (Controller != null)
            {
                IEnumerable<OptionItem> bathyList = (from grid in Controller.Root.CartesianGridTopoList
                                                     where !string.IsNullOrEmpty(grid.FileName) && File.Exists(grid.FileName)
                                                     select new OptionItem 
                                                     { 
                                                         // Grid entry with its item number.
                                                         ID = grid.ID, 
                                                         FileName = grid.FileName, 
                                                         DisplayName = grid.DisplayName, 
                                                         ObjectID = grid.ObjectID.ToString(),
                                                         Item=grid.Item
                                                     })
                                     .Union(from mesh in Controller.Root.FlexibleMeshTopoList
                                            where !string.IsNullOrEmpty(mesh.FileName) && File.Exists(mesh.FileName)
                                            select new OptionItem 
                                            { 
                                                // Mesh entry, with Item left at its default.
                                                ID = mesh.ID, 
                                                FileName = mesh.FileName, 
                                                DisplayName = mesh.DisplayName, 
                                                ObjectID = mesh.ObjectID.ToString()
                                            });

                List<OptionItem> bathyOptions = bathyList.ToList();
                // One-time hint, cleared after lookup like the other file name hints.
                if (!string.IsNullOrEmpty(Pfs.BathymetryFileName))
                {
                    OptionItem bathyItem = bathyOptions.Find(l => l.FileName == Pfs.BathymetryFileName && l.Item == Pfs.BathyItem);
                    Pfs.BathymetryFileName = string.Empty;
                    if (bathyItem != null)
                        Pfs.BathySelected = bathyItem;
                }
                // Bathymetry as mesh source is offered only when at least one bathymetry file
                // exists. If it was chosen, the choice falls back to customized first and then to
                // the 2D mesh, the reverse of the order used in RefreshListBoxes.
                rbBathy.Enabled = bathyOptions.Count()>0;
                if (!rbBathy.Enabled&&rbBathy.Checked&&rbCustomized.Enabled)
                {
                    rbCustomized.Checked = true;
                }
                else if(!rbBathy.Enabled && rbBathy.Checked && rb2DResult.Enabled)
                {
                    rb2DResult.Checked = true;
                }
                // Captured before the DataSource reset, which would write item 0 into
                // Pfs.BathySelected.
                OptionItem savedBathy = Pfs.BathySelected;

                #region set bathymetry data source

                cbBathymatry.DataSource = null;
                cbBathymatry.DataSource = bathyOptions;
                cbBathymatry.DisplayMember = "DisplayName";
                // Looked up again by display name so the selection is an instance taken from the
                // new list; this gives null when no entry has that name.
                savedBathy = bathyOptions.Find(g => g.DisplayName == savedBathy.DisplayName);
                #endregion

                if (savedBathy != null && !string.IsNullOrEmpty(savedBathy.DisplayName))
                {
                    cbBathymatry.SelectedItem = savedBathy;
                }
                else if (bathyOptions.Count() > 0)
                {
                    // Falls back to the first bathymetry when the saved one is gone. An empty list
                    // stores a blank OptionItem instead.
                    cbBathymatry.SelectedIndex = 0;
                    Pfs.BathySelected = bathyOptions[0];
                }
                else
                    Pfs.BathySelected = new OptionItem();
            }
        }

        #region property changed
        /// <summary>
        /// Passing this control as sender lets OnSynced skip the echo while other listeners reload
        /// from the Pfs.
        /// </summary>
        private void SyncDataChanges()
        {
            Controller.Syncer.RunSynced("FloodMappingPfs.General", this, Pfs);
        }

        // Options
        private void cbUseBuilding_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox is also bound to UseBuildings, but this explicit write updates the Pfs
            // before the sync instead of waiting for the binding to push the value.
            cbBuildings.Enabled = cbUseBuilding.Checked;
            Pfs.UseBuildings = cbUseBuilding.Checked;

            SyncDataChanges();
        }
        private void cbUseAddAreas_CheckedChanged(object sender, EventArgs e)
        {
            cbAddAreas.Enabled = cbUseAddAreas.Checked;
            Pfs.UseStorageAreas = cbUseAddAreas.Checked;

            SyncDataChanges();
        }
        // Dikes
        private void cbDikes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is checked for null to skip changes that leave the combo with no
            // selection.
            if (cbDikes.SelectedItem != null)
            {
                DikesPfs selectedDike = (DikesPfs)cbDikes.SelectedItem;
                // Choosing the "Use" placeholder turns the bank option off and unchecks it; that
                // raises cbUseBank_CheckedChanged, which stores false in UseDikes.
                if (selectedDike.ID != "Use")
                {
                    cbUseBank.Enabled = true;
                }
                else
                {
                    cbUseBank.Enabled = false;
                    cbUseBank.Checked = false;
                }
                Pfs.Dike = selectedDike;

                SyncDataChanges();
            }
        }
        // Bathymetry
        private void cbBathymatry_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbBathymatry.SelectedItem != null)
            {
                Pfs.BathySelected = (OptionItem)cbBathymatry.SelectedItem;

                SyncDataChanges();
            }
        }

        // Buildings
        private void cbBuildings_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbBuildings.SelectedItem != null)
            {
                Pfs.Building = (BuildingsPfs)cbBuildings.SelectedItem;

                SyncDataChanges();
            }
        }

        // Storage Areas
        private void cbAddAreas_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbAddAreas.SelectedItem != null)
            {
                Pfs.Areas = (AdditionalFloodedAreaPfs)cbAddAreas.SelectedItem;

                SyncDataChanges();
            }
        }

        // Output
        private void Output_TextChanged(object sender, EventArgs e)
        {
            // One handler serves every numeric box and the path box, telling them apart by sender.
            // Text that does not parse is ignored, so typing "12a" keeps the last good value in
            // the Pfs and triggers no sync.
            TextBox tb = sender as TextBox;
            if (tb == tbMaxNodes)
            {
                int maxNodes = 0;
                // Node counts must be whole numbers; text such as "1.5" fails to parse and is
                // skipped.
                if (int.TryParse(tb.Text, out maxNodes))
                {
                    Pfs.MaxNodes = maxNodes;
                    SyncDataChanges();
                }
            }
            else
            {
                double num = 0.0;
                if (double.TryParse(tb.Text, out num))
                {
                    if (tb == tbMaxArea)
                        Pfs.MaxArea = num;
                    else if (tb == tbLowerLeftX)
                        Pfs.MapAreaX1 = num;
                    else if (tb == tbLowerLeftY)
                        Pfs.MapAreaY1 = num;
                    else if (tb == tbUpperRigthX)
                        Pfs.MapAreaX2 = num;
                    else if (tb == tbUpperRigthY)
                        Pfs.MapAreaY2 = num;
                    else if (tb == textBoxOutputWidth)
                        Pfs.OutputWidth=num;
                    else if (tb == textBoxOutputHeight)
                        Pfs.OutputHeight = num;
                    SyncDataChanges();
                }
            }
        }
        /// <summary>
        /// Builds the union of extents of the chosen inputs: selected result files, bathymetry, a
        /// real dike, and buildings or added areas when enabled. A river result is required to seed
        /// the rectangle. Every other extent whose width or height is 0.00001 or less is skipped.
        /// </summary>
        private void btnCalculateExtent_Click(object sender, EventArgs e)
        {
            RectangleShape result = new RectangleShape();

            //1d layers
            RiverResultsPlugIn riverPlugin = Controller.PlugIns[typeof(RiverResultsPlugIn).Name] as RiverResultsPlugIn;
            // The first entry with item zero is a river result. Its extent seeds the union without
            // the size check, and it is visited again in the loop below.
            OptionItem first = Pfs.OneDResultsFile.Find(o => o.Item == 0);
            if (first != null)
            {
                result = riverPlugin.GetLayerExtent(first.ObjectID);
            }
            else
            {
                MessageBox.Show("Please select at least one river results file to continue.");
                return;
            }

            foreach (OptionItem item in Pfs.OneDResultsFile)
            {
                if (!string.IsNullOrEmpty(item.FileName))
                {
                    // Extensions are lower-cased before the checks, so ".RES1D" also counts. Files
                    // with other extensions add nothing.
                    string ext = Path.GetExtension(item.FileName).ToLower();
                    if (ext == ".res11" || ext == ".res1d")
                    {
                        RectangleShape rs = riverPlugin.GetLayerExtent(item.ObjectID);
                        if ((rs.Width > 0.00001) && (rs.Height > 0.00001))
                        {
                            result.ExpandToInclude(rs);
                        }
                    }
                    else if (ext == ".dfs2")
                    {
                        ResultsCartesianGridPlugIn plugin = Controller.PlugIns[typeof(ResultsCartesianGridPlugIn).Name] as ResultsCartesianGridPlugIn;
                        RectangleShape rs = plugin.GetLayerExtent(item.ObjectID);
                        if ((rs.Width > 0.00001) && (rs.Height > 0.00001))
                        {
                            result.ExpandToInclude(rs);
                        }
                    }
                    else if (ext == ".dfsu")
                    {
                        FlexibleMeshPlugIn plugin = Controller.PlugIns[typeof(FlexibleMeshPlugIn).Name] as FlexibleMeshPlugIn;
                        RectangleShape rs = plugin.GetLayerExtent(item.ObjectID);
                        if ((rs.Width > 0.00001) && (rs.Height > 0.00001))
                        {
                            result.ExpandToInclude(rs);
                        }
                    }
                }
            }

            //2d layers

            if (!string.IsNullOrEmpty(Pfs.BathySelected.ObjectID))
            {
                // A .dfs2 bathymetry is a grid and any other file is a flexible mesh. A blank
                // selection has no ObjectID and is skipped by the check above.
                if (Path.GetExtension(Pfs.BathySelected.FileName).ToLower() == ".dfs2")
                {
                    TopoCartesianGridPlugIn plugin = Controller.PlugIns[typeof(TopoCartesianGridPlugIn).Name] as TopoCartesianGridPlugIn;
                    RectangleShape rs = plugin.GetLayerExtent(Pfs.BathySelected.ObjectID);
                    if ((rs.Width > 0.00001) && (rs.Height > 0.00001))
                    {
                        result.ExpandToInclude(rs);
                    }
                }
                else
                {
                    FlexibleMeshTopoPlugIn plugin = Controller.PlugIns[typeof(FlexibleMeshTopoPlugIn).Name] as FlexibleMeshTopoPlugIn;
                    RectangleShape rs = plugin.GetLayerExtent(Pfs.BathySelected.ObjectID);
                    if ((rs.Width > 0.00001) && (rs.Height > 0.00001))
                    {
                        result.ExpandToInclude(rs);
                    }
                }
            }
            // The "Use" placeholder carries a file name of "None", so the ID test is what excludes
            // it.
            if (!string.IsNullOrEmpty(Pfs.Dike.FileName) && Pfs.Dike.ID != "Use")
            {
                ShapeFileOverlayPlugIn plugin = Controller.PlugIns[typeof(ShapeFileOverlayPlugIn).Name] as ShapeFileOverlayPlugIn;
                RectangleShape rs = plugin.GetLayerExtent(Pfs.Dike.ObjectID.ToString());
                if ((rs.Width > 0.00001) && (rs.Height > 0.00001))
                {
                    result.ExpandToInclude(rs);
                }
            }
            // Buildings and added areas count only while their checkbox is on, even if a file is
            // selected.
            if (Pfs.UseBuildings && !string.IsNullOrEmpty(Pfs.Building.FileName))
            {
                BuildingsPlugIn plugin = Controller.PlugIns[typeof(BuildingsPlugIn).Name] as BuildingsPlugIn;
                RectangleShape rs = plugin.GetLayerExtent(Pfs.Building.ObjectID.ToString());
                if ((rs.Width > 0.00001) && (rs.Height > 0.00001))
                {
                    result.ExpandToInclude(rs);
                }
            }
            if (Pfs.UseStorageAreas && !string.IsNullOrEmpty(Pfs.Areas.FileName))
            {
                TopoAdditionalAreaPlugIn plugin = Controller.PlugIns[typeof(TopoAdditionalAreaPlugIn).Name] as TopoAdditionalAreaPlugIn;
                RectangleShape rs = plugin.GetLayerExtent(Pfs.Areas.ObjectID.ToString());
                if ((rs.Width > 0.00001) && (rs.Height > 0.00001))
                {
                    result.ExpandToInclude(rs);
                }
            }	
            
            // An extent with no area, e.g. one river reach spanning 500 by 0, resets the map area
            // to zero in both the boxes and the Pfs.
            if ((result.Width <= 0.00001) || (result.Height <= 0.00001))
            {
                tbLowerLeftX.Text = PlaceHolder;
                tbLowerLeftY.Text = PlaceHolder;
                tbUpperRigthX.Text = PlaceHolder;
                tbUpperRigthY.Text = PlaceHolder;

                Pfs.MapAreaX1 = 0.0;
                Pfs.MapAreaY1 = 0.0;
                Pfs.MapAreaX2 = 0.0;
                Pfs.MapAreaY2 = 0.0;
            }
            else
            {
                // Boxes show the corners rounded to two decimals, while the Pfs then receives the
                // exact values. For example, 123.456 displays as "123.46", but MapAreaX1 ends up
                // as 123.456 even though the text change first stored the rounded value.
                tbLowerLeftX.Text = result.LowerLeftPoint.X.ToString(NumericFormat);
                tbLowerLeftY.Text = result.LowerLeftPoint.Y.ToString(NumericFormat);
                tbUpperRigthX.Text = result.UpperRightPoint.X.ToString(NumericFormat);
                tbUpperRigthY.Text = result.UpperRightPoint.Y.ToString(NumericFormat);

                Pfs.MapAreaX1 = result.LowerLeftPoint.X;
                Pfs.MapAreaY1 = result.LowerLeftPoint.Y;
                Pfs.MapAreaX2 = result.UpperRightPoint.X;
                Pfs.MapAreaY2 = result.UpperRightPoint.Y;
            }

            SyncDataChanges();
        }
        /// <summary>
        /// For the 2D result and bathymetry meshes the extent is recomputed first. If no river
        /// result is selected, that step only shows its message, and generation still goes on to
        /// validation.
        /// </summary>
        private void btnGenerate_Click(object sender, EventArgs e)
        {
            if (Pfs.OutputMesh != 3)
            {
                btnCalculateExtent_Click(btnCalculateExtent, EventArgs.Empty);
            }
            bool check = Pfs.Validate(false);
            if (check)
            {
                // The parameter file sits beside the output with its extension replaced, e.g.
                // "out/flood.dfsu" becomes "out/flood.pfs".
                String pfsFileName = Path.ChangeExtension(Pfs.OutputFileName, ".pfs");
                Pfs.Save(pfsFileName);
                // The engine starts only if the save actually left a file on disk.
                check = File.Exists(pfsFileName);
                if (check)
                {
                   LaunchEngineWithCommandLine(pfsFileName);
                   // The button stays disabled until the engine reports SimEnd, which prevents
                   // two runs from starting together.
                   btnGenerate.Enabled = false;
               }
            }
        }

        /// <summary>
        /// Picks the .dfsu output path and derives the .dfs2 name from it, e.g. "flood.dfsu" gives
        /// "flood.dfs2".
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Output Flood Mapping File(*.dfsu)|*.dfsu";
            if (!string.IsNullOrEmpty(Pfs.OutputFileName))
            {
                dialog.FileName = Pfs.OutputFileName;
            }
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                Pfs.OutputFileName = dialog.FileName;
                tbOutputFilePath.Text = dialog.FileName;
                // Caret at the end keeps the file name visible in a long path.
                tbOutputFilePath.Select(tbOutputFilePath.Text.Length, 0);
                Pfs.OutputDfs2Name = Path.ChangeExtension(Pfs.OutputFileName, ".dfs2");
                SyncDataChanges();
            }
            dialog.Dispose();
        }
        /// <summary>
        /// The engine executable is named without a folder, so finding it is left to the launcher
        /// and the controller. The status handler is attached before the launch so callbacks raised
        /// once the run starts reach this control.
        /// </summary>
        private void LaunchEngineWithCommandLine(String pfsFile)
        {
            String engineFile = "LANNOLOR.FloodMapping.Engine.exe";
            EngineLauncher launcher = new EngineLauncher(pfsFile, engineFile);
            launcher.EngineStatusCB += launcher_EngineStatusCB;
            Controller.Launch(launcher);
        }
        /// <summary>
        /// Only SimEnd is acted on, re-enabling Generate; other statuses are ignored.
        /// </summary>
        private void launcher_EngineStatusCB(EngineLauncher.EngineStatusType type)
        {
            switch (type)
            {
                case EngineLauncher.EngineStatusType.SimEnd:
                    {
                        EnableButton(true);
                        break;
                    }
            }
        }

        /// <summary>
        /// Delegate type used to re-enter EnableButton on the UI thread.
        /// </summary>
        delegate void EnableGenerationButton(bool enable);
        /// <summary>
        /// Status callbacks can arrive off the UI thread. When InvokeRequired is true, the call is
        /// marshalled with Invoke, which waits until the UI thread has run it.
        /// </summary>
        private void EnableButton(bool enable)
        {
            if (btnGenerate.InvokeRequired)
            {
                EnableGenerationButton method = EnableButton;
                Invoke(method, new object[] { enable });
            }
            else
                btnGenerate.Enabled = enable;
        }

        private void cbOutputAsInput_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// One assignment both stores the flag in the Pfs and enables the dfs2 size group.
        /// </summary>
        private void cbOutputDfs2_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxOutputDfs2.Enabled = Pfs.OutputDfs2File = cbOutputDfs2.Checked;
        }
        private void cbUseBank_CheckedChanged(object sender, EventArgs e)
        {
            // Also runs when cbDikes_SelectedIndexChanged or SetDataCore sets Checked, so those
            // paths store UseDikes and sync as well.
            Pfs.UseDikes = cbUseBank.Checked;

            SyncDataChanges();
        }
        /// <summary>
        /// Runs for every checked and unchecked change of the three mesh radios. It first enables
        /// the limit boxes and the map area group, then disables what the sender's state requires.
        /// </summary>
        private void rbMeshOption_CheckedChanged(object sender, EventArgs e)
        {
            tbMaxArea.Enabled = true;
            tbMaxNodes.Enabled = true;
            gbMapArea.Enabled = true;

            RadioButton sndBtn = sender as RadioButton;
            if (sndBtn == null)
                return;

            if (sndBtn == rb2DResult)
            {
                // The 2D branch toggles the four corner boxes and the extent button one by one.
                // The reset at the top touches only the group, so these come back only when
                // rb2DResult itself reports being unchecked.
                tbMaxArea.Enabled = !(rb2DResult.Checked);
                tbMaxNodes.Enabled = !(rb2DResult.Checked);
                tbLowerLeftX.Enabled = !(rb2DResult.Checked);
                tbLowerLeftY.Enabled = !(rb2DResult.Checked);
                tbUpperRigthX.Enabled = !(rb2DResult.Checked);
                tbUpperRigthY.Enabled = !(rb2DResult.Checked);
                btnCalculateExtent.Enabled = !(rb2DResult.Checked);
                if (sndBtn.Checked)
                    Pfs.OutputMesh = 1;
            }
            else if (sndBtn == rbBathy)
            {
                // Bathymetry mode locks the limits and the whole map area group while it is
                // checked.
                tbMaxArea.Enabled = !(rbBathy.Checked);
                tbMaxNodes.Enabled = !(rbBathy.Checked);
                gbMapArea.Enabled = !(rbBathy.Checked);
                if (sndBtn.Checked)
                    Pfs.OutputMesh = 2;
            }
            else if (sndBtn == rbCustomized)
            {
                if (sndBtn.Checked)
                    Pfs.OutputMesh = 3;
            }

            // The map area needs checking only when neither the 2D result nor the bathymetry mesh
            // is chosen.
            Pfs.NeedVerifyMapArea = !(rb2DResult.Checked || rbBathy.Checked);

            SyncDataChanges();
        }
        /// <summary>
        /// Allows at most one river result and one 2D result in the selection. With one river
        /// already selected, highlighting another river disables Add, while highlighting a grid
        /// keeps it enabled.
        /// </summary>
        private void lbOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListBox.SelectedObjectCollection selectedItems = lbOptions.SelectedItems;
            if (selectedItems != null && selectedItems.Count > 0 && selectedResults != null && selectedResults.Count > 0)
            {                
                foreach (Object s in selectedItems)
                {
                    // Counts do not change inside the loop, so with several highlighted items the
                    // last one decides the button state.
                    int riverCount = selectedResults.FindAll(sr => sr.Item == 0).Count();
                    int twoDCount = selectedResults.Count - riverCount;
                    OptionItem item = s as OptionItem;
                    #region check Add btn.Enable
                    if (item.Item == 0)
                    {
                        if (riverCount > 0)
                        {
                            btnAdd.Enabled = false;
                        }
                        else if (riverCount == 0)
                        {
                            btnAdd.Enabled = true;
                        }
                    }
                    else if(item.Item > 0)
                    {
                        if (twoDCount == 0) 
                        {
                            btnAdd.Enabled = true;
                        }
                        else if (twoDCount > 0)
                        {
                            btnAdd.Enabled = false;
                        }
                    }
                    #endregion                    
                }                
            }
            else if (selectedResults == null || selectedResults.Count == 0)
            {
                // With nothing selected yet, anything can be added. A highlight that is cleared
                // while a selection exists leaves the button as it was.
                btnAdd.Enabled = true;
            }
        }

        private void checkBoxUserSpecifiedSize_CheckedChanged(object sender, EventArgs e)
        {
            // One assignment stores the flag and enables the width and height panel.
            Pfs.UserSpecifiedSize = panel1.Enabled= checkBoxUserSpecifiedSize.Checked;
        }
        #endregion

        /// <summary>
        /// Releases the designer container before the base class disposes the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout with text and positions taken from resources. Bindings target the
        /// BindingSource, which holds only the Pfs type until SetDataCore assigns the real object.
        /// The corner boxes are bound with "N2" formatting and push their values on validation.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FloodMappingControl));
            this.tabRoot = new System.Windows.Forms.TabControl();
            this.tpInput = new System.Windows.Forms.TabPage();
            this.gbAddAreas = new System.Windows.Forms.GroupBox();
            this.cbAddAreas = new System.Windows.Forms.ComboBox();
            this.cbUseAddAreas = new System.Windows.Forms.CheckBox();
            this.bsFloodMapping = new System.Windows.Forms.BindingSource(this.components);
            this.gbBuildings = new System.Windows.Forms.GroupBox();
            this.cbBuildings = new System.Windows.Forms.ComboBox();
            this.cbUseBuilding = new System.Windows.Forms.CheckBox();
            this.gbDikes = new System.Windows.Forms.GroupBox();
            this.cbUseBank = new System.Windows.Forms.CheckBox();
            this.cbDikes = new System.Windows.Forms.ComboBox();
            this.gbBathymetry = new System.Windows.Forms.GroupBox();
            this.cbBathymatry = new System.Windows.Forms.ComboBox();
            this.gbResults = new System.Windows.Forms.GroupBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lbOptions = new System.Windows.Forms.ListBox();
            this.lbSelected = new System.Windows.Forms.ListBox();
            this.tpOutput = new System.Windows.Forms.TabPage();
            this.gbOutput = new System.Windows.Forms.GroupBox();
            this.groupBoxOutputDfs2 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxOutputWidth = new System.Windows.Forms.TextBox();
            this.textBoxOutputHeight = new System.Windows.Forms.TextBox();
            this.labelOutputWidth = new System.Windows.Forms.Label();
            this.labelOutputHeight = new System.Windows.Forms.Label();
            this.checkBoxUserSpecifiedSize = new System.Windows.Forms.CheckBox();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.rbCustomized = new System.Windows.Forms.RadioButton();
            this.rbBathy = new System.Windows.Forms.RadioButton();
            this.cbOutputDfs2 = new System.Windows.Forms.CheckBox();
            this.rb2DResult = new System.Windows.Forms.RadioButton();
            this.lblMesh = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.tbOutputFilePath = new System.Windows.Forms.TextBox();
            this.gbMapArea = new System.Windows.Forms.GroupBox();
            this.lblProjection = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCalculateExtent = new System.Windows.Forms.Button();
            this.tbUpperRigthY = new System.Windows.Forms.TextBox();
            this.tbUpperRigthX = new System.Windows.Forms.TextBox();
            this.tbLowerLeftY = new System.Windows.Forms.TextBox();
            this.tbLowerLeftX = new System.Windows.Forms.TextBox();
            this.lblY = new System.Windows.Forms.Label();
            this.lblX = new System.Windows.Forms.Label();
            this.lblUpperRight = new System.Windows.Forms.Label();
            this.lblLowerLeft = new System.Windows.Forms.Label();
            this.lblUnit = new System.Windows.Forms.Label();
            this.tbMaxNodes = new System.Windows.Forms.TextBox();
            this.tbMaxArea = new System.Windows.Forms.TextBox();
            this.lblNodes = new System.Windows.Forms.Label();
            this.lblElementArea = new System.Windows.Forms.Label();
            this.tabRoot.SuspendLayout();
            this.tpInput.SuspendLayout();
            this.gbAddAreas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsFloodMapping)).BeginInit();
            this.gbBuildings.SuspendLayout();
            this.gbDikes.SuspendLayout();
            this.gbBathymetry.SuspendLayout();
            this.gbResults.SuspendLayout();
            this.tpOutput.SuspendLayout();
            this.gbOutput.SuspendLayout();
            this.groupBoxOutputDfs2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gbMapArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabRoot
            // 
            this.tabRoot.Controls.Add(this.tpInput);
            this.tabRoot.Controls.Add(this.tpOutput);
            resources.ApplyResources(this.tabRoot, "tabRoot");
            this.tabRoot.Name = "tabRoot";
            this.tabRoot.SelectedIndex = 0;
            // 
            // tpInput
            // 
            this.tpInput.Controls.Add(this.gbAddAreas);
            this.tpInput.Controls.Add(this.gbBuildings);
            this.tpInput.Controls.Add(this.gbDikes);
            this.tpInput.Controls.Add(this.gbBathymetry);
            this.tpInput.Controls.Add(this.gbResults);
            resources.ApplyResources(this.tpInput, "tpInput");
            this.tpInput.Name = "tpInput";
            this.tpInput.UseVisualStyleBackColor = true;
            // 
            // gbAddAreas
            // 
            this.gbAddAreas.Controls.Add(this.cbAddAreas);
            this.gbAddAreas.Controls.Add(this.cbUseAddAreas);
            resources.ApplyResources(this.gbAddAreas, "gbAddAreas");
            this.gbAddAreas.Name = "gbAddAreas";
            this.gbAddAreas.TabStop = false;
            // 
            // cbAddAreas
            // 
            this.cbAddAreas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAddAreas.FormattingEnabled = true;
            resources.ApplyResources(this.cbAddAreas, "cbAddAreas");
            this.cbAddAreas.Name = "cbAddAreas";
            this.cbAddAreas.SelectedIndexChanged += new System.EventHandler(this.cbAddAreas_SelectedIndexChanged);
            // 
            // cbUseAddAreas
            // 
            resources.ApplyResources(this.cbUseAddAreas, "cbUseAddAreas");
            this.cbUseAddAreas.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bsFloodMapping, "UseStorageAreas", true));
            this.cbUseAddAreas.Name = "cbUseAddAreas";
            this.cbUseAddAreas.UseVisualStyleBackColor = true;
            this.cbUseAddAreas.CheckedChanged += new System.EventHandler(this.cbUseAddAreas_CheckedChanged);
            // 
            // bsFloodMapping
            // 
            this.bsFloodMapping.DataSource = typeof(LANNOLOR.FloodMapping.Data.FloodMappingPfs);
            // 
            // gbBuildings
            // 
            this.gbBuildings.Controls.Add(this.cbBuildings);
            this.gbBuildings.Controls.Add(this.cbUseBuilding);
            resources.ApplyResources(this.gbBuildings, "gbBuildings");
            this.gbBuildings.Name = "gbBuildings";
            this.gbBuildings.TabStop = false;
            // 
            // cbBuildings
            // 
            this.cbBuildings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBuildings.FormattingEnabled = true;
            resources.ApplyResources(this.cbBuildings, "cbBuildings");
            this.cbBuildings.Name = "cbBuildings";
            this.cbBuildings.SelectedIndexChanged += new System.EventHandler(this.cbBuildings_SelectedIndexChanged);
            // 
            // cbUseBuilding
            // 
            resources.ApplyResources(this.cbUseBuilding, "cbUseBuilding");
            this.cbUseBuilding.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bsFloodMapping, "UseBuildings", true));
            this.cbUseBuilding.Name = "cbUseBuilding";
            this.cbUseBuilding.UseVisualStyleBackColor = true;
            this.cbUseBuilding.CheckedChanged += new System.EventHandler(this.cbUseBuilding_CheckedChanged);
            // 
            // gbDikes
            // 
            this.gbDikes.Controls.Add(this.cbUseBank);
            this.gbDikes.Controls.Add(this.cbDikes);
            resources.ApplyResources(this.gbDikes, "gbDikes");
            this.gbDikes.Name = "gbDikes";
            this.gbDikes.TabStop = false;
            // 
            // cbUseBank
            // 
            resources.ApplyResources(this.cbUseBank, "cbUseBank");
            this.cbUseBank.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bsFloodMapping, "UseDikes", true));
            this.cbUseBank.Name = "cbUseBank";
            this.cbUseBank.UseVisualStyleBackColor = true;
            this.cbUseBank.CheckedChanged += new System.EventHandler(this.cbUseBank_CheckedChanged);
            // 
            // cbDikes
            // 
            this.cbDikes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDikes.FormattingEnabled = true;
            resources.ApplyResources(this.cbDikes, "cbDikes");
            this.cbDikes.Name = "cbDikes";
            this.cbDikes.SelectedIndexChanged += new System.EventHandler(this.cbDikes_SelectedIndexChanged);
            // 
            // gbBathymetry
            // 
            this.gbBathymetry.Controls.Add(this.cbBathymatry);
            resources.ApplyResources(this.gbBathymetry, "gbBathymetry");
            this.gbBathymetry.Name = "gbBathymetry";
            this.gbBathymetry.TabStop = false;
            // 
            // cbBathymatry
            // 
            this.cbBathymatry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBathymatry.FormattingEnabled = true;
            resources.ApplyResources(this.cbBathymatry, "cbBathymatry");
            this.cbBathymatry.Name = "cbBathymatry";
            this.cbBathymatry.SelectedIndexChanged += new System.EventHandler(this.cbBathymatry_SelectedIndexChanged);
            // 
            // gbResults
            // 
            this.gbResults.Controls.Add(this.btnRemove);
            this.gbResults.Controls.Add(this.btnAdd);
            this.gbResults.Controls.Add(this.lbOptions);
            this.gbResults.Controls.Add(this.lbSelected);
            resources.ApplyResources(this.gbResults, "gbResults");
            this.gbResults.Name = "gbResults";
            this.gbResults.TabStop = false;
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lbOptions
            // 
            this.lbOptions.FormattingEnabled = true;
            resources.ApplyResources(this.lbOptions, "lbOptions");
            this.lbOptions.Name = "lbOptions";
            this.lbOptions.SelectedIndexChanged += new System.EventHandler(this.lbOptions_SelectedIndexChanged);
            // 
            // lbSelected
            // 
            this.lbSelected.FormattingEnabled = true;
            resources.ApplyResources(this.lbSelected, "lbSelected");
            this.lbSelected.Name = "lbSelected";
            // 
            // tpOutput
            // 
            this.tpOutput.Controls.Add(this.gbOutput);
            resources.ApplyResources(this.tpOutput, "tpOutput");
            this.tpOutput.Name = "tpOutput";
            this.tpOutput.UseVisualStyleBackColor = true;
            // 
            // gbOutput
            // 
            this.gbOutput.Controls.Add(this.groupBoxOutputDfs2);
            this.gbOutput.Controls.Add(this.rbCustomized);
            this.gbOutput.Controls.Add(this.btnGenerate);
            this.gbOutput.Controls.Add(this.rbBathy);
            this.gbOutput.Controls.Add(this.cbOutputDfs2);
            this.gbOutput.Controls.Add(this.rb2DResult);
            this.gbOutput.Controls.Add(this.lblMesh);
            this.gbOutput.Controls.Add(this.btnBrowse);
            this.gbOutput.Controls.Add(this.tbOutputFilePath);
            this.gbOutput.Controls.Add(this.gbMapArea);
            this.gbOutput.Controls.Add(this.lblUnit);
            this.gbOutput.Controls.Add(this.tbMaxNodes);
            this.gbOutput.Controls.Add(this.tbMaxArea);
            this.gbOutput.Controls.Add(this.lblNodes);
            this.gbOutput.Controls.Add(this.lblElementArea);
            resources.ApplyResources(this.gbOutput, "gbOutput");
            this.gbOutput.Name = "gbOutput";
            this.gbOutput.TabStop = false;
            // 
            // groupBoxOutputDfs2
            // 
            this.groupBoxOutputDfs2.Controls.Add(this.panel1);
            this.groupBoxOutputDfs2.Controls.Add(this.checkBoxUserSpecifiedSize);
            resources.ApplyResources(this.groupBoxOutputDfs2, "groupBoxOutputDfs2");
            this.groupBoxOutputDfs2.Name = "groupBoxOutputDfs2";
            this.groupBoxOutputDfs2.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBoxOutputWidth);
            this.panel1.Controls.Add(this.textBoxOutputHeight);
            this.panel1.Controls.Add(this.labelOutputWidth);
            this.panel1.Controls.Add(this.labelOutputHeight);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // textBoxOutputWidth
            // 
            resources.ApplyResources(this.textBoxOutputWidth, "textBoxOutputWidth");
            this.textBoxOutputWidth.Name = "textBoxOutputWidth";
            this.textBoxOutputWidth.TextChanged += new System.EventHandler(this.Output_TextChanged);
            // 
            // textBoxOutputHeight
            // 
            resources.ApplyResources(this.textBoxOutputHeight, "textBoxOutputHeight");
            this.textBoxOutputHeight.Name = "textBoxOutputHeight";
            this.textBoxOutputHeight.TextChanged += new System.EventHandler(this.Output_TextChanged);
            // 
            // labelOutputWidth
            // 
            resources.ApplyResources(this.labelOutputWidth, "labelOutputWidth");
            this.labelOutputWidth.Name = "labelOutputWidth";
            // 
            // labelOutputHeight
            // 
            resources.ApplyResources(this.labelOutputHeight, "labelOutputHeight");
            this.labelOutputHeight.Name = "labelOutputHeight";
            // 
            // checkBoxUserSpecifiedSize
            // 
            resources.ApplyResources(this.checkBoxUserSpecifiedSize, "checkBoxUserSpecifiedSize");
            this.checkBoxUserSpecifiedSize.Name = "checkBoxUserSpecifiedSize";
            this.checkBoxUserSpecifiedSize.UseVisualStyleBackColor = true;
            this.checkBoxUserSpecifiedSize.CheckedChanged += new System.EventHandler(this.checkBoxUserSpecifiedSize_CheckedChanged);
            // 
            // btnGenerate
            // 
            resources.ApplyResources(this.btnGenerate, "btnGenerate");
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.UseVisualStyleBackColor = true;
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // rbCustomized
            // 
            resources.ApplyResources(this.rbCustomized, "rbCustomized");
            this.rbCustomized.Name = "rbCustomized";
            this.rbCustomized.TabStop = true;
            this.rbCustomized.UseVisualStyleBackColor = true;
            this.rbCustomized.CheckedChanged += new System.EventHandler(this.rbMeshOption_CheckedChanged);
            // 
            // rbBathy
            // 
            resources.ApplyResources(this.rbBathy, "rbBathy");
            this.rbBathy.Name = "rbBathy";
            this.rbBathy.TabStop = true;
            this.rbBathy.UseVisualStyleBackColor = true;
            this.rbBathy.CheckedChanged += new System.EventHandler(this.rbMeshOption_CheckedChanged);
            // 
            // cbOutputDfs2
            // 
            resources.ApplyResources(this.cbOutputDfs2, "cbOutputDfs2");
            this.cbOutputDfs2.Name = "cbOutputDfs2";
            this.cbOutputDfs2.UseVisualStyleBackColor = true;
            this.cbOutputDfs2.CheckedChanged += new System.EventHandler(this.cbOutputDfs2_CheckedChanged);
            // 
            // rb2DResult
            // 
            resources.ApplyResources(this.rb2DResult, "rb2DResult");
            this.rb2DResult.Name = "rb2DResult";
            this.rb2DResult.TabStop = true;
            this.rb2DResult.UseVisualStyleBackColor = true;
            this.rb2DResult.CheckedChanged += new System.EventHandler(this.rbMeshOption_CheckedChanged);
            // 
            // lblMesh
            // 
            resources.ApplyResources(this.lblMesh, "lblMesh");
            this.lblMesh.Name = "lblMesh";
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // tbOutputFilePath
            // 
            this.tbOutputFilePath.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bsFloodMapping, "OutputFileName", true));
            resources.ApplyResources(this.tbOutputFilePath, "tbOutputFilePath");
            this.tbOutputFilePath.Name = "tbOutputFilePath";
            this.tbOutputFilePath.ReadOnly = true;
            this.tbOutputFilePath.TextChanged += new System.EventHandler(this.Output_TextChanged);
            // 
            // gbMapArea
            // 
            this.gbMapArea.Controls.Add(this.lblProjection);
            this.gbMapArea.Controls.Add(this.label1);
            this.gbMapArea.Controls.Add(this.btnCalculateExtent);
            this.gbMapArea.Controls.Add(this.tbUpperRigthY);
            this.gbMapArea.Controls.Add(this.tbUpperRigthX);
            this.gbMapArea.Controls.Add(this.tbLowerLeftY);
            this.gbMapArea.Controls.Add(this.tbLowerLeftX);
            this.gbMapArea.Controls.Add(this.lblY);
            this.gbMapArea.Controls.Add(this.lblX);
            this.gbMapArea.Controls.Add(this.lblUpperRight);
            this.gbMapArea.Controls.Add(this.lblLowerLeft);
            resources.ApplyResources(this.gbMapArea, "gbMapArea");
            this.gbMapArea.Name = "gbMapArea";
            this.gbMapArea.TabStop = false;
            // 
            // lblProjection
            // 
            resources.ApplyResources(this.lblProjection, "lblProjection");
            this.lblProjection.Name = "lblProjection";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnCalculateExtent
            // 
            resources.ApplyResources(this.btnCalculateExtent, "btnCalculateExtent");
            this.btnCalculateExtent.Name = "btnCalculateExtent";
            this.btnCalculateExtent.UseVisualStyleBackColor = true;
            this.btnCalculateExtent.Click += new System.EventHandler(this.btnCalculateExtent_Click);
            // 
            // tbUpperRigthY
            // 
            this.tbUpperRigthY.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bsFloodMapping, "MapAreaY2", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            resources.ApplyResources(this.tbUpperRigthY, "tbUpperRigthY");
            this.tbUpperRigthY.Name = "tbUpperRigthY";
            this.tbUpperRigthY.TextChanged += new System.EventHandler(this.Output_TextChanged);
            // 
            // tbUpperRigthX
            // 
            this.tbUpperRigthX.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bsFloodMapping, "MapAreaX2", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            resources.ApplyResources(this.tbUpperRigthX, "tbUpperRigthX");
            this.tbUpperRigthX.Name = "tbUpperRigthX";
            this.tbUpperRigthX.TextChanged += new System.EventHandler(this.Output_TextChanged);
            // 
            // tbLowerLeftY
            // 
            this.tbLowerLeftY.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bsFloodMapping, "MapAreaY1", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            resources.ApplyResources(this.tbLowerLeftY, "tbLowerLeftY");
            this.tbLowerLeftY.Name = "tbLowerLeftY";
            this.tbLowerLeftY.TextChanged += new System.EventHandler(this.Output_TextChanged);
            // 
            // tbLowerLeftX
            // 
            this.tbLowerLeftX.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bsFloodMapping, "MapAreaX1", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            resources.ApplyResources(this.tbLowerLeftX, "tbLowerLeftX");
            this.tbLowerLeftX.Name = "tbLowerLeftX";
            this.tbLowerLeftX.TextChanged += new System.EventHandler(this.Output_TextChanged);
            // 
            // lblY
            // 
            resources.ApplyResources(this.lblY, "lblY");
            this.lblY.Name = "lblY";
            // 
            // lblX
            // 
            resources.ApplyResources(this.lblX, "lblX");
            this.lblX.Name = "lblX";
            // 
            // lblUpperRight
            // 
            resources.ApplyResources(this.lblUpperRight, "lblUpperRight");
            this.lblUpperRight.Name = "lblUpperRight";
            // 
            // lblLowerLeft
            // 
            resources.ApplyResources(this.lblLowerLeft, "lblLowerLeft");
            this.lblLowerLeft.Name = "lblLowerLeft";
            // 
            // lblUnit
            // 
            resources.ApplyResources(this.lblUnit, "lblUnit");
            this.lblUnit.Name = "lblUnit";
            // 
            // tbMaxNodes
            // 
            this.tbMaxNodes.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bsFloodMapping, "MaxNodes", true));
            resources.ApplyResources(this.tbMaxNodes, "tbMaxNodes");
            this.tbMaxNodes.Name = "tbMaxNodes";
            this.tbMaxNodes.TextChanged += new System.EventHandler(this.Output_TextChanged);
            // 
            // tbMaxArea
            // 
            this.tbMaxArea.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bsFloodMapping, "MaxArea", true));
            resources.ApplyResources(this.tbMaxArea, "tbMaxArea");
            this.tbMaxArea.Name = "tbMaxArea";
            this.tbMaxArea.TextChanged += new System.EventHandler(this.Output_TextChanged);
            // 
            // lblNodes
            // 
            resources.ApplyResources(this.lblNodes, "lblNodes");
            this.lblNodes.Name = "lblNodes";
            // 
            // lblElementArea
            // 
            resources.ApplyResources(this.lblElementArea, "lblElementArea");
            this.lblElementArea.Name = "lblElementArea";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabRoot);
            this.Name = "FloodMappingControl";
            this.tabRoot.ResumeLayout(false);
            this.tpInput.ResumeLayout(false);
            this.gbAddAreas.ResumeLayout(false);
            this.gbAddAreas.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsFloodMapping)).EndInit();
            this.gbBuildings.ResumeLayout(false);
            this.gbBuildings.PerformLayout();
            this.gbDikes.ResumeLayout(false);
            this.gbDikes.PerformLayout();
            this.gbBathymetry.ResumeLayout(false);
            this.gbResults.ResumeLayout(false);
            this.tpOutput.ResumeLayout(false);
            this.gbOutput.ResumeLayout(false);
            this.gbOutput.PerformLayout();
            this.groupBoxOutputDfs2.ResumeLayout(false);
            this.groupBoxOutputDfs2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gbMapArea.ResumeLayout(false);
            this.gbMapArea.PerformLayout();
            this.ResumeLayout(false);

        }

    }
}
