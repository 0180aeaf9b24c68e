namespace SecretDataManager
{
    partial class propertiesFolder
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label_contains = new System.Windows.Forms.Label();
            this.label_createdTime = new System.Windows.Forms.Label();
            this.label_size = new System.Windows.Forms.Label();
            this.label_location = new System.Windows.Forms.Label();
            this.label_folderName = new System.Windows.Forms.Label();
            this.label_name_value = new System.Windows.Forms.Label();
            this.label_location_value = new System.Windows.Forms.Label();
            this.label_size_value = new System.Windows.Forms.Label();
            this.label_contains_value = new System.Windows.Forms.Label();
            this.label_createTime_value = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_contains
            // 
            this.label_contains.Location = new System.Drawing.Point(14, 209);
            this.label_contains.Name = "label_contains";
            this.label_contains.Size = new System.Drawing.Size(115, 16);
            this.label_contains.TabIndex = 22;
            this.label_contains.Text = "label1";
            this.label_contains.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_createdTime
            // 
            this.label_createdTime.Location = new System.Drawing.Point(15, 229);
            this.label_createdTime.Name = "label_createdTime";
            this.label_createdTime.Size = new System.Drawing.Size(115, 16);
            this.label_createdTime.TabIndex = 18;
            this.label_createdTime.Text = "label1";
            this.label_createdTime.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_size
            // 
            this.label_size.Location = new System.Drawing.Point(15, 188);
            this.label_size.Name = "label_size";
            this.label_size.Size = new System.Drawing.Size(115, 16);
            this.label_size.TabIndex = 16;
            this.label_size.Text = "label1";
            this.label_size.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_location
            // 
            this.label_location.AutoSize = true;
            this.label_location.Location = new System.Drawing.Point(11, 80);
            this.label_location.Name = "label_location";
            this.label_location.Size = new System.Drawing.Size(35, 13);
            this.label_location.TabIndex = 14;
            this.label_location.Text = "label1";
            // 
            // label_folderName
            // 
            this.label_folderName.AutoSize = true;
            this.label_folderName.Location = new System.Drawing.Point(11, 16);
            this.label_folderName.Name = "label_folderName";
            this.label_folderName.Size = new System.Drawing.Size(35, 13);
            this.label_folderName.TabIndex = 12;
            this.label_folderName.Text = "label1";
            // 
            // label_name_value
            // 
            this.label_name_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_name_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_name_value.Location = new System.Drawing.Point(14, 29);
            this.label_name_value.Name = "label_name_value";
            this.label_name_value.Size = new System.Drawing.Size(280, 43);
            this.label_name_value.TabIndex = 23;
            this.label_name_value.Text = "label1";
            // 
            // label_location_value
            // 
            this.label_location_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_location_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_location_value.Location = new System.Drawing.Point(14, 93);
            this.label_location_value.Name = "label_location_value";
            this.label_location_value.Size = new System.Drawing.Size(280, 81);
            this.label_location_value.TabIndex = 24;
            this.label_location_value.Text = "label1";
            // 
            // label_size_value
            // 
            this.label_size_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_size_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_size_value.Location = new System.Drawing.Point(134, 186);
            this.label_size_value.Name = "label_size_value";
            this.label_size_value.Size = new System.Drawing.Size(160, 20);
            this.label_size_value.TabIndex = 25;
            this.label_size_value.Text = "label1";
            // 
            // label_contains_value
            // 
            this.label_contains_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_contains_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_contains_value.Location = new System.Drawing.Point(134, 208);
            this.label_contains_value.Name = "label_contains_value";
            this.label_contains_value.Size = new System.Drawing.Size(160, 20);
            this.label_contains_value.TabIndex = 26;
            this.label_contains_value.Text = "label1";
            // 
            // label_createTime_value
            // 
            this.label_createTime_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_createTime_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_createTime_value.Location = new System.Drawing.Point(134, 229);
            this.label_createTime_value.Name = "label_createTime_value";
            this.label_createTime_value.Size = new System.Drawing.Size(160, 20);
            this.label_createTime_value.TabIndex = 27;
            this.label_createTime_value.Text = "label1";
            // 
            // propertiesFolder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_createTime_value);
            this.Controls.Add(this.label_contains_value);
            this.Controls.Add(this.label_size_value);
            this.Controls.Add(this.label_location_value);
            this.Controls.Add(this.label_name_value);
            this.Controls.Add(this.label_contains);
            this.Controls.Add(this.label_createdTime);
            this.Controls.Add(this.label_size);
            this.Controls.Add(this.label_location);
            this.Controls.Add(this.label_folderName);
            this.Name = "propertiesFolder";
            this.Size = new System.Drawing.Size(309, 324);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label_contains;
        private System.Windows.Forms.Label label_createdTime;
        private System.Windows.Forms.Label label_size;
        private System.Windows.Forms.Label label_location;
        private System.Windows.Forms.Label label_folderName;
        private System.Windows.Forms.Label label_name_value;
        private System.Windows.Forms.Label label_location_value;
        private System.Windows.Forms.Label label_size_value;
        private System.Windows.Forms.Label label_contains_value;
        private System.Windows.Forms.Label label_createTime_value;
    }
}
