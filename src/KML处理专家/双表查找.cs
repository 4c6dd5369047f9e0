using System.Windows.Forms;

namespace KML处理专家
{
    /// <summary>
    /// Two-table lookup window; the icon pickers only hold a field of this type.
    /// </summary>
    public class 双表查找 : Form
    {
    }
}
