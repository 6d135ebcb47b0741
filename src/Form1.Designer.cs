namespace visualControls {
  partial class Form1 {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.appletListView = new System.Windows.Forms.ListView();
      this.nameColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.descriptionColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.toggleButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // appletListView
      // 
      this.appletListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.appletListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumnHeader,
            this.descriptionColumnHeader});
      this.appletListView.FullRowSelect = true;
      this.appletListView.HideSelection = false;
      this.appletListView.Location = new System.Drawing.Point(12, 12);
      this.appletListView.MultiSelect = false;
      this.appletListView.Name = "appletListView";
      this.appletListView.Size = new System.Drawing.Size(460, 302);
      this.appletListView.TabIndex = 0;
      this.appletListView.UseCompatibleStateImageBehavior = false;
      this.appletListView.View = System.Windows.Forms.View.Details;
      this.appletListView.SelectedIndexChanged += new System.EventHandler(this.appletListView_SelectedIndexChanged);
      // 
      // nameColumnHeader
      // 
      this.nameColumnHeader.Text = "Name";
      this.nameColumnHeader.Width = 240;
      // 
      // descriptionColumnHeader
      // 
      this.descriptionColumnHeader.Text = "Description";
      this.descriptionColumnHeader.Width = 200;
      // 
      // toggleButton
      // 
      this.toggleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.toggleButton.Location = new System.Drawing.Point(372, 322);
      this.toggleButton.Name = "toggleButton";
      this.toggleButton.Size = new System.Drawing.Size(100, 25);
      this.toggleButton.TabIndex = 1;
      this.toggleButton.UseVisualStyleBackColor = true;
      this.toggleButton.Click += new System.EventHandler(this.toggleButton_Click);
      // 
      // Form1
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(484, 359);
      this.Controls.Add(this.toggleButton);
      this.Controls.Add(this.appletListView);
      this.Name = "Form1";
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.ListView appletListView;
    private System.Windows.Forms.ColumnHeader nameColumnHeader;
    private System.Windows.Forms.ColumnHeader descriptionColumnHeader;
    private System.Windows.Forms.Button toggleButton;
  }
}
