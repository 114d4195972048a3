namespace RalleNia
{
    partial class FrmVolumeMeasure
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmVolumeMeasure));
            this.pbVolumeView = new System.Windows.Forms.PictureBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbCalibration = new System.Windows.Forms.ToolStripButton();
            this.tsbVolumeTrigger = new System.Windows.Forms.ToolStripButton();
            this.tsbVolumeConfig = new System.Windows.Forms.ToolStripButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.lbShowLength = new System.Windows.Forms.Label();
            this.lbWidth = new System.Windows.Forms.Label();
            this.lbHeight = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbShowVolum = new System.Windows.Forms.Label();
            this.lbShowVolume = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbVolumeView)).BeginInit();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbVolumeView
            // 
            this.pbVolumeView.BackColor = System.Drawing.SystemColors.ControlText;
            this.pbVolumeView.Location = new System.Drawing.Point(1, 225);
            this.pbVolumeView.Name = "pbVolumeView";
            this.pbVolumeView.Size = new System.Drawing.Size(480, 360);
            this.pbVolumeView.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbVolumeView.TabIndex = 0;
            this.pbVolumeView.TabStop = false;
            this.pbVolumeView.Paint += new System.Windows.Forms.PaintEventHandler(this.pbVolumeView_Paint);
            this.pbVolumeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbVolumeView_MouseDown);
            this.pbVolumeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbVolumeView_MouseMove);
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(48, 48);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCalibration,
            this.tsbVolumeTrigger,
            this.tsbVolumeConfig});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(483, 42);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbCalibration
            // 
            this.tsbCalibration.Font = new System.Drawing.Font("Microsoft YaHei", 12F);
            this.tsbCalibration.Image = ((System.Drawing.Image)(resources.GetObject("tsbCalibration.Image")));
            this.tsbCalibration.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbCalibration.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCalibration.Name = "tsbCalibration";
            this.tsbCalibration.Size = new System.Drawing.Size(113, 39);
            this.tsbCalibration.Text = "基准设定";
            this.tsbCalibration.Click += new System.EventHandler(this.tsbCalibration_Click);
            // 
            // tsbVolumeTrigger
            // 
            this.tsbVolumeTrigger.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsbVolumeTrigger.Image = ((System.Drawing.Image)(resources.GetObject("tsbVolumeTrigger.Image")));
            this.tsbVolumeTrigger.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbVolumeTrigger.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbVolumeTrigger.Name = "tsbVolumeTrigger";
            this.tsbVolumeTrigger.Size = new System.Drawing.Size(113, 39);
            this.tsbVolumeTrigger.Text = "触发测量";
            this.tsbVolumeTrigger.Click += new System.EventHandler(this.tsbVolumeTrigger_Click);
            // 
            // tsbVolumeConfig
            // 
            this.tsbVolumeConfig.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsbVolumeConfig.Image = ((System.Drawing.Image)(resources.GetObject("tsbVolumeConfig.Image")));
            this.tsbVolumeConfig.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbVolumeConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbVolumeConfig.Name = "tsbVolumeConfig";
            this.tsbVolumeConfig.Size = new System.Drawing.Size(113, 39);
            this.tsbVolumeConfig.Text = "参数配置";
            this.tsbVolumeConfig.Click += new System.EventHandler(this.tsbVolumeConfig_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(54, 17);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(35, 35);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.InitialImage")));
            this.pictureBox2.Location = new System.Drawing.Point(219, 17);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(35, 35);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 2;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(383, 17);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(35, 35);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox3.TabIndex = 2;
            this.pictureBox3.TabStop = false;
            // 
            // lbShowLength
            // 
            this.lbShowLength.Font = new System.Drawing.Font("Agency FB", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbShowLength.ForeColor = System.Drawing.Color.Blue;
            this.lbShowLength.Location = new System.Drawing.Point(3, 51);
            this.lbShowLength.Name = "lbShowLength";
            this.lbShowLength.Size = new System.Drawing.Size(137, 59);
            this.lbShowLength.TabIndex = 4;
            this.lbShowLength.Text = "---";
            this.lbShowLength.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbWidth
            // 
            this.lbWidth.Font = new System.Drawing.Font("Agency FB", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbWidth.ForeColor = System.Drawing.Color.Blue;
            this.lbWidth.Location = new System.Drawing.Point(168, 51);
            this.lbWidth.Name = "lbWidth";
            this.lbWidth.Size = new System.Drawing.Size(137, 59);
            this.lbWidth.TabIndex = 4;
            this.lbWidth.Text = "---";
            this.lbWidth.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbHeight
            // 
            this.lbHeight.Font = new System.Drawing.Font("Agency FB", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbHeight.ForeColor = System.Drawing.Color.Blue;
            this.lbHeight.Location = new System.Drawing.Point(332, 51);
            this.lbHeight.Name = "lbHeight";
            this.lbHeight.Size = new System.Drawing.Size(137, 59);
            this.lbHeight.TabIndex = 4;
            this.lbHeight.Text = "---";
            this.lbHeight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.lbHeight);
            this.groupBox1.Controls.Add(this.pictureBox2);
            this.groupBox1.Controls.Add(this.lbWidth);
            this.groupBox1.Controls.Add(this.pictureBox3);
            this.groupBox1.Controls.Add(this.lbShowLength);
            this.groupBox1.Location = new System.Drawing.Point(1, 41);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(477, 112);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            // 
            // lbShowVolum
            // 
            this.lbShowVolum.AutoSize = true;
            this.lbShowVolum.Font = new System.Drawing.Font("Agency FB", 36F, System.Drawing.FontStyle.Bold);
            this.lbShowVolum.ForeColor = System.Drawing.Color.Blue;
            this.lbShowVolum.Location = new System.Drawing.Point(177, 156);
            this.lbShowVolum.Name = "lbShowVolum";
            this.lbShowVolum.Size = new System.Drawing.Size(0, 59);
            this.lbShowVolum.TabIndex = 6;
            // 
            // lbShowVolume
            // 
            this.lbShowVolume.Font = new System.Drawing.Font("Agency FB", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbShowVolume.ForeColor = System.Drawing.Color.Blue;
            this.lbShowVolume.Location = new System.Drawing.Point(1, 160);
            this.lbShowVolume.Name = "lbShowVolume";
            this.lbShowVolume.Size = new System.Drawing.Size(477, 62);
            this.lbShowVolume.TabIndex = 44;
            this.lbShowVolume.Text = "---";
            this.lbShowVolume.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FrmVolumeMeasure
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(483, 614);
            this.Controls.Add(this.lbShowVolume);
            this.Controls.Add(this.lbShowVolum);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.pbVolumeView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmVolumeMeasure";
            this.Text = "体积测量";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmVolumeMeasure_FormClosed);
            this.Load += new System.EventHandler(this.FrmVolumeMeasure_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbVolumeView)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pbVolumeView;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbCalibration;
        private System.Windows.Forms.ToolStripButton tsbVolumeTrigger;
        private System.Windows.Forms.ToolStripButton tsbVolumeConfig;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label lbShowLength;
        private System.Windows.Forms.Label lbWidth;
        private System.Windows.Forms.Label lbHeight;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lbShowVolum;
        private System.Windows.Forms.Label lbShowVolume;
    }
}
