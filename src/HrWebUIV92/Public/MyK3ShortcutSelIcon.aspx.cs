/*
 * Loads an XML file that sits beside the page and turns the imgName attribute of each node element
 * into one row of a single-column table, m_dataTable. Page_Load must call GetXmlDoc before
 * GetXmlData, because GetXmlData reads the document through m_xmlDoc.
 */
namespace HrWebUIV92.Public
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Xml;
    using Kingdee.ERP.HRMS.SystemFrameworks;
    using Kingdee.ERP.HRMS.WebUI;
    using Kingdee.ERP.HRMS.Common;

    public class MyK3ShortcutSelIcon : Kingdee.HR.Base.KDBasePage
    {

        // Methods
        private void Page_Load(object sender, EventArgs e)
        {
            this.PrepareResources(this.GetType());

            this.GetXmlDoc();
            this.m_dataTable = new DataTable();
            // The empty table created just before is replaced by the one built from the XML.
            this.m_dataTable = this.GetXmlData();
        }

        private void GetXmlDoc()
        {
            string filename = base.Server.MapPath("MyK3ShortcutSelIcon.xml");
            this.m_xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            this.m_xmlDoc.XmlResolver = null;
            this.m_xmlDoc.Load(filename);
        }

        private System.Data.DataTable GetXmlData()
        {
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.Add(new System.Data.DataColumn("Name", typeof(string)));
            XmlElement documentElement = this.m_xmlDoc.DocumentElement;
            // A root element with no children yields a table that has the Name column and no rows.
            if (documentElement.HasChildNodes)
            {
                // GetElementsByTagName matches node elements at any depth, in document order, not
                // only direct children of the root.
                XmlNodeList elementsByTagName = documentElement.GetElementsByTagName("node");
                for (int i = 0; i < elementsByTagName.Count; i++)
                {
                    XmlElement element2 = (XmlElement)elementsByTagName[i];
                    XmlAttributeCollection attributes = element2.Attributes;
                    // Every node element needs an imgName attribute; if one lacks it, GetNamedItem
                    // returns null and reading Value throws.
                    XmlAttribute attribute = (XmlAttribute)attributes.GetNamedItem("imgName");
                    DataRow row = table.NewRow();
                    row[0] = attribute.Value;
                    table.Rows.Add(row);
                }
            }
            return table;
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.imgBtnSure.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");
            this.imgBtnCancel.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("取消", "009020033877");
        }
        #endregion

        protected System.Xml.XmlDocument m_xmlDoc;

        protected System.Data.DataTable m_dataTable;

        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnSure;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnCancel;
    }
}
