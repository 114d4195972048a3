namespace RalleNia
{
    partial class FrmMain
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
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.msVolumeCamera = new System.Windows.Forms.ToolStripMenuItem();
            this.msPhotoCamera = new System.Windows.Forms.ToolStripMenuItem();
            this.msDefaultCalibration = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.tbBarcode = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lbWeight = new System.Windows.Forms.Label();
            this.tmWeight = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msVolumeCamera,
            this.msPhotoCamera,
            this.msDefaultCalibration});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(320, 25);
            this.menuStrip1.TabIndex = 0;
            // 
            // msVolumeCamera
            // 
            this.msVolumeCamera.Name = "msVolumeCamera";
            this.msVolumeCamera.Size = new System.Drawing.Size(68, 21);
            this.msVolumeCamera.Text = "测量包裹";
            this.msVolumeCamera.Click += new System.EventHandler(this.msVolumeCamera_Click);
            // 
            // msPhotoCamera
            // 
            this.msPhotoCamera.Name = "msPhotoCamera";
            this.msPhotoCamera.Size = new System.Drawing.Size(68, 21);
            this.msPhotoCamera.Text = "拍照设备";
            this.msPhotoCamera.Click += new System.EventHandler(this.msPhotoCamera_Click);
            // 
            // msDefaultCalibration
            // 
            this.msDefaultCalibration.Name = "msDefaultCalibration";
            this.msDefaultCalibration.Size = new System.Drawing.Size(68, 21);
            this.msDefaultCalibration.Text = "默认标定";
            this.msDefaultCalibration.Click += new System.EventHandler(this.msDefaultCalibration_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Location = new System.Drawing.Point(8, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "条码：";
            // 
            // tbBarcode
            // 
            this.tbBarcode.Location = new System.Drawing.Point(60, 36);
            this.tbBarcode.Name = "tbBarcode";
            this.tbBarcode.Size = new System.Drawing.Size(240, 21);
            this.tbBarcode.TabIndex = 2;
            this.tbBarcode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbBarcode_KeyDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Blue;
            this.label2.Location = new System.Drawing.Point(8, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "重量：";
            // 
            // lbWeight
            // 
            this.lbWeight.AutoSize = true;
            this.lbWeight.Location = new System.Drawing.Point(60, 72);
            this.lbWeight.Name = "lbWeight";
            this.lbWeight.Size = new System.Drawing.Size(17, 12);
            this.lbWeight.TabIndex = 4;
            this.lbWeight.Text = "--";
            // 
            // tmWeight
            // 
            this.tmWeight.Interval = 200;
            this.tmWeight.Tick += new System.EventHandler(this.tmWeight_Tick);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 100);
            this.Controls.Add(this.lbWeight);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbBarcode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FrmMain";
            this.Text = "RalleNia";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        public System.Windows.Forms.ToolStripMenuItem msVolumeCamera;
        public System.Windows.Forms.ToolStripMenuItem msPhotoCamera;
        private System.Windows.Forms.ToolStripMenuItem msDefaultCalibration;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbBarcode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbWeight;
        private System.Windows.Forms.Timer tmWeight;
    }
}
