/*
 * Lets the user pick one listed disk, export its serial as an ID file, and later install a
 * received key file in the program's folder. RefreshContext fills ID_LISTVIEW from Module1.detect,
 * whose rows hold label, type, size, drive root and an eight-digit hex serial. SaveIdFile reads
 * column 4 of the first ticked row. GET_HARDWARE_ID_click refuses to export once isRegistered is
 * set, and ApplyKeyFile sets that flag after copying the key.
 */
namespace TaltaVel
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    unsafe public partial class Form1
    {
        unsafe private void RefreshContext()
        {
            // Without this Clear, each refresh would add every detected row again beside the old
            // items.
            this.ID_LISTVIEW.Items.Clear();
            foreach (string[] row in Module1.detect(this.diskId))
            {
                this.ID_LISTVIEW.Items.Add(new ListViewItem(row));
            }
        }
        private void GET_HARDWARE_ID_click(object sender, EventArgs e)
        {
            if (this.isRegistered)
            {
                // Once registered, label3's text is shown instead of exporting an ID.
                MessageBox.Show(this.label3.Text, "DaltaTor Registration", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (this.ID_LISTVIEW.CheckedItems.Count == 0)
            {
                MessageBox.Show("Please choose the disk to be linked with the license.", "DaltaTor Registration", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "ID files (*.id)|*.id";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.SaveIdFile(dialog.FileName);
                }
            }
        }
        /// <summary>
        /// Writes the ID (the Serial) of the ticked disk to the file.
        /// </summary>
        internal void SaveIdFile(string fileName)
        {
            // This throws if no row is ticked, so callers check CheckedItems.Count first. Column 4
            // is the Serial, for example "0A1B2C3D".
            File.WriteAllText(fileName, this.ID_LISTVIEW.CheckedItems[0].SubItems[4].Text);
        }
        private void SET_KEYFILE_click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Key files (*.key)|*.key";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.ApplyKeyFile(dialog.FileName);
                    // If File.Copy throws, the exception leaves the handler before this message
                    // appears.
                    MessageBox.Show("The registration is done.", "DaltaTor Registration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        /// <summary>
        /// Installs the key file in the program's folder under its own name; its check belongs to the plug-in.
        /// </summary>
        internal void ApplyKeyFile(string fileName)
        {
            // Overwriting lets a new key replace an installed key with the same file name.
            File.Copy(fileName, Path.Combine(Application.StartupPath, Path.GetFileName(fileName)), true);
            this.isRegistered = true;
        }
    }
}
