// Stand-in for the setup editor framework that loads the plug-in (LANNOLOR.SetupEditorEx.Gui and
// LANNOLOR.SetupEditorEx.Data), which can't be had here. It holds only the members the plug-in
// calls: the control base, the sync pump, a plain property grid and the workbench's file items.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using LANNOLOR.FloodWorkbenchEditor.Data;
using LANNOLOR.FloodWorkbenchEditor.Gui;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// The base of the editor's controls. Setting Controller registers the control's sync rules;
    /// SetData refreshes the control from its setup.
    /// </summary>
    public abstract class TabularControlBase : UserControl
    {
        private FloodWorkbenchController controller;
        private object pfs;

        public FloodWorkbenchController Controller
        {
            get { return controller; }
            set
            {
                controller = value;
                InitSyncRules(value.Syncer);
            }
        }

        public bool AutoFocus { get; set; }

        public object GetPfs()
        {
            return pfs;
        }

        public void SetPfs(object value)
        {
            pfs = value;
        }

        public void SetData()
        {
            SetDataCore();
        }

        protected virtual void SetDataCore()
        {
        }

        protected abstract void InitSyncRules(SyncPump syncer);
    }

    public class SyncContext : EventArgs
    {
        public SyncContext(object data)
        {
            Data = data;
        }

        public object Data { get; private set; }
    }

    public class SyncPoint
    {
        public event EventHandler<SyncContext> Synced;

        internal void Raise(object sender, SyncContext context)
        {
            if (Synced != null) Synced(sender, context);
        }
    }

    /// <summary>
    /// Named sync points; a point is made on its first use.
    /// </summary>
    public class SyncPointCollection
    {
        private readonly Dictionary<string, SyncPoint> points = new Dictionary<string, SyncPoint>();

        public SyncPoint this[string name]
        {
            get
            {
                SyncPoint point;
                if (!points.TryGetValue(name, out point))
                {
                    point = new SyncPoint();
                    points[name] = point;
                }
                return point;
            }
        }
    }

    /// <summary>
    /// Tells every control listening on a sync point that a setup changed.
    /// </summary>
    public class SyncPump
    {
        public SyncPump()
        {
            SyncPoints = new SyncPointCollection();
        }

        public SyncPointCollection SyncPoints { get; private set; }

        public void RunSynced(string name, object sender, object data)
        {
            SyncPoints[name].Raise(sender, new SyncContext(data));
        }
    }

    /// <summary>
    /// A plain property grid: a tree of rows, each showing its name and display text.
    /// </summary>
    public class LannolorSePropertyGrid : TreeView
    {
        public LannolorSePropertyGrid()
        {
            Item = new LannolorSePropertyCollection(Nodes);
        }

        public LannolorSePropertyCollection Item { get; private set; }
    }

    public class LannolorSePropertyCollection
    {
        private readonly TreeNodeCollection nodes;

        public LannolorSePropertyCollection(TreeNodeCollection nodes)
        {
            this.nodes = nodes;
        }

        /// <summary>
        /// Adds a row. A blank name shows the display text alone.
        /// </summary>
        public LannolorSeProperty Add(string name, object value, bool readOnly, string caption, string displayText, bool visible)
        {
            LannolorSeProperty property = new LannolorSeProperty(string.IsNullOrWhiteSpace(name) ? displayText : name + ": " + displayText);
            nodes.Add(property);
            return property;
        }

        public void Clear()
        {
            nodes.Clear();
        }
    }

    public class LannolorSeProperty : TreeNode
    {
        public LannolorSeProperty(string text)
            : base(text)
        {
            Children = new LannolorSePropertyCollection(Nodes);
        }

        public LannolorSePropertyCollection Children { get; private set; }
        public object Tag1 { get; set; }
        public object Tag2 { get; set; }
        public new LannolorSeProperty Parent { get; set; }
        public bool IsBrowsable { get; set; }
    }
}

namespace LANNOLOR.SetupEditorEx.Data
{
    /// <summary>
    /// A file of the workbench: a result, a topography or a shape file layer.
    /// </summary>
    public class FileItemPfs
    {
        /// <param name="root">The workbench setup that holds the item.</param>
        public FileItemPfs(FloodWorkbenchPfs root)
        {
            ID = string.Empty;
            FileName = string.Empty;
            ObjectID = Guid.NewGuid();
        }

        public string ID { get; set; }
        public string FileName { get; set; }
        public string DisplayName { get { return Path.GetFileName(FileName); } }
        public Guid ObjectID { get; private set; }
        public int Item { get; set; }
    }
}
