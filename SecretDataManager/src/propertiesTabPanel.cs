/*
 * Shows the properties of one path in a single tab. The constructor resolves the path to an
 * absolute one and picks the folder or file panel by what exists on disk. AddPanel then places
 * that panel in the scrolling page. An existing folder's panel gets the directory returned by
 * GetRootDir, and a missing path gets only its name.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using FormsLibrary;

namespace SecretDataManager
{
    /// <summary>
    /// Info area of DlgProperties: one tab with the propertiesFile or propertiesFolder panel for
    /// the path. A path that is neither an existing file nor folder shows its name only, as a
    /// folder when it ends with a separator.
    /// </summary>
    public class propertiesTabPanel : UserControl
    {
        private SecretDataManagerForm caller;
        private TabControl tabControl;
        private TabPage tabPage_general;

        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage_general = new System.Windows.Forms.TabPage();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPage_general);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(325, 356);
            this.tabControl.TabIndex = 0;
            // 
            // tabPage_general
            // 
            this.tabPage_general.AutoScroll = true;
            this.tabPage_general.Location = new System.Drawing.Point(4, 22);
            this.tabPage_general.Name = "tabPage_general";
            this.tabPage_general.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_general.Size = new System.Drawing.Size(317, 330);
            this.tabPage_general.TabIndex = 0;
            this.tabPage_general.UseVisualStyleBackColor = true;
            // 
            // propertiesTabPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "propertiesTabPanel";
            this.Size = new System.Drawing.Size(325, 356);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// appType (0 from the list, ONLYDISPLAY or FOLDER_MANAGER from a tree) changes nothing
        /// here: the panels only display.
        /// </summary>
        public propertiesTabPanel(SecretDataManagerForm _caller, string pathFile, int appType)
        {
            this.caller = _caller;
            this.InitializeComponent();
            this.tabPage_general.Text = this.caller.globalVars.culture.GetCultureText("genaerl");

            string absPath = this.caller.globalVars.iou.TransToAbsFilePath(pathFile);
            // Trailing separators are trimmed first, so "C:\data\" gives the name "data" instead
            // of an empty one.
            string name = Path.GetFileName(absPath.TrimEnd(Path.DirectorySeparatorChar, '\\'));
            if (Directory.Exists(absPath))
            {
                propertiesFolder folderPanel = new propertiesFolder();
                folderPanel.InitPropertiesFolder(this.caller, this.caller.globalVars.iou.GetRootDir(absPath));
                this.AddPanel(folderPanel);
            }
            else if (File.Exists(absPath))
            {
                propertiesFile filePanel = new propertiesFile();
                filePanel.InitPropertiesFile(this.caller, new FileInfo(absPath));
                this.AddPanel(filePanel);
            }
            else if (pathFile.EndsWith("\\") || pathFile.EndsWith("/"))
            {
                propertiesFolder folderPanel = new propertiesFolder();
                folderPanel.InitPropertiesFolder(this.caller, name);
                this.AddPanel(folderPanel);
            }
            else
            {
                propertiesFile filePanel = new propertiesFile();
                filePanel.InitPropertiesFile(this.caller, name);
                this.AddPanel(filePanel);
            }
        }

        /// <summary>
        /// The panel keeps its designed size; the page scrolls when the dialog is smaller.
        /// </summary>
        private void AddPanel(UserControl panel)
        {
            panel.Location = new System.Drawing.Point(0, 0);
            // The panel sits at the page's top-left corner, and the page's AutoScroll covers any
            // overflow.
            this.tabPage_general.Controls.Add(panel);
        }
    }
}
