// Stand-in for the flood workbench editor that loads the plug-in (LANNOLOR.FloodWorkbenchEditor.Gui
// and LANNOLOR.FloodWorkbenchEditor.Data), which can't be had here. It holds only the members the
// plug-in calls: the workbench's setup, its controller, the layer plug-ins and the property
// control base. The real layer formats are the editor's: here a layer file is text, one "x y"
// pair a line.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ThinkGeo.MapSuite.Core;

using LANNOLOR.FloodMapping.Gui;
using LANNOLOR.FloodWorkbenchEditor.Data;
using LANNOLOR.SetupEditorEx.Data;
using LANNOLOR.SetupEditorEx.Gui;

namespace LANNOLOR.FloodWorkbenchEditor.Data
{
    /// <summary>
    /// The workbench's setup: the files it holds and its coordinate system.
    /// </summary>
    public class FloodWorkbenchPfs
    {
        public List<FileItemPfs> RiverResultsList { get; } = new List<FileItemPfs>();
        public List<FileItemPfs> CartesianGridList { get; } = new List<FileItemPfs>();
        public List<FileItemPfs> FlexibleMeshList { get; } = new List<FileItemPfs>();
        public List<FileItemPfs> CartesianGridTopoList { get; } = new List<FileItemPfs>();
        public List<FileItemPfs> FlexibleMeshTopoList { get; } = new List<FileItemPfs>();
        public List<DikesPfs> Dikes { get; } = new List<DikesPfs>();
        public List<BuildingsPfs> Buildings { get; } = new List<BuildingsPfs>();
        public List<AdditionalFloodedAreaPfs> AdditionalFloodedAreaList { get; } = new List<AdditionalFloodedAreaPfs>();
        public CoordinateSystem CoordinateSystem { get; } = new CoordinateSystem();
    }

    public class CoordinateSystem
    {
        public string MapProjection { get; set; } = string.Empty;
        public string ShortProjectionName { get; set; } = string.Empty;
    }

    public class DikesPfs : FileItemPfs
    {
        public DikesPfs(FloodWorkbenchPfs root) : base(root) { }
    }

    public class BuildingsPfs : FileItemPfs
    {
        public BuildingsPfs(FloodWorkbenchPfs root) : base(root) { }
    }

    public class AdditionalFloodedAreaPfs : FileItemPfs
    {
        public AdditionalFloodedAreaPfs(FloodWorkbenchPfs root) : base(root) { }
    }
}

namespace LANNOLOR.FloodWorkbenchEditor.Gui
{
    /// <summary>
    /// The base of the property panels: a property grid filling the control.
    /// </summary>
    public abstract class PropertyControlBase : TabularControlBase
    {
        protected LannolorSePropertyGrid lannolorSePropertyGrid;

        protected PropertyControlBase()
        {
            lannolorSePropertyGrid = new LannolorSePropertyGrid { Dock = DockStyle.Fill, Name = "lannolorSePropertyGrid" };
            Controls.Add(lannolorSePropertyGrid);
        }
    }

    public static class Util
    {
        public static string GetResourceString(Type type, string key)
        {
            return new ComponentResourceManager(type).GetString(key);
        }
    }

    /// <summary>
    /// The editor's controller: the workbench setup, the sync pump, the layer plug-ins by type
    /// name, and the launch of an engine run with its log on the standard output.
    /// </summary>
    public class FloodWorkbenchController
    {
        public FloodWorkbenchController(FloodWorkbenchPfs root)
        {
            Root = root;
            Syncer = new SyncPump();
            PlugIns = new Dictionary<string, LayerPlugIn>();
            LayerPlugIn[] plugIns = { new RiverResultsPlugIn(root), new ResultsCartesianGridPlugIn(root), new FlexibleMeshPlugIn(root),
                new TopoCartesianGridPlugIn(root), new FlexibleMeshTopoPlugIn(root), new ShapeFileOverlayPlugIn(root),
                new BuildingsPlugIn(root), new TopoAdditionalAreaPlugIn(root) };
            foreach (LayerPlugIn plugIn in plugIns)
            {
                PlugIns[plugIn.GetType().Name] = plugIn;
            }
        }

        public FloodWorkbenchPfs Root { get; private set; }
        public SyncPump Syncer { get; private set; }
        public Dictionary<string, LayerPlugIn> PlugIns { get; private set; }

        public void Launch(EngineLauncher launcher)
        {
            launcher.EngineRTInfoCB += (type, lines) => Console.Write(string.Join("\n", lines));
            launcher.Start();
        }
    }

    /// <summary>
    /// A layer plug-in: the extent of the workbench's layer with a given ObjectID, read from its
    /// file. An unknown layer, or a file with no pairs, gives an empty rectangle.
    /// </summary>
    public class LayerPlugIn
    {
        private readonly FloodWorkbenchPfs root;

        public LayerPlugIn(FloodWorkbenchPfs root)
        {
            this.root = root;
        }

        public RectangleShape GetLayerExtent(string objectId)
        {
            FileItemPfs layer = root.RiverResultsList.Concat(root.CartesianGridList).Concat(root.FlexibleMeshList)
                .Concat(root.CartesianGridTopoList).Concat(root.FlexibleMeshTopoList).Concat(root.Dikes)
                .Concat(root.Buildings).Concat(root.AdditionalFloodedAreaList)
                .FirstOrDefault(l => l.ObjectID.ToString() == objectId);
            RectangleShape extent = null;
            if (layer != null && File.Exists(layer.FileName))
            {
                foreach (string line in File.ReadAllLines(layer.FileName))
                {
                    string[] pair = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    double x, y;
                    if (pair.Length == 2 && double.TryParse(pair[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                        && double.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                    {
                        RectangleShape point = new RectangleShape(x, y, x, y);
                        if (extent == null) extent = point;
                        else extent.ExpandToInclude(point);
                    }
                }
            }
            return extent ?? new RectangleShape();
        }
    }

    public class RiverResultsPlugIn : LayerPlugIn { public RiverResultsPlugIn(FloodWorkbenchPfs root) : base(root) { } }
    public class ResultsCartesianGridPlugIn : LayerPlugIn { public ResultsCartesianGridPlugIn(FloodWorkbenchPfs root) : base(root) { } }
    public class FlexibleMeshPlugIn : LayerPlugIn { public FlexibleMeshPlugIn(FloodWorkbenchPfs root) : base(root) { } }
    public class TopoCartesianGridPlugIn : LayerPlugIn { public TopoCartesianGridPlugIn(FloodWorkbenchPfs root) : base(root) { } }
    public class FlexibleMeshTopoPlugIn : LayerPlugIn { public FlexibleMeshTopoPlugIn(FloodWorkbenchPfs root) : base(root) { } }
    public class ShapeFileOverlayPlugIn : LayerPlugIn { public ShapeFileOverlayPlugIn(FloodWorkbenchPfs root) : base(root) { } }
    public class BuildingsPlugIn : LayerPlugIn { public BuildingsPlugIn(FloodWorkbenchPfs root) : base(root) { } }
    public class TopoAdditionalAreaPlugIn : LayerPlugIn { public TopoAdditionalAreaPlugIn(FloodWorkbenchPfs root) : base(root) { } }
}
