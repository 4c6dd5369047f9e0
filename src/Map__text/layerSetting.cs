using System.Drawing;
using System.Windows.Forms;

namespace Map__text
{
    /// <summary>
    /// Layer symbol settings. The icon picker (KMLPOINTDIALOGABC.IconSetting) puts the chosen icon
    /// on b_icon as its BackgroundImage, with the icon's path in the image's Tag.
    /// </summary>
    public class layerSetting : Form
    {
        public Button b_icon;

        public layerSetting()
        {
            b_icon = new Button();
            b_icon.Location = new Point(20, 20);
            b_icon.Size = new Size(48, 48);
            b_icon.BackgroundImageLayout = ImageLayout.Zoom;
            b_icon.Name = "b_icon";
            Controls.Add(b_icon);
            ClientSize = new Size(200, 100);
            Text = "图层符号设置";
        }
    }
}
