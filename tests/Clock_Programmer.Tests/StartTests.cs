/*
 * Drives the main form through a first start and a restart. It checks that loading fires once and
 * the classic view is shown, and that the window bounds and first log column width saved on close
 * come back through App.Start. A second test checks that Document.Initialize returns a negative
 * code and a message when given only a main form.
 */
using System.Drawing;
using System.Windows.Forms;
using IxvaLix;
using Xunit;

namespace Clock_Programmer.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheClassicViewAndTheNextStartRestoresTheLayout()
        {
            App.ResetSettings();
            FormMain form = new FormMain();
            int loaded = 0;
            form.Event_FormLoaded += () => loaded++;
            form.Show();
            // Pumps pending messages so the load handlers run before the assertions.
            Application.DoEvents();

            Assert.Equal(1, loaded);
            Assert.IsType<FormClassic>(form.GetDocument().GetActiveView());
            Assert.Same(form, App.Find<Panel>(form, "panelView").Parent);

            form.Bounds = new Rectangle(40, 30, 700, 520);
            App.Find<DataGridView>(form, "x_logGrid").Columns[0].Width = 180;
            form.Close();
            int left;
            string widths;
            Assert.True(RegistryData.GetLeft(out left));
            Assert.Equal(40, left);
            Assert.True(RegistryData.GetColumnWidth(out widths));
            // Widths are saved comma-separated in column order.
            Assert.Equal("180,300", widths);

            form = App.Start();
            Assert.Equal(new Rectangle(40, 30, 700, 520), form.Bounds);
            Assert.Equal(180, App.Find<DataGridView>(form, "x_logGrid").Columns[0].Width);
            form.Close();
        }

        [Fact]
        public void InitializeFailsWithoutAView()
        {
            Document doc = new Document();
            doc.SetMainForm(new FormMain());
            string message;

            Assert.True(doc.Initialize(out message) < 0);
            Assert.NotEmpty(message);
        }
    }
}
