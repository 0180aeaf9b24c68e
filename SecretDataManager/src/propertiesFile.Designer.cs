namespace SecretDataManager
{
    partial class propertiesFile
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
            this.label_fileName = new System.Windows.Forms.Label();
            this.label_location = new System.Windows.Forms.Label();
            this.label_size = new System.Windows.Forms.Label();
            this.label_createdTime = new System.Windows.Forms.Label();
            this.label_modifiedTime = new System.Windows.Forms.Label();
            this.label_accessTime = new System.Windows.Forms.Label();
            this.label_name_value = new System.Windows.Forms.Label();
            this.label_location_value = new System.Windows.Forms.Label();
            this.label_size_value = new System.Windows.Forms.Label();
            this.label_createTime_value = new System.Windows.Forms.Label();
            this.label_modifyTime_value = new System.Windows.Forms.Label();
            this.label_accessTime_value = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_fileName
            // 
            this.label_fileName.AutoSize = true;
            this.label_fileName.Location = new System.Drawing.Point(11, 16);
            this.label_fileName.Name = "label_fileName";
            this.label_fileName.Size = new System.Drawing.Size(35, 13);
            this.label_fileName.TabIndex = 0;
            this.label_fileName.Text = "label1";
            // 
            // label_location
            // 
            this.label_location.AutoSize = true;
            this.label_location.Location = new System.Drawing.Point(11, 80);
            this.label_location.Name = "label_location";
            this.label_location.Size = new System.Drawing.Size(35, 13);
            this.label_location.TabIndex = 2;
            this.label_location.Text = "label1";
            // 
            // label_size
            // 
            this.label_size.Location = new System.Drawing.Point(11, 186);
            this.label_size.Name = "label_size";
            this.label_size.Size = new System.Drawing.Size(116, 20);
            this.label_size.TabIndex = 4;
            this.label_size.Text = "label1";
            this.label_size.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_createdTime
            // 
            this.label_createdTime.Location = new System.Drawing.Point(11, 206);
            this.label_createdTime.Name = "label_createdTime";
            this.label_createdTime.Size = new System.Drawing.Size(116, 20);
            this.label_createdTime.TabIndex = 6;
            this.label_createdTime.Text = "label1";
            this.label_createdTime.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_modifiedTime
            // 
            this.label_modifiedTime.Location = new System.Drawing.Point(11, 226);
            this.label_modifiedTime.Name = "label_modifiedTime";
            this.label_modifiedTime.Size = new System.Drawing.Size(116, 20);
            this.label_modifiedTime.TabIndex = 8;
            this.label_modifiedTime.Text = "label1";
            this.label_modifiedTime.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_accessTime
            // 
            this.label_accessTime.Location = new System.Drawing.Point(11, 246);
            this.label_accessTime.Name = "label_accessTime";
            this.label_accessTime.Size = new System.Drawing.Size(116, 20);
            this.label_accessTime.TabIndex = 10;
            this.label_accessTime.Text = "label1";
            this.label_accessTime.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_name_value
            // 
            this.label_name_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_name_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_name_value.Location = new System.Drawing.Point(14, 29);
            this.label_name_value.Name = "label_name_value";
            this.label_name_value.Size = new System.Drawing.Size(280, 43);
            this.label_name_value.TabIndex = 11;
            this.label_name_value.Text = "label1";
            // 
            // label_location_value
            // 
            this.label_location_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_location_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_location_value.Location = new System.Drawing.Point(14, 93);
            this.label_location_value.Name = "label_location_value";
            this.label_location_value.Size = new System.Drawing.Size(280, 81);
            this.label_location_value.TabIndex = 12;
            this.label_location_value.Text = "label1";
            // 
            // label_size_value
            // 
            this.label_size_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_size_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_size_value.Location = new System.Drawing.Point(131, 185);
            this.label_size_value.Name = "label_size_value";
            this.label_size_value.Size = new System.Drawing.Size(163, 20);
            this.label_size_value.TabIndex = 13;
            this.label_size_value.Text = "label1";
            // 
            // label_createTime_value
            // 
            this.label_createTime_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_createTime_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_createTime_value.Location = new System.Drawing.Point(131, 206);
            this.label_createTime_value.Name = "label_createTime_value";
            this.label_createTime_value.Size = new System.Drawing.Size(163, 20);
            this.label_createTime_value.TabIndex = 14;
            this.label_createTime_value.Text = "label1";
            // 
            // label_modifyTime_value
            // 
            this.label_modifyTime_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_modifyTime_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_modifyTime_value.Location = new System.Drawing.Point(131, 226);
            this.label_modifyTime_value.Name = "label_modifyTime_value";
            this.label_modifyTime_value.Size = new System.Drawing.Size(163, 20);
            this.label_modifyTime_value.TabIndex = 15;
            this.label_modifyTime_value.Text = "label1";
            // 
            // label_accessTime_value
            // 
            this.label_accessTime_value.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_accessTime_value.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label_accessTime_value.Location = new System.Drawing.Point(131, 246);
            this.label_accessTime_value.Name = "label_accessTime_value";
            this.label_accessTime_value.Size = new System.Drawing.Size(163, 20);
            this.label_accessTime_value.TabIndex = 16;
            this.label_accessTime_value.Text = "label1";
            // 
            // propertiesFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_accessTime_value);
            this.Controls.Add(this.label_modifyTime_value);
            this.Controls.Add(this.label_createTime_value);
            this.Controls.Add(this.label_size_value);
            this.Controls.Add(this.label_location_value);
            this.Controls.Add(this.label_name_value);
            this.Controls.Add(this.label_accessTime);
            this.Controls.Add(this.label_modifiedTime);
            this.Controls.Add(this.label_createdTime);
            this.Controls.Add(this.label_size);
            this.Controls.Add(this.label_location);
            this.Controls.Add(this.label_fileName);
            this.Name = "propertiesFile";
            this.Size = new System.Drawing.Size(309, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label_fileName;
        private System.Windows.Forms.Label label_location;
        private System.Windows.Forms.Label label_size;
        private System.Windows.Forms.Label label_createdTime;
        private System.Windows.Forms.Label label_modifiedTime;
        private System.Windows.Forms.Label label_accessTime;
        private System.Windows.Forms.Label label_name_value;
        private System.Windows.Forms.Label label_location_value;
        private System.Windows.Forms.Label label_size_value;
        private System.Windows.Forms.Label label_createTime_value;
        private System.Windows.Forms.Label label_modifyTime_value;
        private System.Windows.Forms.Label label_accessTime_value;
    }
}
