/*
 * Hosts a tab control that gets a name-hiding tab, a hide-in-file tab, both or neither, depending
 * on two constructor flags, with tab titles taken from the calling form's culture text. Each panel
 * receives the same calling form. Whenever focus leaves the hide-in-file tab, that panel saves to
 * its host file and then reloads its host list.
 */
using System;
using System.Windows.Forms;

namespace SecretDataManager {

    public class HideObjects : UserControl {
        private SecretDataManagerForm caller;
        private HideNamePanel hideNamePanel;
        private HideInFilePanel hideInFilePanel;
        private System.ComponentModel.IContainer components;
        private TabControl tabControl_hide;

        /// <summary>
        /// Builds only the empty tab control and leaves caller null, so no panels or tabs exist.
        /// </summary>
        public HideObjects() {
            InitializeComponent();
        }

        /// <summary>
        /// A false flag leaves that panel's field null and adds no tab for it.
        /// </summary>
        public HideObjects(SecretDataManagerForm _caller, bool beHideName, bool beHideInFile) {
            InitializeComponent();
            caller = _caller;
            hideNamePanel = null;
            hideInFilePanel = null;

            if (beHideName) {
                TabPage tabHideName = new TabPage(caller.globalVars.culture.GetCultureText("hide_name"));
                hideNamePanel = new HideNamePanel(_caller);
                tabHideName.Controls.Add(hideNamePanel);
                tabControl_hide.TabPages.Add(tabHideName);
                hideNamePanel.Dock = DockStyle.Fill;
            }
            if (beHideInFile) {
                TabPage tabHideInFile = new TabPage(caller.globalVars.culture.GetCultureText("hide_in_file"));
                hideInFilePanel = new HideInFilePanel(_caller);
                // Only this tab gets a Leave handler, so saving happens on leaving the
                // hide-in-file tab alone.
                tabHideInFile.Leave += new EventHandler(hideInFile_Leave);
                tabHideInFile.Controls.Add(hideInFilePanel);
                tabControl_hide.TabPages.Add(tabHideInFile);
                hideInFilePanel.Dock = DockStyle.Fill;
            }

        }

        private void hideInFile_Leave(object sender, EventArgs e) {
            // Saving runs before reloading, so the list is reloaded after the host file is
            // written.
            if (hideInFilePanel != null) {
                hideInFilePanel.SaveToHostFile(true);
                hideInFilePanel.LoadHostList(null, "", true);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            tabControl_hide = new TabControl();
            this.SuspendLayout();
            tabControl_hide.Dock = DockStyle.Fill;
            tabControl_hide.Location = new System.Drawing.Point(0, 0);
            tabControl_hide.Margin = new Padding(0);
            tabControl_hide.Name = "tabControl_hide";
            tabControl_hide.SelectedIndex = 0;
            tabControl_hide.Size = new System.Drawing.Size(700, 500);
            tabControl_hide.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(tabControl_hide);
            this.Margin = new Padding(0);
            this.Name = "HideObjects";
            this.Size = new System.Drawing.Size(700, 500);
            this.ResumeLayout(false);
        }
    }
}
