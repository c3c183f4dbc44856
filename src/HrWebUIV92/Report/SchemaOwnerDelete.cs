/*
 * Confirms and removes owners from a saved filter schema. Both the schema ID and the
 * comma-separated owner IDs come from the request (schemaId and DeleteItemsID). On the first
 * request, Page_Load resolves each owner ID through SchemaOwnersManager and lists the owner names
 * for confirmation. On confirm, imgBtnSure_Click reads the same DeleteItemsID list again from the
 * request. For each ID, it removes the schema from the owner's favorite categories and then
 * deletes the owner link, before closing the window with m_dictReturn set to true.
 */
using System;
using System.Xml.Schema;

using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;

namespace HrWebUIV92.Report
{
	/// <summary>
	/// SchemaOwnerDelete 的摘要说明。
	/// </summary>
	public class SchemaOwnerDelete : Kingdee.HR.Base.KDBasePage
	{
        /// <summary>
        /// 高级按钮
        /// </summary>
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgHightLevel;
        /// <summary>
        /// 确定按钮
        /// </summary>
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnSure;
        /// <summary>
        /// 要删除的项目信息
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltDeleteItemInfo;
        /// <summary>
        /// 关闭窗口脚本
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltscript;

        /// <summary>
        /// This is parsed on every request, so the click handler always uses the schemaId from the
        /// current request's URL.
        /// </summary>
        private Guid schemaId;
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(SchemaOwnerDelete));
            if ((this.Request["schemaId"] == null) || (this.Request["schemaId"] == string.Empty))
            {
                // A missing schemaId throws, while a malformed one makes new Guid throw a
                // FormatException.
                throw new Exception("the param of schemaId is null");
            }
            schemaId = new Guid(this.Request["schemaId"]);
            if (!IsPostBack)
            {
                #region get delete item information
                // With no DeleteItemsID, the confirmation text is left empty.
                if ((Request.Params["DeleteItemsID"] == null) || ((string)Request.Params["DeleteItemsID"] == ""))
                {
                    return;
                }

                string DeleteId;
                string[] AryDeleteItemsID;
                FilterSchema schema = new FilterSchema(schemaId);
                DeleteId = (string)Request.Params["DeleteItemsID"];
                AryDeleteItemsID = DeleteId.Split(new char[] { ',' });
                // Empty entries, for example from "id1,,id2" or a trailing comma, are skipped. IDs
                // that resolve to no owner are also skipped silently, so only known owners appear
                // in the list.
                foreach (string itemID in AryDeleteItemsID)
                {
                    if ((itemID != null) && (itemID != string.Empty))
                    {
                        ISchemaOwners schemaOwner = SchemaOwnersManager.Instance.GetISchemaOwners(schema, new Guid(itemID));
                        if (schemaOwner == null)
                        {
                            continue;
                        }
                        // A comma goes before every name except the first, so three owners render
                        // as "A,B,C".
                        if (ltDeleteItemInfo.Text != "")
                        {
                            ltDeleteItemInfo.Text += ",";
                        }
                        ltDeleteItemInfo.Text += schemaOwner.Name;
                    }
                }
                #endregion
            }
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.imgBtnSure.Click += new System.EventHandler(this.imgBtnSure_Click);
			this.Load += new System.EventHandler(this.Page_Load);
            //高级(&gt;&gt;)
            this.imgHightLevel.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("高级>>", "009020034986");
            //确 定
            this.imgBtnSure.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");
		}
		#endregion

        /// <summary>
        /// 确认删除按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgBtnSure_Click(object sender, EventArgs e)
        {
            string DeleteId;
            string[] AryDeleteItemsID;
            DeleteId = (string)Request.Params["DeleteItemsID"];
            AryDeleteItemsID = DeleteId.Split(new char[] { ',' });
            FilterSchema schema = new FilterSchema(schemaId);

            foreach (string itemID in AryDeleteItemsID)
            {
                if ((itemID != null) || (itemID != string.Empty))
                {
                    Guid id = Guid.Empty;
                    if (itemID != "")
                    {
                        id = new Guid(itemID);
                    }
                    // For each ID, the favorite-category entry is removed first and then the owner
                    // link.
                    CategorySchemes.DelFavCategorySchemes(schemaId, id);
                    SchemaOwnersManager.Instance.Delete(schema, id);
                }
            }
            WindowClose();
        }

        private void WindowClose()
        {
            // m_dictReturn is set to true before the window closes, so the opener can detect that
            // the deletion ran.
            ltscript.Text = "m_dictReturn = true;window.close();";
        }
	}
}
