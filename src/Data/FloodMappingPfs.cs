/*
 * Holds the flood mapping setup as plain settable properties, checks with Validate whether the
 * engine can run it, and writes it with Save as bracketed sections of "key = value" lines. The
 * constructor gives the dike, building and storage area layers each a fresh item bound to the
 * workbench setup, so Save can read their FileName right after construction. Results share one
 * list, OneDResultsFile, where Item 0 marks a river result and a greater Item a 2D item; Validate
 * and Save both split that list on this value.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using LANNOLOR.FloodWorkbenchEditor.Data;

namespace LANNOLOR.FloodMapping.Data
{
    /// <summary>
    /// The flood mapping setup that the editor edits and the engine reads.
    /// </summary>
    public class FloodMappingPfs
    {
        /// <summary>
        /// Used both as the setup's only title and as the caption of Validate's message box.
        /// </summary>
        private const string Title = "Flood Mapping";

        public FloodMappingPfs(FloodWorkbenchPfs root)
        {
            // Each item starts with an empty ID and FileName and its own new ObjectID, so a new
            // setup points at no layer file.
            Dike = new DikesPfs(root);
            Building = new BuildingsPfs(root);
            Areas = new AdditionalFloodedAreaPfs(root);
        }

        public string ProjString { get; set; } = string.Empty;

        /// <summary>
        /// The selected results. Once the editor has opened the setup, it holds the 2D results too.
        /// </summary>
        public List<OptionItem> OneDResultsFile { get; set; } = new List<OptionItem>();
        /// <summary>
        /// The 2D results that a saved setup names, until the editor folds them into
        /// OneDResultsFile.
        /// </summary>
        public List<OptionItem> TwoDResultsFile { get; } = new List<OptionItem>();

        /// <summary>
        /// A fresh OptionItem has a null FileName and Item 0, which Save writes as "File = " and
        /// "Item = 0" in the bathymetry section.
        /// </summary>
        public OptionItem BathySelected { get; set; } = new OptionItem();
        public string BathymetryFileName { get; set; } = string.Empty;
        public int BathyItem { get; set; }

        public DikesPfs Dike { get; set; }
        public string DikesFileName { get; set; } = string.Empty;
        public bool UseDikes { get; set; }

        public BuildingsPfs Building { get; set; }
        public string BuildingsFileName { get; set; } = string.Empty;
        public bool UseBuildings { get; set; }

        public AdditionalFloodedAreaPfs Areas { get; set; }
        public string StorageAreasFileName { get; set; } = string.Empty;
        public bool UseStorageAreas { get; set; }

        /// <summary>
        /// 1: the mesh of a 2D result; 2: the bathymetry's mesh; 3: a customized mesh.
        /// </summary>
        public int OutputMesh { get; set; }
        public double MaxArea { get; set; }
        public int MaxNodes { get; set; }
        public double MapAreaX1 { get; set; }
        public double MapAreaY1 { get; set; }
        public double MapAreaX2 { get; set; }
        public double MapAreaY2 { get; set; }
        /// <summary>
        /// When true, Validate requires X2 &gt; X1 and Y2 &gt; Y1 strictly, so equal corners, such
        /// as the all-zero defaults, fail.
        /// </summary>
        public bool NeedVerifyMapArea { get; set; }

        public string OutputFileName { get; set; } = string.Empty;
        public bool OutputDfs2File { get; set; }
        public string OutputDfs2Name { get; set; } = string.Empty;
        public bool UserSpecifiedSize { get; set; }
        public double OutputWidth { get; set; }
        public double OutputHeight { get; set; }

        /// <summary>
        /// The setup has one title, whatever the index.
        /// </summary>
        public string GetTitle(int index)
        {
            return Title;
        }

        /// <summary>
        /// Whether the engine can run this setup. Unless silent, the first problem is shown to the
        /// user.
        /// </summary>
        public bool Validate(bool silent)
        {
            string problem = null;
            // The checks stop at the first problem: with no output file and no river result, only
            // the output file message is reported. Find on an empty list or one holding only 2D
            // results gives null, so such a setup fails the second check.
            if (string.IsNullOrEmpty(OutputFileName))
                problem = "Please choose an output file.";
            else if (OneDResultsFile.Find(o => o.Item == 0) == null)
                problem = "Please select a river results file.";
            else if (NeedVerifyMapArea && !(MapAreaX2 > MapAreaX1 && MapAreaY2 > MapAreaY1))
                problem = "The upper right corner of the map area must lie above and right of its lower left corner.";

            // Silent only suppresses the message box; the result is the same either way.
            if (problem != null && !silent)
                MessageBox.Show(problem, Title);
            return problem == null;
        }

        /// <summary>
        /// Writes the setup that the engine reads, in sections of "key = value" lines.
        /// </summary>
        public void Save(string path)
        {
            // The false argument overwrites any existing file, and the using block disposes the
            // writer even if a write throws.
            using (StreamWriter writer = new StreamWriter(path, false))
            {
                writer.WriteLine("[FloodMapping]");
                WriteValue(writer, "Projection", ProjString);
                WriteValue(writer, "OutputMesh", OutputMesh);
                WriteValue(writer, "MaxArea", MaxArea);
                WriteValue(writer, "MaxNodes", MaxNodes);
                WriteValue(writer, "MapAreaX1", MapAreaX1);
                WriteValue(writer, "MapAreaY1", MapAreaY1);
                WriteValue(writer, "MapAreaX2", MapAreaX2);
                WriteValue(writer, "MapAreaY2", MapAreaY2);
                WriteValue(writer, "OutputFile", OutputFileName);
                WriteValue(writer, "OutputDfs2File", OutputDfs2File);
                WriteValue(writer, "OutputDfs2Name", OutputDfs2Name);
                WriteValue(writer, "UserSpecifiedSize", UserSpecifiedSize);
                WriteValue(writer, "OutputWidth", OutputWidth);
                WriteValue(writer, "OutputHeight", OutputHeight);

                writer.WriteLine("[RiverResults]");
                // Both result sections come from OneDResultsFile, split on Item; TwoDResultsFile
                // is never written, so saved 2D results reach the file only after they have been
                // moved into OneDResultsFile.
                WriteFiles(writer, OneDResultsFile.FindAll(o => o.Item == 0));
                writer.WriteLine("[TwoDResults]");
                WriteFiles(writer, OneDResultsFile.FindAll(o => o.Item > 0));
                writer.WriteLine("[Bathymetry]");
                // The bathymetry section always holds exactly one entry, even when nothing was
                // chosen.
                WriteFiles(writer, new[] { BathySelected });

                writer.WriteLine("[Dikes]");
                // Each layer's file name is written whether or not its Use flag is set.
                WriteValue(writer, "Use", UseDikes);
                WriteValue(writer, "File", Dike.FileName);
                writer.WriteLine("[Buildings]");
                WriteValue(writer, "Use", UseBuildings);
                WriteValue(writer, "File", Building.FileName);
                writer.WriteLine("[StorageAreas]");
                WriteValue(writer, "Use", UseStorageAreas);
                WriteValue(writer, "File", Areas.FileName);
            }
        }

        /// <summary>
        /// Each file gives a File line followed by its Item line; an empty list leaves its section
        /// with only its header.
        /// </summary>
        private static void WriteFiles(TextWriter writer, IEnumerable<OptionItem> files)
        {
            foreach (OptionItem file in files)
            {
                WriteValue(writer, "File", file.FileName);
                WriteValue(writer, "Item", file.Item);
            }
        }

        private static void WriteValue(TextWriter writer, string key, object value)
        {
            // The invariant culture keeps numbers readable whatever the user's locale: a MaxArea
            // of 12.5 is written as "MaxArea = 12.5", never "12,5", and booleans come out as True
            // or False.
            writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} = {1}", key, value));
        }
    }
}
