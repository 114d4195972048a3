namespace RalleNia
{
    partial class FrmVolumeOption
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmVolumeOption));
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtVolumePlaneX = new System.Windows.Forms.TextBox();
            this.txtVolumePlaneY = new System.Windows.Forms.TextBox();
            this.txtVolumePlaneW = new System.Windows.Forms.TextBox();
            this.txtVolumePlaneH = new System.Windows.Forms.TextBox();
            this.btnPickupOK = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.gpPreview = new System.Windows.Forms.GroupBox();
            this.rbColor = new System.Windows.Forms.RadioButton();
            this.rbDepth = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtHeightCalibrationValue = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtWidthCalibrationValue = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtLengthCalibrationValue = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbEnableColor = new System.Windows.Forms.CheckBox();
            this.cbRedoUnblank = new System.Windows.Forms.CheckBox();
            this.txtLeastHeight = new System.Windows.Forms.TextBox();
            this.txtThinThreshold = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbAlwaysBox = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbFixOrientOutput = new System.Windows.Forms.RadioButton();
            this.rbFixLengthOutput = new System.Windows.Forms.RadioButton();
            this.label10 = new System.Windows.Forms.Label();
            this.txtVolumeRetry = new System.Windows.Forms.TextBox();
            this.gpPreview.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.Blue;
            this.label5.Location = new System.Drawing.Point(162, 32);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 12);
            this.label5.TabIndex = 27;
            this.label5.Text = "基准起始(Y)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Blue;
            this.label2.Location = new System.Drawing.Point(7, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 12);
            this.label2.TabIndex = 26;
            this.label2.Text = "基准起始(X)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Location = new System.Drawing.Point(7, 66);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 12);
            this.label1.TabIndex = 26;
            this.label1.Text = "基准宽度(W)";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Blue;
            this.label3.Location = new System.Drawing.Point(162, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 12);
            this.label3.TabIndex = 27;
            this.label3.Text = "基准高度(Y)";
            // 
            // txtVolumePlaneX
            // 
            this.txtVolumePlaneX.Location = new System.Drawing.Point(87, 28);
            this.txtVolumePlaneX.Name = "txtVolumePlaneX";
            this.txtVolumePlaneX.Size = new System.Drawing.Size(71, 21);
            this.txtVolumePlaneX.TabIndex = 0;
            // 
            // txtVolumePlaneY
            // 
            this.txtVolumePlaneY.Location = new System.Drawing.Point(242, 28);
            this.txtVolumePlaneY.Name = "txtVolumePlaneY";
            this.txtVolumePlaneY.Size = new System.Drawing.Size(71, 21);
            this.txtVolumePlaneY.TabIndex = 20;
            // 
            // txtVolumePlaneW
            // 
            this.txtVolumePlaneW.Location = new System.Drawing.Point(87, 62);
            this.txtVolumePlaneW.Name = "txtVolumePlaneW";
            this.txtVolumePlaneW.Size = new System.Drawing.Size(71, 21);
            this.txtVolumePlaneW.TabIndex = 20;
            // 
            // txtVolumePlaneH
            // 
            this.txtVolumePlaneH.Location = new System.Drawing.Point(242, 63);
            this.txtVolumePlaneH.Name = "txtVolumePlaneH";
            this.txtVolumePlaneH.Size = new System.Drawing.Size(71, 21);
            this.txtVolumePlaneH.TabIndex = 20;
            // 
            // btnPickupOK
            // 
            this.btnPickupOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPickupOK.ForeColor = System.Drawing.Color.Blue;
            this.btnPickupOK.Image = ((System.Drawing.Image)(resources.GetObject("btnPickupOK.Image")));
            this.btnPickupOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPickupOK.Location = new System.Drawing.Point(115, 404);
            this.btnPickupOK.Name = "btnPickupOK";
            this.btnPickupOK.Size = new System.Drawing.Size(98, 31);
            this.btnPickupOK.TabIndex = 28;
            this.btnPickupOK.Text = "保存";
            this.btnPickupOK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPickupOK.UseVisualStyleBackColor = true;
            this.btnPickupOK.Click += new System.EventHandler(this.btnVolumeOK_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "bmpFinda.bmp");
            this.imageList.Images.SetKeyName(1, "bmpFind.bmp");
            // 
            // gpPreview
            // 
            this.gpPreview.Controls.Add(this.rbColor);
            this.gpPreview.Controls.Add(this.rbDepth);
            this.gpPreview.ForeColor = System.Drawing.Color.Blue;
            this.gpPreview.Location = new System.Drawing.Point(4, 269);
            this.gpPreview.Name = "gpPreview";
            this.gpPreview.Size = new System.Drawing.Size(318, 59);
            this.gpPreview.TabIndex = 32;
            this.gpPreview.TabStop = false;
            this.gpPreview.Text = "预览选择";
            // 
            // rbColor
            // 
            this.rbColor.AutoSize = true;
            this.rbColor.Location = new System.Drawing.Point(164, 30);
            this.rbColor.Name = "rbColor";
            this.rbColor.Size = new System.Drawing.Size(59, 16);
            this.rbColor.TabIndex = 0;
            this.rbColor.TabStop = true;
            this.rbColor.Text = "彩色图";
            this.rbColor.UseVisualStyleBackColor = true;
            // 
            // rbDepth
            // 
            this.rbDepth.AutoSize = true;
            this.rbDepth.Location = new System.Drawing.Point(8, 30);
            this.rbDepth.Name = "rbDepth";
            this.rbDepth.Size = new System.Drawing.Size(59, 16);
            this.rbDepth.TabIndex = 0;
            this.rbDepth.TabStop = true;
            this.rbDepth.Text = "深度图";
            this.rbDepth.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtHeightCalibrationValue);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.txtVolumeRetry);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.txtWidthCalibrationValue);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.txtLengthCalibrationValue);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtVolumePlaneX);
            this.groupBox1.Controls.Add(this.txtVolumePlaneY);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtVolumePlaneW);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtVolumePlaneH);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.ForeColor = System.Drawing.Color.Blue;
            this.groupBox1.Location = new System.Drawing.Point(5, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(318, 151);
            this.groupBox1.TabIndex = 33;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "基准设定";
            // 
            // txtHeightCalibrationValue
            // 
            this.txtHeightCalibrationValue.Location = new System.Drawing.Point(87, 123);
            this.txtHeightCalibrationValue.Name = "txtHeightCalibrationValue";
            this.txtHeightCalibrationValue.Size = new System.Drawing.Size(71, 21);
            this.txtHeightCalibrationValue.TabIndex = 32;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.ForeColor = System.Drawing.Color.Blue;
            this.label9.Location = new System.Drawing.Point(7, 127);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(65, 12);
            this.label9.TabIndex = 33;
            this.label9.Text = "高校准参数";
            // 
            // txtWidthCalibrationValue
            // 
            this.txtWidthCalibrationValue.Location = new System.Drawing.Point(242, 94);
            this.txtWidthCalibrationValue.Name = "txtWidthCalibrationValue";
            this.txtWidthCalibrationValue.Size = new System.Drawing.Size(71, 21);
            this.txtWidthCalibrationValue.TabIndex = 30;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.Color.Blue;
            this.label8.Location = new System.Drawing.Point(162, 98);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 31;
            this.label8.Text = "宽校准参数";
            // 
            // txtLengthCalibrationValue
            // 
            this.txtLengthCalibrationValue.Location = new System.Drawing.Point(87, 94);
            this.txtLengthCalibrationValue.Name = "txtLengthCalibrationValue";
            this.txtLengthCalibrationValue.Size = new System.Drawing.Size(71, 21);
            this.txtLengthCalibrationValue.TabIndex = 28;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.Blue;
            this.label7.Location = new System.Drawing.Point(7, 98);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 29;
            this.label7.Text = "长校准参数";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbEnableColor);
            this.groupBox2.Controls.Add(this.cbRedoUnblank);
            this.groupBox2.Controls.Add(this.txtLeastHeight);
            this.groupBox2.Controls.Add(this.txtThinThreshold);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.cbAlwaysBox);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.ForeColor = System.Drawing.Color.Blue;
            this.groupBox2.Location = new System.Drawing.Point(5, 162);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(318, 98);
            this.groupBox2.TabIndex = 34;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "参数设置";
            // 
            // cbEnableColor
            // 
            this.cbEnableColor.AutoSize = true;
            this.cbEnableColor.Location = new System.Drawing.Point(12, 30);
            this.cbEnableColor.Name = "cbEnableColor";
            this.cbEnableColor.Size = new System.Drawing.Size(78, 16);
            this.cbEnableColor.TabIndex = 27;
            this.cbEnableColor.Text = " 彩色使能";
            this.cbEnableColor.UseVisualStyleBackColor = true;
            // 
            // cbRedoUnblank
            // 
            this.cbRedoUnblank.AutoSize = true;
            this.cbRedoUnblank.Location = new System.Drawing.Point(230, 30);
            this.cbRedoUnblank.Name = "cbRedoUnblank";
            this.cbRedoUnblank.Size = new System.Drawing.Size(72, 16);
            this.cbRedoUnblank.TabIndex = 0;
            this.cbRedoUnblank.Text = "黑洞填充";
            this.cbRedoUnblank.UseVisualStyleBackColor = true;
            // 
            // txtLeastHeight
            // 
            this.txtLeastHeight.Location = new System.Drawing.Point(242, 60);
            this.txtLeastHeight.Name = "txtLeastHeight";
            this.txtLeastHeight.Size = new System.Drawing.Size(71, 21);
            this.txtLeastHeight.TabIndex = 0;
            // 
            // txtThinThreshold
            // 
            this.txtThinThreshold.Location = new System.Drawing.Point(87, 59);
            this.txtThinThreshold.Name = "txtThinThreshold";
            this.txtThinThreshold.Size = new System.Drawing.Size(71, 21);
            this.txtThinThreshold.TabIndex = 0;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.Blue;
            this.label6.Location = new System.Drawing.Point(161, 64);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(83, 12);
            this.label6.TabIndex = 26;
            this.label6.Text = " 最小薄体(mm)";
            // 
            // cbAlwaysBox
            // 
            this.cbAlwaysBox.AutoSize = true;
            this.cbAlwaysBox.Location = new System.Drawing.Point(121, 30);
            this.cbAlwaysBox.Name = "cbAlwaysBox";
            this.cbAlwaysBox.Size = new System.Drawing.Size(72, 16);
            this.cbAlwaysBox.TabIndex = 0;
            this.cbAlwaysBox.Text = "箱体检测";
            this.cbAlwaysBox.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.Blue;
            this.label4.Location = new System.Drawing.Point(7, 63);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 12);
            this.label4.TabIndex = 26;
            this.label4.Text = "薄体阈值(mm)";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbFixOrientOutput);
            this.groupBox3.Controls.Add(this.rbFixLengthOutput);
            this.groupBox3.ForeColor = System.Drawing.Color.Blue;
            this.groupBox3.Location = new System.Drawing.Point(4, 335);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(318, 59);
            this.groupBox3.TabIndex = 32;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "输出选择";
            // 
            // rbFixOrientOutput
            // 
            this.rbFixOrientOutput.AutoSize = true;
            this.rbFixOrientOutput.Location = new System.Drawing.Point(164, 30);
            this.rbFixOrientOutput.Name = "rbFixOrientOutput";
            this.rbFixOrientOutput.Size = new System.Drawing.Size(71, 16);
            this.rbFixOrientOutput.TabIndex = 0;
            this.rbFixOrientOutput.TabStop = true;
            this.rbFixOrientOutput.Text = "固定方向";
            this.rbFixOrientOutput.UseVisualStyleBackColor = true;
            // 
            // rbFixLengthOutput
            // 
            this.rbFixLengthOutput.AutoSize = true;
            this.rbFixLengthOutput.Location = new System.Drawing.Point(8, 30);
            this.rbFixLengthOutput.Name = "rbFixLengthOutput";
            this.rbFixLengthOutput.Size = new System.Drawing.Size(71, 16);
            this.rbFixLengthOutput.TabIndex = 0;
            this.rbFixLengthOutput.TabStop = true;
            this.rbFixLengthOutput.Text = "固定长度";
            this.rbFixLengthOutput.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ForeColor = System.Drawing.Color.Blue;
            this.label10.Location = new System.Drawing.Point(161, 128);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 12);
            this.label10.TabIndex = 31;
            this.label10.Text = "重测参数";
            // 
            // txtVolumeRetry
            // 
            this.txtVolumeRetry.Location = new System.Drawing.Point(241, 124);
            this.txtVolumeRetry.Name = "txtVolumeRetry";
            this.txtVolumeRetry.Size = new System.Drawing.Size(71, 21);
            this.txtVolumeRetry.TabIndex = 30;
            // 
            // FrmVolumeOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(329, 437);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.gpPreview);
            this.Controls.Add(this.btnPickupOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmVolumeOption";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmVolumeOption";
            this.Load += new System.EventHandler(this.FrmVolumeOption_Load);
            this.gpPreview.ResumeLayout(false);
            this.gpPreview.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtVolumePlaneX;
        private System.Windows.Forms.TextBox txtVolumePlaneY;
        private System.Windows.Forms.TextBox txtVolumePlaneW;
        private System.Windows.Forms.TextBox txtVolumePlaneH;
        private System.Windows.Forms.Button btnPickupOK;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.GroupBox gpPreview;
        private System.Windows.Forms.RadioButton rbColor;
        private System.Windows.Forms.RadioButton rbDepth;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox cbAlwaysBox;
        private System.Windows.Forms.CheckBox cbRedoUnblank;
        private System.Windows.Forms.TextBox txtThinThreshold;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtLeastHeight;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox cbEnableColor;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rbFixOrientOutput;
        private System.Windows.Forms.RadioButton rbFixLengthOutput;
        private System.Windows.Forms.TextBox txtLengthCalibrationValue;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtHeightCalibrationValue;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtWidthCalibrationValue;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtVolumeRetry;
        private System.Windows.Forms.Label label10;
    }
}
