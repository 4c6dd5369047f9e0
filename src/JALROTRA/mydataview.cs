/*
 * Holds a single DataGridView at (31, 12), 760 by 511, inside an 818 by 559 window. The grid is
 * public so code outside the form can reach it, and the Load handler does nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JALROTRA
{
    public class mydataview : Form
    {
        private IContainer components;
        public DataGridView dataGridView1;

        public mydataview()
        {
            InitializeComponent();
        }

        private void mydataview_Load(object sender, EventArgs e)
        {

        }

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
            this.dataGridView1 = new DataGridView();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new Point(31, 12);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new Size(760, 511);
            this.dataGridView1.TabIndex = 0;
            // 
            // mydataview
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(818, 559);
            this.Controls.Add(this.dataGridView1);
            this.Name = "mydataview";
            this.Text = "mydataview";
            this.Load += new EventHandler(this.mydataview_Load);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
