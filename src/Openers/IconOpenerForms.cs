using System.Windows.Forms;

// The windows that open the icon pickers (KMLPOINTDIALOGABC.IconSetting and 图标配制). The pickers
// read tabControl1's selected page (0 normal, 1 highlight) and set the icon of NormalIcon or
// HiglightIcon; each opener here holds just that.

namespace EXCEL转KML通用版本
{
    public class Form2 : Form
    {
        public TabControl tabControl1 = new TabControl();
        public Button NormalIcon = new Button();
        public Button HiglightIcon = new Button();

        public Form2()
        {
            KML处理专家.renravik.AddIconControls(this, tabControl1, NormalIcon, HiglightIcon);
        }
    }
}

namespace EXCEL转KML高级模式通用版本高尔夫
{
    public class Form1 : Form
    {
        public TabControl tabControl1 = new TabControl();
        public Button NormalIcon = new Button();
        public Button HiglightIcon = new Button();

        public Form1()
        {
            KML处理专家.renravik.AddIconControls(this, tabControl1, NormalIcon, HiglightIcon);
        }
    }
}

namespace 赣州移动综合资管数据检验工具单表模式
{
    public class Form1 : Form
    {
        public TabControl tabControl1 = new TabControl();
        public Button NormalIcon = new Button();
        public Button HiglightIcon = new Button();

        public Form1()
        {
            KML处理专家.renravik.AddIconControls(this, tabControl1, NormalIcon, HiglightIcon);
        }
    }
}

namespace KML处理专家
{
    public class renravik : Form
    {
        public TabControl tabControl1 = new TabControl();
        public Button NormalIcon = new Button();
        public Button HiglightIcon = new Button();

        public renravik()
        {
            AddIconControls(this, tabControl1, NormalIcon, HiglightIcon);
        }

        /// <summary>
        /// Places the two pages (正常, 高亮) on the form, with the normal icon button on the first
        /// and the highlight icon button on the second.
        /// </summary>
        internal static void AddIconControls(Form form, TabControl tabs, Button normal, Button highlight)
        {
            tabs.Dock = DockStyle.Fill;
            tabs.TabPages.Add("正常");
            tabs.TabPages.Add("高亮");
            normal.SetBounds(20, 20, 48, 48);
            highlight.SetBounds(20, 20, 48, 48);
            normal.BackgroundImageLayout = ImageLayout.Stretch;
            highlight.BackgroundImageLayout = ImageLayout.Stretch;
            tabs.TabPages[0].Controls.Add(normal);
            tabs.TabPages[1].Controls.Add(highlight);
            form.Controls.Add(tabs);
        }
    }
}
