/*
 * A registration dialog that lists the system's disks so one can be checked, and exposes buttons
 * to save an ID file and apply a key file. The constructor builds the controls, then allocates and
 * constructs a native cDiskID through Module1 and keeps it in diskId for the form's lifetime.
 * ReleaseResources disposes the components container and then destructs and frees that native
 * object. The list's context menu refreshes the disk list through RefreshContext.
 */
namespace TaltaVel
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    unsafe public partial class Form1 : Form
	{
		public unsafe Form1()
		{
			bool completed = false;
			try
			{
				InitializeComponent();
                // Module1.@new returns raw memory of sizeof(cDiskID) bytes, which construct then
                // initializes in place; the pointer it returns becomes the form's diskId.
                cDiskID* allocated = (cDiskID*)Module1.@new(sizeof(cDiskID));
                bool constructed = false;
                try {
                    if (allocated == null) {
                        this.diskId = null;
                    }
                    else {
                        this.diskId = Module1.construct(allocated);
                    }
                    constructed = true;
                }
                finally {
                    // If construct throws, constructed stays false and the raw block is freed
                    // here instead of leaking.
                    if (!constructed) {
                        Module1.delete(allocated);
                    }
                }
				// found is zero when disk detection failed, so a
				// warning is shown and the disk list is left empty.
				if (this.diskId->found == 0)
				{
					MessageBox.Show("Application error", "DaltaTor Registration", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					completed = true;
				}
				else {
				    this.RefreshContext();
				    completed = true;
				}
			}
			finally
			{
				// completed is set only once construction finishes, so the form is disposed here only
				// when the constructor throws.
				if (!completed)
				{
					base.Dispose(true);
				}
			}
		}
        /// <summary>
        /// The components container is disposed first, which includes the context menu created with
        /// it, and the native disk object is torn down second.
        /// </summary>
        unsafe private void ReleaseResources()
        {
            IContainer container = this.components;
            if (container != null)
            {
                container.Dispose();
            }
            cDiskID* disk = this.diskId;
            if (disk != null)
            {
                // destruct runs before delete, while the disk object is still allocated.
                Module1.destruct(disk);
                Module1.delete(disk);
            }
        }
        protected override void Dispose(bool disposing)
        {
            // On the disposing path, base.Dispose sits in a finally block, so the base form is
            // still disposed if freeing the native object throws.
            if (disposing)
            {
                try
                {
                    this.ReleaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
		/// <summary>
		/// Columns are added as Disk, Type, Size, Letter, Serial, but the DisplayIndex values show
		/// them as Disk, Letter, Type, Size, Serial.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
            ComponentResourceManager resourceManager = new ComponentResourceManager(typeof(TaltaVel.Form1));
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			GET_HARDWARE_ID = new System.Windows.Forms.Button();
			label5 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			label7 = new System.Windows.Forms.Label();
            SET_KEYFILE = new System.Windows.Forms.Button();
            ID_LISTVIEW = new System.Windows.Forms.ListView();
			columnHeader1 = new System.Windows.Forms.ColumnHeader();
			columnHeader2 = new System.Windows.Forms.ColumnHeader();
			columnHeader3 = new System.Windows.Forms.ColumnHeader();
			columnHeader4 = new System.Windows.Forms.ColumnHeader();
			columnHeader5 = new System.Windows.Forms.ColumnHeader();
			contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
			IDB_REFRESH = new System.Windows.Forms.ToolStripMenuItem();
			label8 = new System.Windows.Forms.Label();
			contextMenuStrip1.SuspendLayout();
			base.SuspendLayout();
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(12, 9);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(287, 13);
			label1.TabIndex = 0;
			label1.Text = "Please choose the disk to be linked with the DaltaTor license.";
			label2.Location = new System.Drawing.Point(12, 22);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(300, 26);
			label2.TabIndex = 0;
			label2.Text = "Consider that choosen disk removal from system will plugin working demo mode.";
			label3.AutoSize = true;
			label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 238);
			label3.Location = new System.Drawing.Point(12, 48);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(254, 13);
			label3.TabIndex = 0;
			label3.Text = "This can not be changed after registration. ";
			label4.AutoSize = true;
			label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 238);
			label4.Location = new System.Drawing.Point(12, 61);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(307, 13);
			label4.TabIndex = 0;
			label4.Text = "Allowed types: ssd, internal disk, external usb storage, pendrive.";
			GET_HARDWARE_ID.Location = new System.Drawing.Point(229, 288);
			GET_HARDWARE_ID.Name = "GET_HARDWARE_ID";
			GET_HARDWARE_ID.Size = new System.Drawing.Size(90, 55);
			GET_HARDWARE_ID.TabIndex = 2;
			GET_HARDWARE_ID.Text = "Save ID File";
			GET_HARDWARE_ID.UseVisualStyleBackColor = true;
			GET_HARDWARE_ID.Click += new EventHandler(this.GET_HARDWARE_ID_click);
			label5.Location = new System.Drawing.Point(12, 359);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(213, 55);
			label5.TabIndex = 0;
			label5.Text = "I will send to you the Key File after payment. In the dialogue box, select the *.Key File you received from us. With this registration, procedure is over.";
			label6.AutoSize = true;
			label6.Location = new System.Drawing.Point(12, 288);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(175, 13);
			label6.TabIndex = 0;
			label6.Text = "Send this ID file to sales@plugin-vendor.example";
			label7.Location = new System.Drawing.Point(12, 301);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(200, 45);
			label7.TabIndex = 0;
			label7.Text = "ATTENTION! Please always try to email from the same email address you used when you purchased the plug-in.";
			SET_KEYFILE.Location = new System.Drawing.Point(229, 359);
			SET_KEYFILE.Name = "SET_KEYFILE";
			SET_KEYFILE.Size = new System.Drawing.Size(90, 55);
			SET_KEYFILE.TabIndex = 3;
			SET_KEYFILE.Text = "Apply Key File";
			SET_KEYFILE.UseVisualStyleBackColor = true;
			SET_KEYFILE.Click += new EventHandler(this.SET_KEYFILE_click);
			ID_LISTVIEW.CheckBoxes = true;
			ID_LISTVIEW.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2, this.columnHeader3, this.columnHeader4, this.columnHeader5 });
			ID_LISTVIEW.ContextMenuStrip = this.contextMenuStrip1;
			ID_LISTVIEW.FullRowSelect = true;
			ID_LISTVIEW.GridLines = true;
			ID_LISTVIEW.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			ID_LISTVIEW.Location = new System.Drawing.Point(15, 132);
			ID_LISTVIEW.MultiSelect = false;
			ID_LISTVIEW.Name = "ID_LISTVIEW";
			ID_LISTVIEW.Size = new System.Drawing.Size(304, 140);
			ID_LISTVIEW.TabIndex = 1;
			ID_LISTVIEW.UseCompatibleStateImageBehavior = false;
			ID_LISTVIEW.View = View.Details;
            ID_LISTVIEW.ItemCheck += new ItemCheckEventHandler(this.ID_LISTVIEW_setcheck);
			columnHeader1.Text = "Disk";
			columnHeader1.Width = 180;
			columnHeader2.DisplayIndex = 2;
			columnHeader2.Text = "Type";
			columnHeader2.Width = 75;
			columnHeader3.DisplayIndex = 3;
			columnHeader3.Text = "Size";
			columnHeader3.Width = 75;
			columnHeader4.DisplayIndex = 1;
			columnHeader4.Text = "Letter";
			columnHeader4.Width = 45;
			columnHeader5.Text = "Serial";
			columnHeader5.Width = 150;
			contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.IDB_REFRESH });
			contextMenuStrip1.Name = "contextMenuStrip1";
			contextMenuStrip1.Size = new System.Drawing.Size(119, 26);
			IDB_REFRESH.Name = "IDB_REFRESH";
			IDB_REFRESH.Size = new System.Drawing.Size(118, 22);
			IDB_REFRESH.Text = "Refresh";
			IDB_REFRESH.Click += new EventHandler(this.IDB_REFRESH_Click);
			label8.Location = new System.Drawing.Point(12, 74);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(300, 55);
			label8.TabIndex = 0;
			label8.Text = "Please do not select the raid arrays, because it is not working properly. If you choose a removable drive, then you can use the plugin at your workstation or laptop. (of course not at the same time)";
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(334, 427);
			base.Controls.Add(label8);
			base.Controls.Add(ID_LISTVIEW);
			base.Controls.Add(SET_KEYFILE);
			base.Controls.Add(label7);
			base.Controls.Add(label6);
			base.Controls.Add(label5);
			base.Controls.Add(GET_HARDWARE_ID);
			base.Controls.Add(label4);
			base.Controls.Add(label3);
			base.Controls.Add(label2);
			base.Controls.Add(label1);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = ((System.Drawing.Icon)(resourceManager.GetObject("$this.Icon")));
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "Form1";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "DaltaTor importer for 3ds Max Registration";
			contextMenuStrip1.ResumeLayout(false);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Button GET_HARDWARE_ID;
		private Label label5;
		private Label label6;
		private Label label7;
		private Button SET_KEYFILE;
		private ListView ID_LISTVIEW;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader3;
		private IContainer components;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader4;
		private ColumnHeader columnHeader5;
        /// <summary>
        /// Owned by the form: it is set in the constructor and freed only in ReleaseResources.
        /// </summary>
        unsafe private cDiskID* diskId;
        private Label label8;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem IDB_REFRESH;
        bool isRegistered;        
        /// <summary>
        /// ItemCheck fires for the item being changed, and every other item is unchecked, so the
        /// list works as a single choice; for example, with three items, checking item 1 clears
        /// items 0 and 2.
        /// </summary>
        private void ID_LISTVIEW_setcheck(object sender, ItemCheckEventArgs e)
        {
            for (int i = 0; i < this.ID_LISTVIEW.Items.Count; i++) {
                if (e.Index == i) continue;
                this.ID_LISTVIEW.Items[i].Checked = false;
            }
        }
        private void IDB_REFRESH_Click(object sender, EventArgs e)
        {
            this.RefreshContext();
        }
	}
}
