/*
 * Drives the flood mapping editor and its property panel through their WinForms controls, found by
 * name, as a user would: selecting list entries, clicking buttons, ticking boxes and typing text,
 * then checking both the controls and the FloodMappingPfs they edit. Each test opens a window with
 * Open, which loads the workbench from a folder, lets the test fill the setup as a saved one would
 * be, and only then builds the window, so the controls see those values when they first fill
 * themselves. Tests in this assembly run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

using LANNOLOR.FloodMapping.Data;
using LANNOLOR.FloodMapping.Example;
using LANNOLOR.FloodMapping.Gui;
using LANNOLOR.FloodWorkbenchEditor.Data;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANNOLOR.FloodMapping.Tests
{
    /// <summary>
    /// The editor's and the property panel's jobs, driven as a user drives them, on the two
    /// controls as the example host joins them over stubs/sample.
    /// </summary>
    public class EditorTests : IDisposable
    {
        /// <summary>
        /// Four levels above the test binary's folder; the tests expect it to hold river.res11,
        /// channel.res1d, flood.dfs2 and flood.dfsu results, terrain.dfs2 and terrain.dfsu
        /// bathymetry, one dike, building and storage area file, and projection.txt.
        /// </summary>
        private static readonly string SampleFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/sample"));
        private Form window;
        private FloodMappingPfs pfs;

        /// <summary>
        /// Disposes any earlier window so one test can reopen. The saved callback runs before
        /// CreateWindow, whose SetData calls then read whatever the callback put into the setup; a
        /// null folder means the sample folder.
        /// </summary>
        private void Open(Action<FloodMappingPfs> saved = null, string folder = null)
        {
            window?.Dispose();
            FloodWorkbenchPfs root = Program.LoadRoot(folder ?? SampleFolder);
            pfs = new FloodMappingPfs(root);
            saved?.Invoke(pfs);
            window = Program.CreateWindow(root, pfs);
            window.Show();
        }

        /// <summary>
        /// Every test calls Open, so window is set by the time xUnit disposes the class.
        /// </summary>
        public void Dispose()
        {
            window.Dispose();
        }

        /// <summary>
        /// Searches nested controls too; Single throws when no control or more than one has the
        /// name, so a renamed control fails at lookup rather than later.
        /// </summary>
        private T Find<T>(string name) where T : Control
        {
            return (T)window.Controls.Find(name, true).Single();
        }

        private static string Sample(string file)
        {
            return Path.Combine(SampleFolder, file);
        }

        /// <summary>
        /// Gives the displayed text of each bound item in list order, read through DataSource, so
        /// the box must be data-bound.
        /// </summary>
        private static string[] Names(ListControl box)
        {
            return ((System.Collections.IEnumerable)box.DataSource).Cast<object>().Select(o => box.GetItemText(o)).ToArray();
        }

        /// <summary>
        /// Picks the bound item whose displayed text matches, throwing if none or several do, and
        /// sets it as the selection so the control's selection change handlers run.
        /// </summary>
        private void Select(ListControl box, string name)
        {
            object item = ((System.Collections.IEnumerable)box.DataSource).Cast<object>().Single(o => box.GetItemText(o) == name);
            if (box is ListBox) ((ListBox)box).SelectedItem = item;
            else ((ComboBox)box).SelectedItem = item;
        }

        private void Add(string name)
        {
            Select(Find<ListBox>("lbOptions"), name);
            Find<Button>("btnAdd").PerformClick();
        }

        private void ShowOutputTab()
        {
            TabControl tabs = Find<TabControl>("tabRoot");
            tabs.SelectedTab = tabs.TabPages["tpOutput"];
        }

        [Fact]
        public void OpeningASetupResolvesWhatItNamesAgainstTheFiles()
        {
            // The saved setup names gone.res11, which the folder lacks, and puts flood.dfsu in
            // TwoDResultsFile; the expected selection below drops the missing file and adds the 2D
            // result after the river result.
            Open(saved =>
            {
                saved.OneDResultsFile.Add(new OptionItem { FileName = Sample("results/river.res11") });
                saved.OneDResultsFile.Add(new OptionItem { FileName = Sample("results/gone.res11") });
                saved.TwoDResultsFile.Add(new OptionItem { FileName = Sample("results/flood.dfsu"), Item = 1 });
                saved.DikesFileName = Sample("dikes/dike.shp");
                saved.BuildingsFileName = Sample("buildings/buildings.shp");
                saved.StorageAreasFileName = Sample("areas/storage.shp");
                saved.BathymetryFileName = Sample("bathymetry/terrain.dfsu");
            });

            Assert.Equal(new[] { "river.res11", "flood.dfsu" }, Names(Find<ListBox>("lbSelected")));
            Assert.Equal(new[] { "channel.res1d", "flood.dfs2" }, Names(Find<ListBox>("lbOptions")));
            // Reopening the setup does not add its saved 2D results a second time.
            window.Controls.OfType<FloodMappingControl>().Single().SetData();
            Assert.Equal(new[] { "river.res11", "flood.dfsu" }, Names(Find<ListBox>("lbSelected")));
            // The dike box offers None ahead of the dike files.
            Assert.Equal(new[] { "None", "dike.shp" }, Names(Find<ComboBox>("cbDikes")));
            Assert.Equal("dike.shp", pfs.Dike.DisplayName);
            Assert.Equal("buildings.shp", Find<ComboBox>("cbBuildings").Text);
            Assert.Equal("storage.shp", pfs.Areas.DisplayName);
            Assert.Equal("terrain.dfsu", Find<ComboBox>("cbBathymatry").Text);
            // Once opened, the four saved file names are emptied, their files now held by the
            // layer items and boxes.
            Assert.Equal("", pfs.DikesFileName + pfs.BuildingsFileName + pfs.StorageAreasFileName + pfs.BathymetryFileName);
            // The label shows the first 27 characters of the projection name followed by "...",
            // while ProjString keeps it whole.
            Assert.Equal("WGS_1984_UTM_Zone_32N_Trans...", Find<Label>("lblProjection").Text);
            Assert.Equal("WGS_1984_UTM_Zone_32N_Transverse_Mercator", pfs.ProjString);

            // A saved bathymetry whose item is gone falls back to the first.
            Open(saved =>
            {
                saved.BathymetryFileName = Sample("bathymetry/terrain.dfsu");
                // LoadRoot gives bathymetry meshes item 0, so nothing matches terrain.dfsu with
                // item 3 and the first bathymetry, terrain.dfs2, is chosen.
                saved.BathyItem = 3;
            });
            Assert.Equal("terrain.dfs2", pfs.BathySelected.DisplayName);
        }

        [Fact]
        public void ChoosingResultsAllowsOneRiverAndOne2DResult()
        {
            Open();
            ListBox options = Find<ListBox>("lbOptions");
            Button add = Find<Button>("btnAdd");
            RadioButton from2D = Find<RadioButton>("rb2DResult");
            // The 2D result mesh option stays disabled until a 2D result is selected.
            Assert.False(from2D.Enabled);

            Add("river.res11");
            // With a river result already selected, a second river result cannot be added, while a
            // 2D result can; after one 2D result, another is refused.
            Select(options, "channel.res1d");
            Assert.False(add.Enabled);
            Select(options, "flood.dfs2");
            Assert.True(add.Enabled);
            add.PerformClick();
            Assert.True(from2D.Enabled);
            Select(options, "flood.dfsu");
            Assert.False(add.Enabled);
            Assert.Equal(new[] { "river.res11", "flood.dfs2" }, pfs.OneDResultsFile.Select(o => o.DisplayName));

            Select(Find<ListBox>("lbSelected"), "flood.dfs2");
            Find<Button>("btnRemove").PerformClick();
            // A removed result goes back to the end of the options list, and the 2D mesh option is
            // disabled again.
            Assert.Equal(new[] { "channel.res1d", "flood.dfsu", "flood.dfs2" }, Names(options));
            Assert.Equal(new[] { "river.res11" }, pfs.OneDResultsFile.Select(o => o.DisplayName));
            Assert.False(from2D.Enabled);
        }

        [Fact]
        public void DikesBuildingsAndStorageAreasAreUsedOnlyWhenChosen()
        {
            Open();
            ComboBox dikes = Find<ComboBox>("cbDikes");
            CheckBox useDikes = Find<CheckBox>("cbUseBank");
            // The use-dikes box is enabled only while a dike file is chosen; switching back to
            // None also unticks it and clears UseDikes.
            Assert.False(useDikes.Enabled);
            Select(dikes, "dike.shp");
            useDikes.Checked = true;
            Assert.True(pfs.UseDikes);
            Select(dikes, "None");
            Assert.False(useDikes.Enabled);
            Assert.False(useDikes.Checked);
            Assert.False(pfs.UseDikes);
            Assert.Equal("Use", pfs.Dike.ID);

            // Buildings and storage areas work the other way round: ticking the use box enables
            // the file box.
            Assert.False(Find<ComboBox>("cbBuildings").Enabled);
            Find<CheckBox>("cbUseBuilding").Checked = true;
            Assert.True(Find<ComboBox>("cbBuildings").Enabled);
            Assert.True(pfs.UseBuildings);
            Find<CheckBox>("cbUseAddAreas").Checked = true;
            Assert.True(Find<ComboBox>("cbAddAreas").Enabled);
            Assert.True(pfs.UseStorageAreas);
        }

        [Fact]
        public void MeshOptionsLockTheirBoxesAndNumbersReachTheSetup()
        {
            Open();
            Add("flood.dfs2");
            ShowOutputTab();
            TextBox maxArea = Find<TextBox>("tbMaxArea");

            // The three radio buttons set OutputMesh to 1, 2 and 3; only the customized mesh
            // enables the size and map area boxes and asks Validate to check the corners.
            Find<RadioButton>("rb2DResult").Checked = true;
            Assert.Equal(1, pfs.OutputMesh);
            Assert.False(pfs.NeedVerifyMapArea);
            Assert.False(maxArea.Enabled);
            Assert.False(Find<TextBox>("tbLowerLeftX").Enabled);
            Assert.False(Find<Button>("btnCalculateExtent").Enabled);

            Find<RadioButton>("rbBathy").Checked = true;
            Assert.Equal(2, pfs.OutputMesh);
            Assert.False(pfs.NeedVerifyMapArea);
            Assert.False(maxArea.Enabled);
            Assert.False(Find<GroupBox>("gbMapArea").Enabled);

            Find<RadioButton>("rbCustomized").Checked = true;
            Assert.Equal(3, pfs.OutputMesh);
            Assert.True(pfs.NeedVerifyMapArea);
            Assert.True(maxArea.Enabled);
            Assert.True(Find<GroupBox>("gbMapArea").Enabled);
            Assert.True(Find<TextBox>("tbLowerLeftX").Enabled);

            maxArea.Text = "12.5";
            Find<TextBox>("tbMaxNodes").Text = "300";
            // Text that does not parse leaves the last valid value in the setup, so MaxNodes stays
            // 300.
            Find<TextBox>("tbMaxNodes").Text = "many";
            Assert.Equal(12.5, pfs.MaxArea);
            Assert.Equal(300, pfs.MaxNodes);
        }

        [Fact]
        public void CalculateExtentTakesTheUnionOfTheChosenLayers()
        {
            Open();
            Add("river.res11");
            Add("flood.dfs2");
            ShowOutputTab();
            Button calculate = Find<Button>("btnCalculateExtent");
            calculate.PerformClick();
            // The map area is the union of the chosen layers' extents; ticking dikes, buildings
            // and storage areas widens it from -50, 100, 400, 700 to -50, -40, 600, 900.
            Assert.Equal(new[] { -50.0, 100, 400, 700 }, new[] { pfs.MapAreaX1, pfs.MapAreaY1, pfs.MapAreaX2, pfs.MapAreaY2 });
            // The boxes show values in N2 format under the current culture, so the expected text
            // is formatted the same way.
            Assert.Equal((-50.0).ToString("N2"), Find<TextBox>("tbLowerLeftX").Text);
            Assert.Equal(700.0.ToString("N2"), Find<TextBox>("tbUpperRigthY").Text);

            Select(Find<ComboBox>("cbDikes"), "dike.shp");
            Find<CheckBox>("cbUseBuilding").Checked = true;
            Find<CheckBox>("cbUseAddAreas").Checked = true;
            calculate.PerformClick();
            Assert.Equal(new[] { -50.0, -40, 600, 900 }, new[] { pfs.MapAreaX1, pfs.MapAreaY1, pfs.MapAreaX2, pfs.MapAreaY2 });
        }

        [Fact]
        public void CalculateExtentGivesZerosWhenNothingHasAnExtent()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(folder, "results"));
            // A layer file with no coordinate pairs has an empty extent, so the calculated corners
            // all become 0, replacing the 5 typed before.
            File.WriteAllText(Path.Combine(folder, "results/empty.res11"), "no pairs here\n");
            Open(null, folder);
            Add("empty.res11");
            ShowOutputTab();
            Find<TextBox>("tbLowerLeftX").Text = "5";
            Assert.Equal(5, pfs.MapAreaX1);

            Find<Button>("btnCalculateExtent").PerformClick();
            Assert.Equal(0, pfs.MapAreaX1);
            Assert.Equal(0.0.ToString("N2"), Find<TextBox>("tbLowerLeftX").Text);
            Assert.Equal(0.0.ToString("N2"), Find<TextBox>("tbUpperRigthY").Text);
        }

        [Fact]
        public void OutputBoxesSetTheSetup()
        {
            Open();
            ShowOutputTab();
            Find<CheckBox>("cbOutputDfs2").Checked = true;
            Assert.True(pfs.OutputDfs2File);
            // Each tick also enables the group of boxes that belongs to it.
            Assert.True(Find<GroupBox>("groupBoxOutputDfs2").Enabled);
            Find<CheckBox>("checkBoxUserSpecifiedSize").Checked = true;
            Assert.True(pfs.UserSpecifiedSize);
            Assert.True(Find<Panel>("panel1").Enabled);
        }

        [Fact]
        public void PropertyPanelShowsTheSetupAndIsRebuiltOnEachChange()
        {
            Open();
            TreeView grid = Find<TreeView>("lannolorSePropertyGrid");
            // The grid keeps 11 top-level rows; after two results are added the count is unchanged
            // and the first row holds one child per selected result, so rows are rebuilt rather
            // than appended.
            Assert.Equal(11, grid.Nodes.Count);
            Assert.Equal("Bathymetry: terrain.dfs2", grid.Nodes[1].Text);
            Assert.Equal(new[] { "File: None", "Use dikes: False" }, grid.Nodes[2].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("Additional storage areas", grid.Nodes[4].Text.Split(':')[0]);

            Add("river.res11");
            Add("flood.dfs2");
            Assert.Equal(11, grid.Nodes.Count);
            Assert.Equal(new[] { "river.res11", "flood.dfs2" }, grid.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void GenerateSavesTheSetupAndRunsTheEngine()
        {
            Open();
            Add("river.res11");
            ShowOutputTab();
            // The customized mesh turns on Validate's map area check, so the extent is calculated
            // to fill the corners first.
            Find<RadioButton>("rbCustomized").Checked = true;
            Find<Button>("btnCalculateExtent").PerformClick();
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            pfs.OutputFileName = Path.Combine(folder, "flood.dfsu");
            Button generate = Find<Button>("btnGenerate");

            generate.PerformClick();
            // The setup is saved beside the output file under the same name with the .pfs
            // extension.
            Assert.True(File.Exists(Path.Combine(folder, "flood.pfs")));
            Assert.False(generate.Enabled);
            DateTime deadline = DateTime.Now.AddSeconds(30);
            // The button stays disabled while the engine runs; the loop pumps the message queue
            // for up to 30 seconds until it is enabled again, and the engine's log beside the
            // setup must then show the setup's first header as read.
            while (!generate.Enabled && DateTime.Now < deadline)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(generate.Enabled);
            Assert.Contains("Read: [FloodMapping]", File.ReadAllLines(Path.Combine(folder, "flood.log")));
        }
    }
}
