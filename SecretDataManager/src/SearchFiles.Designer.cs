namespace SecretDataManager {
	partial class searchFiles {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.panel = new System.Windows.Forms.Panel();
			this.linkLabel_close = new System.Windows.Forms.LinkLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.listView = new System.Windows.Forms.ListView();
			this.button_search = new System.Windows.Forms.Button();
			this.linkLabel_lookIn = new System.Windows.Forms.LinkLabel();
			this.textBox_lookIn = new System.Windows.Forms.TextBox();
			this.textBox_searchCriteria = new System.Windows.Forms.TextBox();
			this.label_searchCriteria = new System.Windows.Forms.Label();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuStrip_list = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.panel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Controls.Add(this.linkLabel_close);
			this.panel.Controls.Add(this.panel1);
			this.panel.Controls.Add(this.button_search);
			this.panel.Controls.Add(this.linkLabel_lookIn);
			this.panel.Controls.Add(this.textBox_lookIn);
			this.panel.Controls.Add(this.textBox_searchCriteria);
			this.panel.Controls.Add(this.label_searchCriteria);
			this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel.Location = new System.Drawing.Point(0, 0);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(211, 309);
			this.panel.TabIndex = 0;
			this.panel.Resize += new System.EventHandler(this.panel_Resize);
			// 
			// linkLabel_close
			// 
			this.linkLabel_close.Location = new System.Drawing.Point(132, 9);
			this.linkLabel_close.Name = "linkLabel_close";
			this.linkLabel_close.Size = new System.Drawing.Size(73, 13);
			this.linkLabel_close.TabIndex = 8;
			this.linkLabel_close.TabStop = true;
			this.linkLabel_close.Text = "linkLabel1";
			this.linkLabel_close.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.linkLabel_close.Click += new System.EventHandler(this.linkLabel_close_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.listView);
			this.panel1.Location = new System.Drawing.Point(0, 99);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(135, 140);
			this.panel1.TabIndex = 7;
			// 
			// listView
			// 
			this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView.FullRowSelect = true;
			this.listView.Location = new System.Drawing.Point(0, 0);
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(135, 140);
			this.listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listView.TabIndex = 0;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
			this.listView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView_MouseUp);
			this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
			this.listView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView_AfterLabelEdit);
			// 
			// button_search
			// 
			this.button_search.Location = new System.Drawing.Point(121, 48);
			this.button_search.Name = "button_search";
			this.button_search.Size = new System.Drawing.Size(84, 22);
			this.button_search.TabIndex = 6;
			this.button_search.Text = "button_serach";
			this.button_search.UseVisualStyleBackColor = true;
			this.button_search.Click += new System.EventHandler(this.button_search_Click);
			// 
			// linkLabel_lookIn
			// 
			this.linkLabel_lookIn.AutoSize = true;
			this.linkLabel_lookIn.Location = new System.Drawing.Point(3, 53);
			this.linkLabel_lookIn.Name = "linkLabel_lookIn";
			this.linkLabel_lookIn.Size = new System.Drawing.Size(55, 13);
			this.linkLabel_lookIn.TabIndex = 5;
			this.linkLabel_lookIn.TabStop = true;
			this.linkLabel_lookIn.Text = "linkLabel1";
			this.linkLabel_lookIn.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_lookIn_LinkClicked);
			// 
			// textBox_lookIn
			// 
			this.textBox_lookIn.Location = new System.Drawing.Point(6, 73);
			this.textBox_lookIn.Name = "textBox_lookIn";
			this.textBox_lookIn.Size = new System.Drawing.Size(199, 20);
			this.textBox_lookIn.TabIndex = 4;
			this.textBox_lookIn.Enter += new System.EventHandler(this.textBox_lookIn_Enter);
			this.textBox_lookIn.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_lookIn_KeyPress);
			// 
			// textBox_searchCriteria
			// 
			this.textBox_searchCriteria.Location = new System.Drawing.Point(6, 25);
			this.textBox_searchCriteria.Name = "textBox_searchCriteria";
			this.textBox_searchCriteria.Size = new System.Drawing.Size(199, 20);
			this.textBox_searchCriteria.TabIndex = 2;
			this.textBox_searchCriteria.Enter += new System.EventHandler(this.textBox_searchCriteria_Enter);
			// 
			// label_searchCriteria
			// 
			this.label_searchCriteria.AutoSize = true;
			this.label_searchCriteria.Location = new System.Drawing.Point(3, 9);
			this.label_searchCriteria.Name = "label_searchCriteria";
			this.label_searchCriteria.Size = new System.Drawing.Size(35, 13);
			this.label_searchCriteria.TabIndex = 1;
			this.label_searchCriteria.Text = "label1";
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// contextMenuStrip_list
			// 
			this.contextMenuStrip_list.Name = "contextMenuStrip_list";
			this.contextMenuStrip_list.ShowImageMargin = false;
			this.contextMenuStrip_list.ShowItemToolTips = false;
			this.contextMenuStrip_list.Size = new System.Drawing.Size(36, 4);
			this.contextMenuStrip_list.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStrip_list_Closed);
			this.contextMenuStrip_list.MouseLeave += new System.EventHandler(this.contextMenuStrip_list_MouseLeave);
			// 
			// searchFiles
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this.panel);
			this.Name = "searchFiles";
			this.Size = new System.Drawing.Size(211, 309);
			this.panel.ResumeLayout(false);
			this.panel.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.Label label_searchCriteria;
		private System.Windows.Forms.TextBox textBox_lookIn;
		private System.Windows.Forms.TextBox textBox_searchCriteria;
		private System.Windows.Forms.LinkLabel linkLabel_lookIn;
		private System.Windows.Forms.Button button_search;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.LinkLabel linkLabel_close;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip_list;
	}
}
