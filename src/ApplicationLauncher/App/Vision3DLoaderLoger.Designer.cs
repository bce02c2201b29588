namespace ApplicationLauncher.App
{
    partial class Vision3DLoaderLoger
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
            this.loger = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // loger
            // 
            this.loger.BackColor = System.Drawing.Color.White;
            this.loger.Dock = System.Windows.Forms.DockStyle.Fill;
            this.loger.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.loger.ForeColor = System.Drawing.Color.Black;
            this.loger.Location = new System.Drawing.Point(0, 0);
            this.loger.Name = "loger";
            this.loger.Size = new System.Drawing.Size(764, 20);
            this.loger.TabIndex = 0;
            // 
            // Vision3DLoaderLoger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(764, 20);
            this.ControlBox = false;
            this.Controls.Add(this.loger);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Vision3DLoaderLoger";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Vision3DLoaderLoger";
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label loger;
    }
}
