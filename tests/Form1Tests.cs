/*
 * Exercises Form1 through its controls and internal methods against the host's real drives, so the
 * results depend on the machine. Each test builds a fresh form, finds ID_LISTVIEW by name among
 * the form's direct controls, and disposes the form. The file tests delete what they create.
 */
namespace TaltaVel.Tests
{
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using Xunit;

    public class Form1Tests
    {
        private static ListView List(Form1 form)
        {
            return (ListView)form.Controls.Find("ID_LISTVIEW", false)[0];
        }

        [Fact]
        public void StartListsTheRootDriveAsAFixedDiskWithItsSerial()
        {
            using (Form1 form = new Form1())
            {
                ListViewItem root = null;
                foreach (ListViewItem item in List(form).Items)
                {
                    // Only hosts whose root volume is named "/" produce this row, so the test
                    // expects such a host.
                    if (item.SubItems[3].Text == "/") root = item;
                }
                Assert.NotNull(root);
                Assert.Equal("Fixed", root.SubItems[1].Text);
                // The pattern matches the eight-digit uppercase hex format that detect writes with
                // "X8".
                Assert.Matches(new Regex("^[0-9A-F]{8}$"), root.SubItems[4].Text);
            }
        }

        [Fact]
        public void RefreshListsTheDisksAgain()
        {
            using (Form1 form = new Form1())
            {
                ListView list = List(form);
                list.Items.Clear();
                // The first context-menu entry is expected to rerun detection and refill the
                // emptied list.
                list.ContextMenuStrip.Items[0].PerformClick();
                Assert.NotEmpty(list.Items);
            }
        }

        [Fact]
        public void TickingARowUnticksTheOthers()
        {
            using (Form1 form = new Form1())
            {
                ListView list = List(form);
                // Item 0 is a real detected disk, and this added row serves as the second one to
                // tick.
                list.Items.Add(new ListViewItem(new string[] { "Second", "Removable", "1 GB", "/media/b", "0000ABCD" }));
                list.Items[0].Checked = true;
                list.Items[1].Checked = true;
                Assert.False(list.Items[0].Checked);
                Assert.True(list.Items[1].Checked);
            }
        }

        [Fact]
        public void SaveIdFileWritesTheTickedDisksSerial()
        {
            string file = Path.GetTempFileName();
            using (Form1 form = new Form1())
            {
                // This needs at least one detected drive, because Items[0] throws on an empty
                // list.
                ListViewItem item = List(form).Items[0];
                item.Checked = true;
                form.SaveIdFile(file);
                Assert.Equal(item.SubItems[4].Text, File.ReadAllText(file));
            }
            File.Delete(file);
        }

        [Fact]
        public void ApplyKeyFileInstallsItInTheProgramsFolder()
        {
            string key = Path.Combine(Path.GetTempPath(), "form1tests.key");
            // The installed copy keeps the key's file name inside Application.StartupPath.
            string installed = Path.Combine(Application.StartupPath, "form1tests.key");
            File.WriteAllText(key, "key");
            using (Form1 form = new Form1())
            {
                form.ApplyKeyFile(key);
            }
            // The file is read after the form is disposed, which shows that the installed copy
            // stays in place.
            Assert.Equal("key", File.ReadAllText(installed));
            File.Delete(installed);
            File.Delete(key);
        }
    }
}
