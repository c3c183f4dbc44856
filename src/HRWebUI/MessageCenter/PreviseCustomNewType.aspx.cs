/*
 * Lets a user create or edit a custom rule type, which is a name, a number and a description, in a
 * small dialog page. On the first request the "mode" query value chooses the path. Edit mode loads
 * the record named by ItemID through Init_ControlValue. New mode prefills the number with the
 * parent code and a dot. The choices are kept in ViewState-backed properties so that
 * lbsubmit_Click can, on postback, call UpdateFolder or CreateFolder. After a successful save the
 * page either closes the window through script or stays open for the next entry.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.BusinessFacade.Library;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;

namespace HRWebUI.MessageCenter
{
	/// <summary>
	/// PreviseCustomNewType
	/// </summary>
	public class PreviseCustomNewType : Kingdee.HR.Base.KDBasePage
	{
		protected Kingdee.ERP.Web.UI.WebControls.KDTextBox txtDesc;
		protected Kingdee.ERP.Web.UI.WebControls.KDTextBox txtTypeName;
		protected Kingdee.ERP.Web.UI.WebControls.KDTextBox txtTypeNumber;
		protected System.Web.UI.WebControls.Literal lbscript;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.Label SuccessMsg;
		protected System.Web.UI.WebControls.CheckBox inputRepeat;
		/// <summary>
		/// Keeps the parent code across postbacks so that continuous add can put the prefix back on
		/// the number after each save.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden ParentNumber;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnSave;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnCancel;
		/// <summary>
		/// oldNumber and oldName hold the values loaded in edit mode and are blanked in new mode.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden oldNumber;
		protected System.Web.UI.HtmlControls.HtmlInputHidden oldName;
		

		/// <summary>
		/// Stored in ViewState as a Guid and read back by parsing its string form, so a missing or
		/// empty entry gives Guid.Empty; only the new-record path sets it, and CreateFolder
		/// receives it.
		/// </summary>
		public Guid FItemClassID
		{
			get{
				if( this.ViewState["FItemClassID"] != null && this.ViewState["FItemClassID"].ToString()!=string.Empty)
				{
					return new Guid( this.ViewState["FItemClassID"].ToString());
				}
				return Guid.Empty;
			}
			set
			{
				this.ViewState["FItemClassID"] = value;
			}
		}
		/// <summary>
		/// Identifies the record being edited; it stays Guid.Empty when the ItemID query value is
		/// absent.
		/// </summary>
		public Guid ItemID
		{
			get{
				if( this.ViewState["ItemID"] != null && this.ViewState["ItemID"].ToString()!=string.Empty)
				{
					return new Guid( this.ViewState["ItemID"].ToString());
				}
				return Guid.Empty;
			}
			set
			{
				this.ViewState["ItemID"] = value;
			}
		}

		/// <summary>
		/// 编辑or新增 false:新增,true:编辑
		/// </summary>
		public bool IsEdit
		{
			// bool.Parse runs on the stored text, so only a stored value that parses as true makes
			// this return true.
			get{
				if( this.ViewState["IsEdit"] != null && this.ViewState["IsEdit"].ToString()!=string.Empty && bool.Parse(this.ViewState["IsEdit"].ToString()))
				{
					return true;
				}
				return false;
			}
			set
			{
				this.ViewState["IsEdit"] = value;
			}
		}

        /// <summary>
        /// Holds the current user's owner id, or Guid.Empty when the user has no owner;
        /// CreateFolder receives it as the creating employee.
        /// </summary>
        protected Guid EM_ID
        {
            get
            {
                if (this.ViewState["EM_ID"] != null && this.ViewState["EM_ID"].ToString() != string.Empty)
                {
                    return new Guid(this.ViewState["EM_ID"].ToString());
                }
                return Guid.Empty;
            }
            set
            {
                ViewState["EM_ID"] = value;
            }
        }

		/// <summary>
		/// Setup runs only on the first request. The button and checkbox texts are reapplied on
		/// every request. SuccessMsg is cleared on each load, and because the click handler runs
		/// after Page_Load, a save message shows only on the postback that made it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            // 在此处放置初始_RC化页的用户代码
            base.PrepareResources(typeof(PreviseCustomNewType));
			if(!IsPostBack)
			{
                User CurrentUser = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser;
                //赋值员工ID
                if (CurrentUser.Owner !=null )
                {
                    EM_ID = CurrentUser.Owner.ID;
                }

                if (this.Page.Request["mode"]!=null && this.Page.Request["mode"].ToString().Trim()=="edit")
                {
                    IsEdit = true;
                    // Continuous adding applies only to new records, so the checkbox is hidden
                    // while editing.
                    inputRepeat.Visible = false;
                    if (this.Page.Request["ItemID"] != null && this.Page.Request["ItemID"].ToString() != string.Empty)
                    {
                        // new Guid throws FormatException when the ItemID text is not a valid
                        // Guid.
                        ItemID = new Guid(this.Page.Request["ItemID"].ToString());
                    }
                    this.Init_ControlValue();
                }
                else
                {
                    IsEdit = false;

                    oldName.Value = "";
                    oldNumber.Value = "";
                    if (Request["ParentNumber"]!=null && Request["ParentNumber"]!=string.Empty)
                    {                       
                        //父级代码
                        ParentNumber.Value = Request["ParentNumber"];
                        // With ParentNumber "01" the number box starts as "01.", ready for the
                        // child code to be typed after it.
                        txtTypeNumber.Text = ParentNumber.Value + "."; ;
                    }                                            
                    else
                    {
                        ParentNumber.Value="";
                        txtTypeNumber.Text = "";

                    }
                    
                    if (Request["FItemClassID"] != null && Request["FItemClassID"] != string.Empty)
                    {
                        FItemClassID = new Guid(Request["FItemClassID"].ToString());
                    }
                }
               
				RequiredFieldValidator1.ErrorMessage = HRResource.GetResource("名称不能为空","009020035572");
				RequiredFieldValidator2.ErrorMessage = HRResource.GetResource("代码不能为空","009020035599");
			}
			//Resource
			this.inputRepeat.Text= HRResource.GetResource("连续添加","009020035598");
			this.btnSave.Text = HRResource.GetResource("保存","009020033901");
			this.btnCancel.Text = HRResource.GetResource("取消","009020033877");
			this.SuccessMsg.Text="";
		}
		private void Init_ControlValue()
		{
			// Only the first returned row is used to fill the form.
			DataTable dt =  PresiveCustomRuleType.GetRuleTypeByItemId(ItemID);
			if(dt != null && dt.Rows.Count>0)
			{
				txtTypeName.Text = dt.Rows[0]["FName"].ToString();
				oldName.Value = txtTypeName.Text;
                txtTypeNumber.Text = dt.Rows[0]["FNumber"].ToString();
                oldNumber.Value = txtTypeNumber.Text;
				txtDesc.Text = dt.Rows[0]["FRemark"].ToString();
			}
		}
		#region Web 窗体设计器生成的代_RC
		/// <summary>
		/// The handlers are wired before base.OnInit runs, so Page_Load is already attached when
		/// the Load event fires.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代_R编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.lbsubmit.Click += new System.EventHandler(this.lbsubmit_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion

        protected System.Web.UI.WebControls.LinkButton lbsubmit;


		/// <summary>
		/// IsEdit, kept from the first load, chooses between update and create; the returned text
		/// then decides whether a failure message is shown or the save is finished.
		/// </summary>
		private void lbsubmit_Click(object sender, System.EventArgs e)
		{
			string Result;
			if(IsEdit)
			{
				Result = PresiveCustomRuleType.UpdateFolder(this.ItemID, txtTypeName.Text , txtTypeNumber.Text , txtDesc.Text);
			}
			else
			{
                Result = PresiveCustomRuleType.CreateFolder(txtTypeName.Text, txtTypeNumber.Text, txtDesc.Text, this.FItemClassID,EM_ID, "employee");
			}
			// For a create, Result must be the new record's id; new Guid throws when it is not,
			// and a null Result also throws, so both reach the catch that shows the failure
			// message along with Result.
			try
			{
				if(IsEdit)
				{
					if(Result.ToLower().Trim()=="true")
					{
						// A fresh Guid is used as the script key so that every registration is a
						// separate block.
						this.Page.RegisterClientScriptBlock(Guid.NewGuid().ToString(),ShowMessage.ShowMsg("warn","",HRResource.GetResource("操作失败","009020035601"),Result));
						return;
					}
				}
				else
				{
					new Guid(Result);
				}	
			}
			catch
			{
				this.Page.RegisterClientScriptBlock(Guid.NewGuid().ToString(),ShowMessage.ShowMsg("warn","",HRResource.GetResource("操作失败","009020035601"),Result));
				return;
			}
			//关闭窗口


			txtTypeName.Text = "";
            txtTypeNumber.Text = "";
			txtDesc.Text = "";
			// Without continuous add, the script text in lbscript sets m_dictReturn and closes the
			// dialog window.
			if(!inputRepeat.Checked)
			{
				this.lbscript.Text="m_dictReturn=true;window.close()";
			}
			else
			{//如果是连续添加
                SuccessMsg.Text = HRResource.GetResource("保存成功","009020036028");
				SuccessMsg.ForeColor = Color.FromArgb(9999);
				// With continuous add, the number box is reset the same way as on a new load,
				// either to the parent code plus a dot or to empty.
				if(ParentNumber.Value.Trim()!=string.Empty)
				{
					txtTypeNumber.Value = ParentNumber.Value+".";
				}
				else
				{
					txtTypeNumber.Value = string.Empty;
				}
				this.lbscript.Text="m_dictReturn=true;";
				// The return flag is also kept in ViewState, so later postbacks in the same dialog
				// still carry it.
				this.ViewState["m_dictReturn"] = "true";
			}
		}
	}
}
