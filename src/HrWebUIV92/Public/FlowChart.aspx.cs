/*
 * Chooses a flow chart page and a localized frame caption from the id query value. Url is a
 * protected field that holds the chosen page name.
 */
using System;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
using HRMSUIV92.UserControls;

namespace HrWebUIV92.Public
{
    public class FlowChart : KDBasePage
    {
        protected framebase framebase1;
        protected string Url;

        private void Page_Load(object sender, EventArgs e)
        {
            PrepareResources(typeof(FlowChart));
            // When id is absent, this expression yields null, and the switch sends null to the
            // default branch. So a missing id and an unknown code both give HrmsFlowChart.aspx.
            string type = (Request.QueryString["id"] != null || Request.QueryString["id"] != "") ? Request.QueryString["id"] : "";
            // Matching is case-sensitive: id=RSGL selects RsglFlowChart.aspx with its own caption,
            // while id=rsgl falls to the default.
            switch(type)
            {
                case "JXGL":
                    Url = "JxglFlowChart.aspx";
                    framebase1.text = HRResource.GetResource("绩效管理流程图", "009020035703");
                    break;
                case "RSGL":
                    Url = "RsglFlowChart.aspx";
                    framebase1.text = HRResource.GetResource("人事管理流程图", "009020035704");
                    break;
                case "ZPXB":
                    Url = "ZpxbFlowChart.aspx";
                    framebase1.text = HRResource.GetResource("招聘选拔流程图", "009020035705");
                    break;
                case "PXFZ":
                    Url = "PxfzFlowChart.aspx";
                    framebase1.text = HRResource.GetResource("培训发展流程图", "009020035706");
                    break;
                default:
                    Url = "HrmsFlowChart.aspx";
                    framebase1.text = HRResource.GetResource("系统流程图", "009020033650");
                    break;
            }
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
