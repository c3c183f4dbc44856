/*
 * Shows a help page with a function tree and a grid of function descriptions. The tree is rebuilt
 * on every request: a fixed "new functions" root, then first-level permission nodes and their
 * second-level children. Each node ID joins a GUID and a level tag with '!'. The hidden
 * permissionID field holds the chosen node's ID; Page_Load on postback and the
 * TreenodeSelectChanged click both split it and bind the matching function list to the grid. A
 * checkbox shows and stores the current employee's help-wizard flag.
 */
using System;
using System.Data;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;


namespace HrWebUIV92.Public
{
    /// <summary>
    /// PUB_Help 的摘要说明。
    /// </summary>
    public class PUB_Help : KDBasePage
    {
        protected System.Web.UI.WebControls.CheckBox CheckBox1;
        protected Kingdee.Web.UI.WebControls.KDTreeView FunctionDesTree;
        protected Kingdee.Web.UI.WebControls.KDGrid FunctionDesList;
        protected System.Web.UI.WebControls.LinkButton TreenodeSelectChanged;
        protected System.Web.UI.HtmlControls.HtmlInputHidden permissionID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden permissionName;

        /// <summary>
        /// This fixed GUID only serves as the ID of the "new functions" root node; the newFunc tag,
        /// not the GUID, decides what is loaded when that node is chosen.
        /// </summary>
        Guid newFuncID=new Guid("154A77F5-FF79-408f-913D-109C395A212B");

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.CheckBox1.CheckedChanged += new System.EventHandler(this.CheckBox1_CheckedChanged);
            this.Load += new System.EventHandler(this.Page_Load);
            this.TreenodeSelectChanged.Click += new System.EventHandler(this.TreenodeSelectChanged_Click);

        }
        #endregion
        
        #region"Page_Load"
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(PUB_Help));
            // ShowTree runs before the postback check, so the tree is built on every request,
            // postbacks included.
            ShowTree();
            //显示树
            if(!this.IsPostBack)
            {
                // The logged-in account name finds the User, and the User's Owner ID is used to
                // read the help-wizard flag.
                string account = System.Web.HttpContext.Current.User.Identity.Name;
                Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(account);
                bool result = Employee.IsDisplayHelpWizard(user.Owner.ID);
                if (result)
                {
                    this.CheckBox1.Checked = true;
                }

                // On the first request the grid shows the new-function list by default.
                DataTable dt = Employee.GetNewFunctionList();
                ShowList(dt);
            }
            else
            {
                // On postback the grid is reloaded from the stored node. For example,
                // "guid!Level1" splits into the GUID and "Level1" and loads the level 1 functions
                // for that GUID. The newFunc tag, any other tag, or an empty field falls back to
                // the new-function list.
                if (permissionID.Value != "" && permissionName.Value != "")
                {
                    string[] strID = permissionID.Value.Split('!');
                    string IDGuid = strID[0];
                    string IDLevel = strID[1];
                    if (IDLevel == "Level1")
                    {
                        DataTable secondDT = Employee.GetTheFunctionList(new Guid(IDGuid), 1);
                        ShowList(secondDT);
                    }
                    else if (IDLevel == "Level2")
                    {
                        DataTable thirdDT = Employee.GetTheFunctionList(new Guid(IDGuid), 2);
                        ShowList(thirdDT);
                    }
                    else
                    {
                        DataTable newDt = Employee.GetNewFunctionList();
                        ShowList(newDt);
                    }
                }
                else
                {
                    DataTable newDt = Employee.GetNewFunctionList();
                    ShowList(newDt);
                }
            }            
        }
        #endregion

        #region"代码设计器树节点改变"
        /// <summary>
        /// This handler runs after Page_Load on the same postback and binds again the list that
        /// Page_Load just chose from permissionID. Unlike Page_Load, it does nothing for an unknown
        /// level tag, so the grid keeps Page_Load's binding.
        /// </summary>
        private void TreenodeSelectChanged_Click(object sender, System.EventArgs e)
        {            
            if (permissionID.Value != "" && permissionName.Value != "")
            {
                string[] strID = permissionID.Value.Split('!');
                string IDGuid = strID[0];
                string IDLevel = strID[1];
                if (IDLevel == "newFunc")
                {
                    DataTable newDt = Employee.GetNewFunctionList();
                    ShowList(newDt);
                }
                else if (IDLevel == "Level1")
                {
                    DataTable secondDT = Employee.GetTheFunctionList(new Guid(IDGuid), 1);
                    ShowList(secondDT);
                }
                else if (IDLevel == "Level2")
                {
                    DataTable thirdDT = Employee.GetTheFunctionList(new Guid(IDGuid), 2);
                    ShowList(thirdDT);
                }
            }
        }
        #endregion

        #region "KDGrid的操作"

        #region "生成new字段"
        /// <summary>
        /// Only a value whose text is "True", as a bool true prints, gives the localized "yes". Any
        /// other non-null value, DBNull included, gives "no", and null gives an empty string.
        /// </summary>
        protected string ConvertNewVersion(object obj)
        {
            if (obj != null)
            {
                if (obj.ToString() == "True")
                    return HRResource.GetResource("是", "009020034563");
                else
                    return HRResource.GetResource("否", "009020034564");
            }
            else
                return "";
        }
        #endregion
        #endregion

        #region"显示树"
        /// <summary>
        /// GetFunctionListID(1) rows become Level1 nodes keyed by ParentPermissionID, skipping rows
        /// with a null or empty parent. Each GetFunctionListID(2) row whose ParentPermissionID
        /// matches becomes a Level2 child keyed by its own PermissionID. For example, a level-2 row
        /// with parent "A" lands under the node "A!Level1". The inner loop rescans every level-2
        /// row for each parent.
        /// </summary>
        private void ShowTree()
        {
            DataTable secondDT = Employee.GetFunctionListID(1);
            DataTable thirdDT = Employee.GetFunctionListID(2);
            
            KDTreeNode Root = new KDTreeNode();
            Root.ID = this.newFuncID.ToString()+"!newFunc";
            Root.Text = HRResource.GetResource("新增功能", "009020035853");
            Root.ImageUrl = "../images/litle_blue.gif";
            

            this.FunctionDesTree.Nodes.Add(Root);

            
            foreach (DataRow dr in secondDT.Rows)
            {
                if((dr["ParentPermissionID"] != System.DBNull.Value) && (dr["ParentPermissionID"].ToString()!=""))
                {
                    KDTreeNode nodeParent = new KDTreeNode();
                    nodeParent.ID = dr["ParentPermissionID"].ToString()+"!Level1";
                    nodeParent.Text = dr["ParentPermissionName"].ToString();
                    nodeParent.ImageUrl = "../images/litle_blue.gif";
                    foreach (DataRow rr in thirdDT.Rows)
                    {
                        if (rr["ParentPermissionID"].ToString() + "!Level1" == nodeParent.ID)
                        {
                            KDTreeNode nodeChild = new KDTreeNode();
                            nodeChild.ID = rr["PermissionID"].ToString() + "!Level2";
                            nodeChild.Text = rr["PermissionName"].ToString();
                            nodeChild.ImageUrl = "../images/litle_green.gif";

                            nodeParent.Nodes.Add(nodeChild);
                        }
                    }
                    this.FunctionDesTree.Nodes.Add(nodeParent);
                }
            }
        }
        #endregion
        #region"显示表格" 
        /// <summary>
        /// A null table leaves the grid as it was; DataKeyField requires the table to have an ID
        /// column.
        /// </summary>
        private void ShowList(DataTable dt)
        {
            if (dt!=null)
            {
                FunctionDesList.DataSource = dt;
                FunctionDesList.DataKeyField = "ID";
                FunctionDesList.DataBind();
            }
        }

        #endregion


        #region"鼠标改变时"
        /// <summary>
        /// The checkbox state is saved at once as the help-display flag. The employee comes from
        /// WebUtils.CurrentEmployee, while Page_Load reads the flag through the User's Owner ID.
        /// </summary>
        private void CheckBox1_CheckedChanged(object sender, System.EventArgs e)
        {
            Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee emp = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentEmployee;
            Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee.SetDisplayHelpFlag(emp.ID, this.CheckBox1.Checked);
        }
        #endregion
    }
}
