using System;
using System.Collections.Generic;

namespace ProxySwitch
{
    public partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.CheckBox checkBoxAutoApply;
        private System.Windows.Forms.Button buttonSaveApply;
        private System.Windows.Forms.ListView listViewProxy;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.ImageList imageListButtons;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonEdit;
        private System.Windows.Forms.ColumnHeader addressColumn;
        private System.Windows.Forms.ColumnHeader ruleColumn;
        private System.Windows.Forms.ColumnHeader bypassColumn;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonApplyProxy;
        private System.Windows.Forms.NotifyIcon notifyIcon;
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.checkBoxAutoApply = new System.Windows.Forms.CheckBox();
            this.buttonSaveApply = new System.Windows.Forms.Button();
            this.imageListButtons = new System.Windows.Forms.ImageList(this.components);
            this.listViewProxy = new System.Windows.Forms.ListView();
            this.addressColumn = new System.Windows.Forms.ColumnHeader();
            this.ruleColumn = new System.Windows.Forms.ColumnHeader();
            this.bypassColumn = new System.Windows.Forms.ColumnHeader();
            this.buttonApplyProxy = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonNew = new System.Windows.Forms.Button();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.SuspendLayout();
            // 
            // checkBoxAutoApply
            // 
            this.checkBoxAutoApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxAutoApply.AutoSize = true;
            this.checkBoxAutoApply.Checked = true;
            this.checkBoxAutoApply.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAutoApply.Location = new System.Drawing.Point(50, 218);
            this.checkBoxAutoApply.Name = "checkBoxAutoApply";
            this.checkBoxAutoApply.Size = new System.Drawing.Size(76, 17);
            this.checkBoxAutoApply.TabIndex = 0;
            this.checkBoxAutoApply.Text = "Auto apply";
            this.checkBoxAutoApply.UseVisualStyleBackColor = true;
            // 
            // buttonSaveApply
            // 
            this.buttonSaveApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSaveApply.Location = new System.Drawing.Point(501, 214);
            this.buttonSaveApply.Name = "buttonSaveApply";
            this.buttonSaveApply.Size = new System.Drawing.Size(80, 23);
            this.buttonSaveApply.TabIndex = 1;
            this.buttonSaveApply.Text = "Save && Apply";
            this.buttonSaveApply.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonSaveApply.UseVisualStyleBackColor = true;
            this.buttonSaveApply.Click += new System.EventHandler(this.button_Click);
            // 
            // imageListButtons
            // 
            this.imageListButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListButtons.ImageStream")));
            this.imageListButtons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListButtons.Images.SetKeyName(0, "New");
            this.imageListButtons.Images.SetKeyName(1, "Edit");
            this.imageListButtons.Images.SetKeyName(2, "delete");
            this.imageListButtons.Images.SetKeyName(3, "Annotate_Default");
            this.imageListButtons.Images.SetKeyName(4, "disk");
            // 
            // listViewProxy
            // 
            this.listViewProxy.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewProxy.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.addressColumn,
            this.ruleColumn,
            this.bypassColumn});
            this.listViewProxy.CheckBoxes = true;
            this.listViewProxy.FullRowSelect = true;
            this.listViewProxy.GridLines = true;
            this.listViewProxy.HideSelection = false;
            this.listViewProxy.Location = new System.Drawing.Point(50, 12);
            this.listViewProxy.Name = "listViewProxy";
            this.listViewProxy.Size = new System.Drawing.Size(531, 196);
            this.listViewProxy.TabIndex = 2;
            this.listViewProxy.UseCompatibleStateImageBehavior = false;
            this.listViewProxy.View = System.Windows.Forms.View.Details;
            this.listViewProxy.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewProxy_MouseDoubleClick);
            // 
            // addressColumn
            // 
            this.addressColumn.Text = "Proxy";
            this.addressColumn.Width = 166;
            // 
            // ruleColumn
            // 
            this.ruleColumn.Text = "Network";
            this.ruleColumn.Width = 139;
            // 
            // bypassColumn
            // 
            this.bypassColumn.Text = "Bypass";
            this.bypassColumn.Width = 215;
            // 
            // buttonApplyProxy
            // 
            this.buttonApplyProxy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApplyProxy.ImageKey = "Annotate_Default";
            this.buttonApplyProxy.ImageList = this.imageListButtons;
            this.buttonApplyProxy.Location = new System.Drawing.Point(397, 214);
            this.buttonApplyProxy.Name = "buttonApplyProxy";
            this.buttonApplyProxy.Size = new System.Drawing.Size(60, 23);
            this.buttonApplyProxy.TabIndex = 8;
            this.buttonApplyProxy.Text = "Apply";
            this.buttonApplyProxy.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonApplyProxy.UseVisualStyleBackColor = true;
            this.buttonApplyProxy.Click += new System.EventHandler(this.button_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave.ImageKey = "disk";
            this.buttonSave.ImageList = this.imageListButtons;
            this.buttonSave.Location = new System.Drawing.Point(463, 214);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(32, 23);
            this.buttonSave.TabIndex = 7;
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.button_Click);
            // 
            // buttonEdit
            // 
            this.buttonEdit.ImageKey = "Edit";
            this.buttonEdit.ImageList = this.imageListButtons;
            this.buttonEdit.Location = new System.Drawing.Point(12, 41);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(32, 23);
            this.buttonEdit.TabIndex = 5;
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.button_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.ImageKey = "Delete";
            this.buttonDelete.ImageList = this.imageListButtons;
            this.buttonDelete.Location = new System.Drawing.Point(12, 70);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(32, 23);
            this.buttonDelete.TabIndex = 4;
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.button_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.ImageKey = "New";
            this.buttonNew.ImageList = this.imageListButtons;
            this.buttonNew.Location = new System.Drawing.Point(12, 12);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(32, 23);
            this.buttonNew.TabIndex = 3;
            this.buttonNew.UseVisualStyleBackColor = true;
            this.buttonNew.Click += new System.EventHandler(this.button_Click);
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon.BalloonTipTitle = "Proxy switched";
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.BalloonTipClosed += new System.EventHandler(this.notifyIcon_BalloonTipClosed);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(593, 249);
            this.Controls.Add(this.buttonApplyProxy);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonNew);
            this.Controls.Add(this.listViewProxy);
            this.Controls.Add(this.buttonSaveApply);
            this.Controls.Add(this.checkBoxAutoApply);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.Text = "ProxySwitch";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
