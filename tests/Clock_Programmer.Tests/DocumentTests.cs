/*
 * Drives a real main window through its Document and checks what the controls show afterwards:
 * file details, device tree, log rows, menu states and saved settings. Each test starts from
 * deleted settings, a fresh window and an empty temp folder. Dispose closes the window and deletes
 * the folder. Row 0 of the log grid holds the newest entry.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxvaLix;
using Xunit;

namespace Clock_Programmer.Tests
{
    public class DocumentTests : IDisposable
    {
        readonly FormMain form;
        readonly Document doc;
        readonly string folder = Path.Combine(Path.GetTempPath(), "ClockProgrammerTests");

        public DocumentTests()
        {
            App.ResetSettings();
            Directory.CreateDirectory(folder);
            form = App.Start();
            doc = (Document)form.GetDocument();
        }

        public void Dispose()
        {
            form.Close();
            Directory.Delete(folder, true);
        }

        string Label(string name)
        {
            return App.Find<Label>(form, name).Text;
        }

        DataGridView Grid
        {
            get { return App.Find<DataGridView>(form, "x_logGrid"); }
        }

        string Cell(int row, int column)
        {
            return Grid.Rows[row].Cells[column].Value.ToString();
        }

        [Fact]
        public void OpenJedecShowsTheFileDetailsAndDeviceList()
        {
            doc.LoadJedec(App.Sample);

            // The label shows only the file name, though LoadJedec passes the full path.
            Assert.Equal("File Name : sample.jed", Label("x_label1"));
            Assert.Equal("DB Type : CLKGEN-DB 1.0", Label("x_label2"));
            // The computed fuse checksum, printed as four hex digits.
            Assert.Equal("Checksum : 0302", Label("x_label4"));
            Assert.Equal("Device : CG2308", Label("x_label6"));
            Assert.Equal("Package : SOIC-16", Label("x_label7"));
            Assert.Equal("Supported Device : CG2308, CG2309, CG2310", Label("x_label8"));
            TreeNode root = App.Find<TreeView>(form, "x_DeviceList").Nodes[0];
            // Supported devices hang under one root node, split at the commas and trimmed.
            Assert.Equal(new[] { "CG2308", "CG2309", "CG2310" }, root.Nodes.Cast<TreeNode>().Select(node => node.Text));
            // The action ends in " at " and a time because Log passes ShowTime true.
            Assert.StartsWith("Open JEDEC file sample.jed at ", Cell(0, 0));
            Assert.Equal("PASS", Cell(0, 1));
            Assert.True(doc.GetStatus(enumStatusBar.PASS));
            Assert.True(App.Find<ToolStrip>(form, "x_ToolStrip").Items["tbSaveJedec"].Enabled);
            string lastPath;
            Assert.True(RegistryData.GetLastJedPath(out lastPath));
            Assert.Equal(Path.GetDirectoryName(App.Sample), lastPath);
        }

        [Fact]
        public void SaveJedecAsWritesTheLoadedFileUnchanged()
        {
            string copy = Path.Combine(folder, "copy.jed");
            doc.LoadJedec(App.Sample);
            doc.SaveJedec(copy);

            Assert.Equal(File.ReadAllBytes(App.Sample), File.ReadAllBytes(copy));
            Assert.StartsWith("Save JEDEC file copy.jed at ", Cell(0, 0));
            Assert.Equal("PASS", Cell(0, 1));
        }

        [Fact]
        public void BadFilesFailWithTheirReasonAndKeepTheLastGoodFile()
        {
            string sample = File.ReadAllText(App.Sample);
            string bad = Path.Combine(folder, "bad.jed");
            doc.LoadJedec(App.Sample);
            // Each bad file meets a different check in JedecFile.Parse: a changed C field, text
            // with no STX/ETX framing, and a file with no fuse count.
            foreach (string[] file in new[] {
                new[] { sample.Replace("C0302*", "C0303*"), "checksum mismatch" },
                new[] { "QF8*F0*", "not a JEDEC file" },
                new[] { sample.Replace("QF64*", ""), "no QF field" } })
            {
                File.WriteAllText(bad, file[0]);
                doc.LoadJedec(bad);

                Assert.True(doc.GetStatus(enumStatusBar.FAIL));
                Assert.StartsWith("Open JEDEC file bad.jed", Cell(0, 0));
                Assert.Contains(file[1], Cell(0, 1));
            }
            // One PASS row for the sample plus one FAIL row per bad file; the labels still show
            // the sample.
            Assert.Equal(4, Grid.Rows.Count);
            Assert.Equal("File Name : sample.jed", Label("x_label1"));
        }

        [Fact]
        public void FuseChecksumSumsTheFuseBytes()
        {
            // Worked sum for the first file: fuses 0, 8 and 9 are 1, giving bits 0, 0 and 1, so 1
            // + 1 + 2 = 4. In the second file, L0 clears fuses 0–7 and the line break is skipped,
            // while F1 leaves fuses 8–15 set, so 1 + 2 + … + 128 = 0xFF, which matches its C
            // field.
            Assert.Equal(0x0004, JedecFile.Parse("\x02*QF16*F0*L0 10000000 11000000*\x03").Checksum);
            // Fuses that no L field sets take the F state.
            Assert.Equal(0x00FF, JedecFile.Parse("\x02*QF16*F1*L0 0000\r\n0000*C00FF*\x03").Checksum);
        }

        [Fact]
        public void LogMenuCopiesSavesAndClears()
        {
            ContextMenuStrip menu = Grid.ContextMenuStrip;
            Func<string, bool> enabled = name => menu.Items[name].Enabled;
            // Showing and closing the menu raises Opening, after which the items' Enabled states
            // are checked; with an empty log all four are off.
            menu.Show(Grid, Point.Empty);
            menu.Close();
            Assert.False(enabled("x_pmiClear") || enabled("x_pmiCopy") || enabled("x_pmiSave") || enabled("x_pmiSaveAs"));

            doc.LoadJedec(App.Sample);
            // A missing file fails in File.ReadAllBytes, so row 0 is this FAIL and row 1 is the
            // sample's PASS.
            doc.LoadJedec(Path.Combine(folder, "missing-file.jed"));
            Grid.ClearSelection();
            Grid.Rows[1].Selected = true;
            menu.Show(Grid, Point.Empty);
            menu.Close();
            Assert.True(enabled("x_pmiClear") && enabled("x_pmiCopy") && enabled("x_pmiSaveAs"));
            // Save stays off while GetLogFile is still empty.
            Assert.False(enabled("x_pmiSave"));

            // The shorter action is padded so that the bars line up.
            string newest = Cell(0, 0) + "\t| " + Cell(0, 1) + "\r\n";
            string oldest = Cell(1, 0).PadRight(Cell(0, 0).Length) + "\t| PASS\r\n";
            menu.Items["x_pmiCopy"].PerformClick();
            // Copy takes only the selected row, the older PASS.
            Assert.Equal(oldest, Clipboard.GetText());

            string log = Path.Combine(folder, "log.txt");
            // SaveLogAs with empty text only names the file here.
            doc.SaveLogAs(log, "");
            Assert.Equal(log, doc.GetLogFile());
            menu.Show(Grid, Point.Empty);
            menu.Close();
            Assert.True(enabled("x_pmiSave"));
            menu.Items["x_pmiSave"].PerformClick();
            // Save writes every row, newest first, even though only row 1 is selected.
            Assert.Equal(newest + oldest, File.ReadAllText(log));

            menu.Items["x_pmiClear"].PerformClick();
            Assert.Equal(0, Grid.Rows.Count);
        }

        [Fact]
        public void ToolbarMenuItemHidesAndShowsTheToolbar()
        {
            ToolStripMenuItem view = (ToolStripMenuItem)App.Find<MenuStrip>(form, "menuStrip").Items["miView"];
            ToolStripMenuItem item = (ToolStripMenuItem)view.DropDownItems["x_miToolBarShow"];
            ToolStrip toolbar = App.Find<ToolStrip>(form, "x_ToolStrip");

            // Initialize showed the toolbar, so the first click hides it and the second shows it
            // again.
            item.PerformClick();
            Assert.False(item.Checked);
            Assert.False(toolbar.Visible);
            item.PerformClick();
            Assert.True(item.Checked);
            Assert.True(toolbar.Visible);
        }

        [Fact]
        public void SetLogRangeSkipsAMalformedEntry()
        {
            ((IActions)doc.GetActiveView()).actSetLogRange(new[] { new[] { "a", "b" }, new[] { "x" }, new[] { "c", "d" } });

            // The one-string entry is dropped, so "c" follows "a" directly in row 1.
            Assert.Equal(2, Grid.Rows.Count);
            Assert.Equal("c", Cell(1, 0));
        }
    }
}
