using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

namespace KmlTool.Tests
{
    public class LicenceTests
    {
        /// <summary>
        /// No USB serial of the list and no registration code: each tool's Load leaves its three
        /// query buttons disabled.
        /// </summary>
        [Fact]
        public void LoadWithoutLicenceDisablesTheQueryButtons()
        {
            foreach (Form tool in new Form[] { new 数据导入查询分析(), new dataImport(), new kml转access数据库查询() })
            {
                tool.Show();
                foreach (string name in new[] { "PointSearchBtn", "LineSearchBtn", "PolygonSearchBtn" })
                {
                    Assert.False(User.Field<Button>(tool, name).Enabled, tool.Name + " " + name);
                }
                tool.Close();
            }
        }
    }
}
