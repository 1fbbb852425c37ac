/*
 * Checks FloodMappingPfs validation and saving. ValidSetup builds one setup that passes
 * Validate(true), and each case changes a single field and expects it to be refused. The save test
 * writes over an older, longer file and checks the section layout on disk.
 */
using System.IO;
using Xunit;

using LANNOLOR.FloodMapping.Data;
using LANNOLOR.FloodWorkbenchEditor.Data;

namespace LANNOLOR.FloodMapping.Tests
{
    public class FloodMappingPfsTests
    {
        private static FloodMappingPfs ValidSetup()
        {
            FloodMappingPfs pfs = new FloodMappingPfs(new FloodWorkbenchPfs());
            pfs.OutputFileName = "flood.dfsu";
            // Item 0 is accepted for the river results file, while Item 1 is refused below.
            pfs.OneDResultsFile.Add(new OptionItem { FileName = "river.res11", Item = 0 });
            pfs.NeedVerifyMapArea = true;
            // Corners (1,2) and (3,4) give a map area with nonzero width and height.
            pfs.MapAreaX1 = 1;
            pfs.MapAreaY1 = 2;
            pfs.MapAreaX2 = 3;
            pfs.MapAreaY2 = 4;
            return pfs;
        }

        [Fact]
        public void ValidateRefusesWhatTheEngineCannotRun()
        {
            Assert.True(ValidSetup().Validate(true));

            FloodMappingPfs pfs = ValidSetup();
            pfs.OutputFileName = string.Empty;
            Assert.False(pfs.Validate(true));

            pfs = ValidSetup();
            pfs.OneDResultsFile[0].Item = 1;
            Assert.False(pfs.Validate(true));

            pfs = ValidSetup();
            // Equal X corners give zero width, which is refused only while NeedVerifyMapArea is
            // true.
            pfs.MapAreaX2 = pfs.MapAreaX1;
            Assert.False(pfs.Validate(true));
            pfs.NeedVerifyMapArea = false;
            Assert.True(pfs.Validate(true));

            pfs = ValidSetup();
            // Y2 = 0 lies below Y1 = 2, so the area is refused.
            pfs.MapAreaY2 = 0;
            Assert.False(pfs.Validate(true));
        }

        [Fact]
        public void SaveWritesBackWhatWasSet()
        {
            FloodMappingPfs pfs = ValidSetup();
            pfs.OneDResultsFile.Add(new OptionItem { FileName = "flood.dfs2", Item = 2 });
            pfs.BathySelected = new OptionItem { FileName = "terrain.dfsu", Item = 0 };
            pfs.Dike.FileName = "dike.shp";
            pfs.UseDikes = true;
            pfs.OutputMesh = 3;
            pfs.MaxArea = 12.5;
            string path = Path.GetTempFileName();
            // The prefilled 5000 characters are longer than the saved setup, so the first-line
            // check shows Save overwrote the file.
            File.WriteAllText(path, "an older setup\n".PadRight(5000, 'x'));

            pfs.Save(path);
            string[] lines = File.ReadAllLines(path);
            Assert.Equal("[FloodMapping]", lines[0]);
            Assert.Contains("OutputMesh = 3", lines);
            Assert.Contains("MaxArea = 12.5", lines);
            Assert.Contains("MapAreaY2 = 4", lines);
            Assert.Contains("OutputFile = flood.dfsu", lines);
            string text = string.Join("\n", lines);
            // Both files sit in OneDResultsFile but are written to separate sections: river.res11
            // under RiverResults, then flood.dfs2 under TwoDResults.
            Assert.Contains("[RiverResults]\nFile = river.res11\nItem = 0\n[TwoDResults]\nFile = flood.dfs2\nItem = 2\n", text);
            Assert.Contains("[Bathymetry]\nFile = terrain.dfsu\nItem = 0\n", text);
            Assert.Contains("[Dikes]\nUse = True\nFile = dike.shp\n", text);
        }
    }
}
