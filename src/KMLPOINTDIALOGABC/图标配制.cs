/*
 * Offers the PNG files found anywhere under the 图标 folder next to the executable as a clickable
 * icon list. Each pick is written straight into the icon buttons of the forms stored in its public
 * fields. Load fills imageList1 and iconUrls side by side through FindFile, then adds one list
 * item per image, so list position, image index and path index stay equal. A selection reads the
 * path, replaces the target button's background image and tags it with that path. The 确定 button
 * only closes, and closing turns the icon buttons of forma to forma4 back on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Collections;


namespace KMLPOINTDIALOGABC
{
    /// <summary>
    /// Same picker as IconSetting.
    /// </summary>
    public class 图标配制 : Form
    {
        /// <summary>
        /// One path per loaded image, parallel to imageList1 and the list items. It is filled only
        /// in FindFile, which keeps that parallel order.
        /// </summary>
        ArrayList iconUrls = new ArrayList();
        /// <summary>
        /// Targets for the chosen icon; null fields are skipped, so a caller sets just the ones it
        /// needs before the user picks.
        /// </summary>
        public EXCEL转KML通用版本.Form2 forma;
        public EXCEL转KML高级模式通用版本.Form1 forma1;
        public EXCEL转KML高级模式通用版本.Form1 forma4;
        public EXCEL转KML高级模式通用版本高尔夫.Form1 formaa1;
        public KML处理专家.renravik forma2;
        public KML处理专家.双表查找 forma5;
        public 赣州移动综合资管数据检验工具单表模式.Form1 forma3;
        public Map__text.layerSetting mylayer;

        private IContainer components;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ImageList imageList1;
        private Button button1;
        private FolderBrowserDialog folderBrowserDialog1;
        private TextBox textBox1;
        private ColorDialog colorDialog1;
        private TextBox textBox2;

        public 图标配制()
        {
            InitializeComponent();
            
        }
        public void GetForm(EXCEL转KML通用版本.Form2 theform)
        {
            forma = theform;
        }
        /// <summary>
        /// Depth-first: subfolders are searched before the folder's own files, so for 图标/x.png plus
        /// 图标/y/z.png the order is z.png (0), then x.png (1). filter is the pattern passed to
        /// GetFiles, here *.png.
        /// </summary>
        private void FindFile(string FoldPath,string filter)
        {
            DirectoryInfo dfFoldPath = new DirectoryInfo(FoldPath);
            foreach (DirectoryInfo myfolder in dfFoldPath.GetDirectories())
            {
                FindFile(myfolder.FullName,filter);
            }
            foreach (FileInfo files in dfFoldPath.GetFiles(filter))
            {
                // Image.FromFile keeps the file open while the image lives, so the list gets a copy.
                Image temp;
                using (Image file = Image.FromFile(files.FullName)) temp = new Bitmap(file);
                // Image and path are appended in the same iteration, which is what lets
                // listView1's item positions double as indexes into iconUrls.
                imageList1.Images.Add(temp);
                // The file's own path is kept, at whatever depth below 图标 it lies.
                iconUrls.Add(files.FullName);
            }
            
        }
        /// <summary>
        /// Runs once per form instance; with no PNGs found, the list stays empty and nothing can be
        /// selected.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            
            FindFile(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "图标"),"*.png");
            // Needed because View.List draws icons from SmallImageList, and the designer assigned
            // only LargeImageList.
            listView1.SmallImageList = imageList1;
            listView1.BeginUpdate();
            for (int i = 0; i < imageList1.Images.Count; i++)
            {
                ListViewItem item = new ListViewItem();
                item.ImageIndex = i;
                listView1.Items.Add(item);
            }
            listView1.EndUpdate();
        }

        /// <summary>
        /// The choice has already been pushed out on selection, so this just closes and lets
        /// 图标配制_FormClosed run.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (textBox1.Text != null)
            {
                
                this.Close();
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            colorDialog1.ShowDialog();
        }

        /// <summary>
        /// Each selection reloads the file from disk for every set target; picking twice reloads
        /// twice.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The focused item's position in Items equals its index in iconUrls; for example, the
            // first item gives iconUrls[0].
            textBox1.Text = iconUrls[listView1.Items.IndexOf(listView1.FocusedItem)].ToString();
            textBox2.Text = textBox1.Text;
            if (forma != null)
            {

                // The target form's tabControl1 decides which button changes: index 0 the normal
                // icon, index 1 the highlight icon.
                if (forma.tabControl1.SelectedIndex == 0)
                {
                    // Disposing the previous image first frees its handle and lets go of the file
                    // Image.FromFile had opened. Without it, every pick would leave one more image
                    // and file open until collected.
                    forma.NormalIcon.BackgroundImage?.Dispose();
                    forma.NormalIcon.BackgroundImage = Image.FromFile(textBox1.Text);
                    // Tag is the only place the chosen path is stored on the target, since the
                    // Image holds no file name.
                    forma.NormalIcon.BackgroundImage.Tag = textBox2.Text;
                }
                if (forma.tabControl1.SelectedIndex == 1)
                {
                    forma.HiglightIcon.BackgroundImage?.Dispose();
                    forma.HiglightIcon.BackgroundImage = Image.FromFile(textBox1.Text);
                    forma.HiglightIcon.BackgroundImage.Tag = textBox2.Text;
                }
               
            }
            if (forma2 != null)
            {

                if (forma2.tabControl1.SelectedIndex == 0)
                {
                    forma2.NormalIcon.BackgroundImage?.Dispose();
                    forma2.NormalIcon.BackgroundImage = Image.FromFile(textBox1.Text);
                    forma2.NormalIcon.BackgroundImage.Tag = textBox2.Text;
                }
                if (forma2.tabControl1.SelectedIndex == 1)
                {
                    forma2.HiglightIcon.BackgroundImage?.Dispose();
                    forma2.HiglightIcon.BackgroundImage = Image.FromFile(textBox1.Text);
                    forma2.HiglightIcon.BackgroundImage.Tag = textBox2.Text;
                }

            }
            if (forma3 != null)
            {

                if (forma3.tabControl1.SelectedIndex == 0)
                {
                    forma3.NormalIcon.BackgroundImage?.Dispose();
                    forma3.NormalIcon.BackgroundImage = Image.FromFile(textBox1.Text);
                    forma3.NormalIcon.BackgroundImage.Tag = textBox2.Text;
                }
                if (forma3.tabControl1.SelectedIndex == 1)
                {
                    forma3.HiglightIcon.BackgroundImage?.Dispose();
                    forma3.HiglightIcon.BackgroundImage = Image.FromFile(textBox1.Text);
                    forma3.HiglightIcon.BackgroundImage.Tag = textBox2.Text;
                }

            }
            // Unlike the others, forma4 gets HiglightIcon and forma1 gets NormalIcon without
            // checking any tab.
            if (forma4 != null)
            {
                    forma4.HiglightIcon.BackgroundImage?.Dispose();
                    forma4.HiglightIcon.BackgroundImage = Image.FromFile(textBox1.Text);
                    forma4.HiglightIcon.BackgroundImage.Tag = textBox2.Text;

            }
            if(forma1!=null)
            {
                forma1.NormalIcon.BackgroundImage?.Dispose();
                forma1.NormalIcon.BackgroundImage = Image.FromFile(textBox1.Text);
                forma1.NormalIcon.BackgroundImage.Tag = textBox2.Text;
                       
            }
            if (formaa1 != null)
            {
                if (formaa1.tabControl1.SelectedIndex == 0)
                {
                    formaa1.NormalIcon.BackgroundImage?.Dispose();
                    formaa1.NormalIcon.BackgroundImage = Image.FromFile(textBox1.Text);
                    formaa1.NormalIcon.BackgroundImage.Tag = textBox2.Text;
                }
                if (formaa1.tabControl1.SelectedIndex == 1)
                {
                    formaa1.HiglightIcon.BackgroundImage?.Dispose();
                    formaa1.HiglightIcon.BackgroundImage = Image.FromFile(textBox1.Text);
                    formaa1.HiglightIcon.BackgroundImage.Tag = textBox2.Text;
                }

            }
            if (mylayer != null)
            {
                mylayer.b_icon.BackgroundImage?.Dispose();
                mylayer.b_icon.BackgroundImage = Image.FromFile(textBox1.Text);
                // Tagged from textBox1, which equals textBox2 here.
                mylayer.b_icon.BackgroundImage.Tag = textBox1.Text;

            }

        }

        /// <summary>
        /// Re-enables both icon buttons on forma, forma1, forma2, forma3 and forma4 when set;
        /// formaa1 and mylayer are left as they are.
        /// </summary>
        private void 图标配制_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (forma != null)
            {
                forma.NormalIcon.Enabled = true;
                forma.HiglightIcon.Enabled = true;
            }
            if (forma1 != null)
            {
                forma1.NormalIcon.Enabled = true;
                forma1.HiglightIcon.Enabled = true;

            }
            if (forma2 != null)
            {
                forma2.NormalIcon.Enabled = true;
                forma2.HiglightIcon.Enabled = true;

            }
            if (forma3 != null)
            {
                forma3.NormalIcon.Enabled = true;
                forma3.HiglightIcon.Enabled = true;

            }
            if (forma4 != null)
            {
                forma4.NormalIcon.Enabled = true;
                forma4.HiglightIcon.Enabled = true;
            }
        }

        /// <summary>
        /// components holds imageList1, so its icon copies are freed here; child controls go with
        /// base.Dispose.
        /// </summary>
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
            this.components = new Container();
            this.listView1 = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.imageList1 = new ImageList(this.components);
            this.button1 = new Button();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.textBox1 = new TextBox();
            this.colorDialog1 = new ColorDialog();
            this.textBox2 = new TextBox();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new ColumnHeader[] { this.columnHeader1 });
            this.listView1.LargeImageList = this.imageList1;
            this.listView1.Location = new Point(12, 12);
            this.listView1.Name = "listView1";
            this.listView1.Size = new Size(421, 176);
            this.listView1.TabIndex = 0;
            this.listView1.TileSize = new Size(64, 64);
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.List;
            this.listView1.SelectedIndexChanged += new EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new Size(32, 32);
            this.imageList1.TransparentColor = Color.Transparent;
            // 
            // button1
            // 
            this.button1.Location = new Point(363, 286);
            this.button1.Name = "button1";
            this.button1.Size = new Size(55, 31);
            this.button1.TabIndex = 1;
            this.button1.Text = "确定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new Point(12, 194);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(421, 40);
            this.textBox1.TabIndex = 2;
            // 
            // textBox2
            // 
            this.textBox2.Location = new Point(12, 240);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new Size(421, 40);
            this.textBox2.TabIndex = 3;
            // 
            // 图标配制
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(445, 319);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.listView1);
            this.Name = "图标配制";
            this.Text = "图标配置";
            this.FormClosed += new FormClosedEventHandler(this.图标配制_FormClosed);
            this.Load += new EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
