namespace Actualitzador
{
    partial class FrmActualitzador
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pgBar = new System.Windows.Forms.ProgressBar();
            this.bgWorker = new System.ComponentModel.BackgroundWorker();
            this.lblPrograma = new System.Windows.Forms.Label();
            this.pbIcona = new System.Windows.Forms.PictureBox();
            this.lblActualitzant = new System.Windows.Forms.Label();
            this.lblProgress = new System.Windows.Forms.Label();
            this.lblTemps = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcona)).BeginInit();
            this.SuspendLayout();
            // 
            // pgBar
            // 
            this.pgBar.Location = new System.Drawing.Point(12, 73);
            this.pgBar.Name = "pgBar";
            this.pgBar.Size = new System.Drawing.Size(613, 16);
            this.pgBar.TabIndex = 0;
            // 
            // bgWorker
            // 
            this.bgWorker.WorkerReportsProgress = true;
            this.bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker_DoWork);
            this.bgWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorker_ProgressChanged);
            this.bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker_RunWorkerCompleted);
            // 
            // lblPrograma
            // 
            this.lblPrograma.AutoSize = true;
            this.lblPrograma.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrograma.Location = new System.Drawing.Point(12, 40);
            this.lblPrograma.Name = "lblPrograma";
            this.lblPrograma.Size = new System.Drawing.Size(78, 20);
            this.lblPrograma.TabIndex = 1;
            this.lblPrograma.Text = "Programa";
            // 
            // pbIcona
            // 
            this.pbIcona.Location = new System.Drawing.Point(593, 9);
            this.pbIcona.Name = "pbIcona";
            this.pbIcona.Size = new System.Drawing.Size(32, 32);
            this.pbIcona.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbIcona.TabIndex = 2;
            this.pbIcona.TabStop = false;
            // 
            // lblActualitzant
            // 
            this.lblActualitzant.AutoSize = true;
            this.lblActualitzant.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblActualitzant.Location = new System.Drawing.Point(12, 9);
            this.lblActualitzant.Name = "lblActualitzant";
            this.lblActualitzant.Size = new System.Drawing.Size(93, 20);
            this.lblActualitzant.TabIndex = 3;
            this.lblActualitzant.Text = "Actualitzant";
            // 
            // lblProgress
            // 
            this.lblProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgress.Location = new System.Drawing.Point(271, 50);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(89, 20);
            this.lblProgress.TabIndex = 4;
            // 
            // lblTemps
            // 
            this.lblTemps.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTemps.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTemps.Location = new System.Drawing.Point(496, 50);
            this.lblTemps.Name = "lblTemps";
            this.lblTemps.Size = new System.Drawing.Size(129, 20);
            this.lblTemps.TabIndex = 5;
            // 
            // FrmActualitzador
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(637, 101);
            this.Controls.Add(this.lblTemps);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.lblActualitzant);
            this.Controls.Add(this.pbIcona);
            this.Controls.Add(this.lblPrograma);
            this.Controls.Add(this.pgBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmActualitzador";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Actualitzant";
            ((System.ComponentModel.ISupportInitialize)(this.pbIcona)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ProgressBar pgBar;
        private System.ComponentModel.BackgroundWorker bgWorker;
        private System.Windows.Forms.Label lblPrograma;
        private System.Windows.Forms.PictureBox pbIcona;
        private System.Windows.Forms.Label lblActualitzant;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.Label lblTemps;
    }
}
