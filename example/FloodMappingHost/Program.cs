// The example host. It does the editor's part for the plug-in and no more: it builds the
// workbench's setup from an input folder, and shows the flood mapping editor and its property
// panel side by side in one window, on a new flood mapping setup.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using LANNOLOR.FloodMapping.Data;
using LANNOLOR.FloodMapping.Gui;
using LANNOLOR.FloodWorkbenchEditor.Data;
using LANNOLOR.FloodWorkbenchEditor.Gui;
using LANNOLOR.SetupEditorEx.Data;

namespace LANNOLOR.FloodMapping.Example
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            FloodWorkbenchPfs root = LoadRoot(args[0]);
            Application.Run(CreateWindow(root, new FloodMappingPfs(root)));
        }

        /// <summary>
        /// Reads results/ (*.res11 and *.res1d river results, *.dfs2 grid and *.dfsu mesh results),
        /// bathymetry/ (*.dfs2 grid and *.dfsu mesh topography), dikes/, buildings/ and areas/
        /// (*.shp), and the first line of projection.txt.
        /// </summary>
        public static FloodWorkbenchPfs LoadRoot(string folder)
        {
            FloodWorkbenchPfs root = new FloodWorkbenchPfs();
            string results = Path.Combine(folder, "results");
            string bathymetry = Path.Combine(folder, "bathymetry");
            AddFiles(root.RiverResultsList, results, "*.res11", 0, () => new FileItemPfs(root));
            AddFiles(root.RiverResultsList, results, "*.res1d", 0, () => new FileItemPfs(root));
            AddFiles(root.CartesianGridList, results, "*.dfs2", 1, () => new FileItemPfs(root));
            AddFiles(root.FlexibleMeshList, results, "*.dfsu", 1, () => new FileItemPfs(root));
            AddFiles(root.CartesianGridTopoList, bathymetry, "*.dfs2", 1, () => new FileItemPfs(root));
            AddFiles(root.FlexibleMeshTopoList, bathymetry, "*.dfsu", 0, () => new FileItemPfs(root));
            AddFiles(root.Dikes, Path.Combine(folder, "dikes"), "*.shp", 0, () => new DikesPfs(root));
            AddFiles(root.Buildings, Path.Combine(folder, "buildings"), "*.shp", 0, () => new BuildingsPfs(root));
            AddFiles(root.AdditionalFloodedAreaList, Path.Combine(folder, "areas"), "*.shp", 0, () => new AdditionalFloodedAreaPfs(root));

            string projection = Path.Combine(folder, "projection.txt");
            if (File.Exists(projection))
            {
                root.CoordinateSystem.MapProjection = root.CoordinateSystem.ShortProjectionName = File.ReadLines(projection).First();
            }
            return root;
        }

        private static void AddFiles<T>(List<T> list, string folder, string pattern, int item, Func<T> create) where T : FileItemPfs
        {
            if (!Directory.Exists(folder)) return;
            foreach (string file in Directory.GetFiles(folder, pattern).OrderBy(f => f))
            {
                T fileItem = create();
                fileItem.ID = Path.GetFileName(file);
                fileItem.FileName = Path.GetFullPath(file);
                fileItem.Item = item;
                list.Add(fileItem);
            }
        }

        /// <summary>
        /// Joins the editor and the property panel to one controller and one setup, and fills them.
        /// </summary>
        public static Form CreateWindow(FloodWorkbenchPfs root, FloodMappingPfs pfs)
        {
            FloodWorkbenchController controller = new FloodWorkbenchController(root);
            FloodMappingControl editor = new FloodMappingControl { Dock = DockStyle.Fill };
            FloodMappingPropertyControl properties = new FloodMappingPropertyControl { Dock = DockStyle.Right, Width = 320 };
            editor.Controller = controller;
            properties.Controller = controller;
            editor.Pfs = pfs;
            properties.Pfs = pfs;

            Form window = new Form { Text = pfs.GetTitle(0) };
            window.ClientSize = new System.Drawing.Size(editor.Width + properties.Width, editor.Height);
            window.Controls.Add(editor);
            window.Controls.Add(properties);
            editor.SetData();
            properties.SetData();
            return window;
        }
    }
}
