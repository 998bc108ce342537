namespace CameraBehaviorAddOn.Admin
{
    partial class CameraBehaviorAddOnUserControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeViewCamera = new ExTreeView();
            this.specialBehaviorUserControl = new CameraBehaviorAddOn.Admin.SpecialBehaviorUserControl();
            this.SuspendLayout();
            // 
            // treeViewCamera
            // 
            this.treeViewCamera.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.treeViewCamera.Location = new System.Drawing.Point(3, 3);
            this.treeViewCamera.Name = "treeViewCamera";
            this.treeViewCamera.Size = new System.Drawing.Size(466, 755);
            this.treeViewCamera.TabIndex = 3;
            // 
            // specialBehaviorUserControl
            // 
            this.specialBehaviorUserControl.Location = new System.Drawing.Point(488, 3);
            this.specialBehaviorUserControl.Name = "specialBehaviorUserControl";
            this.specialBehaviorUserControl.Size = new System.Drawing.Size(280, 320);
            this.specialBehaviorUserControl.TabIndex = 4;
            // 
            // CameraBehaviorAddOnUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.specialBehaviorUserControl);
            this.Controls.Add(this.treeViewCamera);
            this.Name = "CameraBehaviorAddOnUserControl";
            this.Size = new System.Drawing.Size(1031, 761);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// UserControl's components.
        /// </summary>
        private ExTreeView treeViewCamera;
        private SpecialBehaviorUserControl specialBehaviorUserControl;
    }
}
