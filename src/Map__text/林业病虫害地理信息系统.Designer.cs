namespace Map__text
{
    partial class 林业病虫害地理信息系统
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
            this.MainMap = new GMap.NET.WindowsForms.GMapControl();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.打开小班图层ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.退出ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.工具ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.数据导入查询分析ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.数据导入与融合ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kml转access数据库查询ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainMap
            // 
            this.MainMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainMap.Location = new System.Drawing.Point(0, 25);
            this.MainMap.Name = "MainMap";
            this.MainMap.Size = new System.Drawing.Size(800, 575);
            this.MainMap.TabIndex = 1;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.文件ToolStripMenuItem,
            this.工具ToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(800, 25);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // 文件ToolStripMenuItem
            // 
            this.文件ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.打开小班图层ToolStripMenuItem,
            this.退出ToolStripMenuItem});
            this.文件ToolStripMenuItem.Name = "文件ToolStripMenuItem";
            this.文件ToolStripMenuItem.Text = "文件";
            // 
            // 打开小班图层ToolStripMenuItem
            // 
            this.打开小班图层ToolStripMenuItem.Name = "打开小班图层ToolStripMenuItem";
            this.打开小班图层ToolStripMenuItem.Text = "打开小班图层";
            this.打开小班图层ToolStripMenuItem.Click += new System.EventHandler(this.打开小班图层ToolStripMenuItem_Click);
            // 
            // 退出ToolStripMenuItem
            // 
            this.退出ToolStripMenuItem.Name = "退出ToolStripMenuItem";
            this.退出ToolStripMenuItem.Text = "退出";
            this.退出ToolStripMenuItem.Click += new System.EventHandler(this.退出ToolStripMenuItem_Click);
            // 
            // 工具ToolStripMenuItem
            // 
            this.工具ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.数据导入查询分析ToolStripMenuItem,
            this.数据导入与融合ToolStripMenuItem,
            this.kml转access数据库查询ToolStripMenuItem});
            this.工具ToolStripMenuItem.Name = "工具ToolStripMenuItem";
            this.工具ToolStripMenuItem.Text = "工具";
            // 
            // 数据导入查询分析ToolStripMenuItem
            // 
            this.数据导入查询分析ToolStripMenuItem.Name = "数据导入查询分析ToolStripMenuItem";
            this.数据导入查询分析ToolStripMenuItem.Text = "数据导入查询分析";
            this.数据导入查询分析ToolStripMenuItem.Click += new System.EventHandler(this.数据导入查询分析ToolStripMenuItem_Click);
            // 
            // 数据导入与融合ToolStripMenuItem
            // 
            this.数据导入与融合ToolStripMenuItem.Name = "数据导入与融合ToolStripMenuItem";
            this.数据导入与融合ToolStripMenuItem.Text = "数据导入与小班融合";
            this.数据导入与融合ToolStripMenuItem.Click += new System.EventHandler(this.数据导入与融合ToolStripMenuItem_Click);
            // 
            // kml转access数据库查询ToolStripMenuItem
            // 
            this.kml转access数据库查询ToolStripMenuItem.Name = "kml转access数据库查询ToolStripMenuItem";
            this.kml转access数据库查询ToolStripMenuItem.Text = "kml转access数据库查询";
            this.kml转access数据库查询ToolStripMenuItem.Click += new System.EventHandler(this.kml转access数据库查询ToolStripMenuItem_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "小班图层(*.shp)|*.shp";
            // 
            // 林业病虫害地理信息系统
            // 
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.MainMap);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "林业病虫害地理信息系统";
            this.Text = "林业病虫害地理信息系统";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public GMap.NET.WindowsForms.GMapControl MainMap;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 文件ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 打开小班图层ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 退出ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 工具ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 数据导入查询分析ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 数据导入与融合ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem kml转access数据库查询ToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
