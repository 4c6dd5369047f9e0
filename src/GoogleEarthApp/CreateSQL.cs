using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using EARTHLib;

namespace GoogleEarthApp
{
    /// <summary>
    /// Logic query on one table of a cached database: the user adds conditions (column, operator,
    /// value, joined with and/or), runs select * from [tablename] where … with the values as
    /// parameters, and shows the rows in Google Earth or on the map as FullSearchResult does.
    /// </summary>
    public class CreateSQL : Form
    {
        public string[] testColumn;
        public string datapath;
        public string tablename;
        public int innertextstartnumber;
        public string inifile;
        public ApplicationGEClass GeApp;
        public Map__text.林业病虫害地理信息系统 ForestGis;
        public Map__text.林业病虫害地理信息系统 buggis;

        internal ComboBox comboColumn = new ComboBox();
        internal ComboBox comboOperator = new ComboBox();
        internal TextBox textValue = new TextBox();
        internal ComboBox comboJoin = new ComboBox();
        internal Button btnAdd = new Button();
        internal TextBox textSql = new TextBox();
        internal Button btnQuery = new Button();
        internal Button btnShow = new Button();
        internal DataGridView dataGridView1 = new DataGridView();

        /// <summary>
        /// The where clause with a ? per value, and the values in the same order.
        /// </summary>
        string where = "";
        readonly List<string> values = new List<string>();

        public CreateSQL()
        {
            comboOperator.Items.AddRange(new object[] { "=", "<>", ">", "<", "like" });
            comboJoin.Items.AddRange(new object[] { "and", "or" });
            comboColumn.DropDownStyle = comboOperator.DropDownStyle = comboJoin.DropDownStyle = ComboBoxStyle.DropDownList;
            comboOperator.SelectedIndex = 0;
            comboJoin.SelectedIndex = 0;
            comboColumn.SetBounds(12, 12, 160, 20);
            comboOperator.SetBounds(180, 12, 60, 20);
            textValue.SetBounds(248, 12, 160, 20);
            comboJoin.SetBounds(416, 12, 60, 20);
            btnAdd.SetBounds(484, 10, 80, 24);
            btnAdd.Text = "添加条件";
            textSql.SetBounds(12, 42, 552, 48);
            textSql.Multiline = true;
            textSql.ReadOnly = true;
            btnQuery.SetBounds(572, 10, 80, 24);
            btnQuery.Text = "查询";
            btnShow.SetBounds(572, 42, 80, 24);
            btnShow.Text = "显示结果";
            dataGridView1.SetBounds(12, 98, 640, 340);
            dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView1.ReadOnly = true;
            dataGridView1.AllowUserToAddRows = false;
            btnAdd.Click += new EventHandler(btnAdd_Click);
            btnQuery.Click += new EventHandler(btnQuery_Click);
            btnShow.Click += new EventHandler(btnShow_Click);
            Load += new EventHandler(CreateSQL_Load);
            Controls.AddRange(new Control[] { comboColumn, comboOperator, textValue, comboJoin, btnAdd, textSql, btnQuery, btnShow, dataGridView1 });
            ClientSize = new Size(664, 450);
            Text = "逻辑查询";
        }

        private void CreateSQL_Load(object sender, EventArgs e)
        {
            comboColumn.Items.AddRange(testColumn);
            comboColumn.SelectedIndex = 0;
            Text = "逻辑查询 - " + tablename;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (textValue.Text.Trim() == "")
            {
                MessageBox.Show("请输入查询值");
                return;
            }
            if (where != "")
            {
                where += " " + comboJoin.Text + " ";
            }
            where += "[" + comboColumn.Text + "] " + comboOperator.Text + " ?";
            values.Add(comboOperator.Text == "like" ? "%" + textValue.Text + "%" : textValue.Text);
            textSql.Text = "select * from [" + tablename + "] where " + where + Environment.NewLine + "参数: " + string.Join(", ", values);
            textValue.Clear();
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            if (where == "")
            {
                MessageBox.Show("请先添加查询条件");
                return;
            }
            OleDbConnection connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + datapath);
            connection.Open();
            try
            {
                OleDbCommand cmd = new OleDbCommand("select * from [" + tablename + "] where " + where, connection);
                foreach (string value in values)
                {
                    cmd.Parameters.AddWithValue("?", value);
                }
                DataTable rows = new DataTable();
                new OleDbDataAdapter(cmd).Fill(rows);
                dataGridView1.DataSource = rows;
            }
            finally
            {
                connection.Close();
            }
        }

        private void btnShow_Click(object sender, EventArgs e)
        {
            if (dataGridView1.DataSource is DataTable && ((DataTable)dataGridView1.DataSource).Rows.Count > 0)
            {
                FullSearchResult.ShowRows((DataTable)dataGridView1.DataSource, tablename, inifile, innertextstartnumber, GeApp, ForestGis ?? buggis);
            }
            else
            {
                MessageBox.Show("没有找到相应的数据");
            }
        }
    }
}
