namespace HrWebUIV92.Report
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Kingdee.HR.Base;
	using Kingdee.ERP.HRMS.WebUI;
	using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
	using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
	using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
	using Kingdee.Web.UI.WebControls;
	using Kingdee.ERP.HRMS.Common;

	public partial class EmpBaseInfo : KDPoxyPage
	{
		protected System.Web.UI.WebControls.Label lblCode;
		protected System.Web.UI.WebControls.Label txtName;
		protected System.Web.UI.WebControls.Label txtUnit;
		protected System.Web.UI.WebControls.Label txtPosition;
		protected System.Web.UI.WebControls.Label txtJobName;
		protected System.Web.UI.WebControls.Label txtPrincipal;
		protected System.Web.UI.WebControls.Image Photo;
		protected string m_emid = "";
		protected string con;
		protected System.Web.UI.WebControls.Label txtStatus;
		protected string RangesCode
		{
			get
			{
				if(this.ViewState["RangesCode"] == null)
				{
					return string.Empty;
				}
				else
				{
					return this.ViewState["RangesCode"].ToString();
				}
			}
			set
			{
				this.ViewState["RangesCode"] = value;
			}
		}
		protected string PermissionString
		{
			get
			{
				if(this.ViewState["PermissionString"]!=null)
				{
					return this.ViewState["PermissionString"].ToString();
				}
				return "";
			}
			set
			{
				this.ViewState["PermissionString"] = value;
			}
		}
		protected bool IsHasRightOfWorkHistory
		{
			get
			{
				if (ViewState["IsHasRightOfWorkHistory"]!=null&&ViewState["IsHasRightOfWorkHistory"].ToString()!=string.Empty)
				{
					return	bool.Parse(ViewState["IsHasRightOfWorkHistory"].ToString());
				}
				return false;
			}
			set	{	ViewState["IsHasRightOfWorkHistory"] = value; }
		}
		protected bool IsHasRightOfTrainHistory
		{
			get
			{
				if (ViewState["IsHasRightOfTrainHistory"]!=null&&ViewState["IsHasRightOfTrainHistory"].ToString()!=string.Empty)
				{
					return	bool.Parse(ViewState["IsHasRightOfTrainHistory"].ToString());
				}
				return false;
			}
			set	{	ViewState["IsHasRightOfTrainHistory"] = value; }
		}
		protected bool IsHasRightOfEvaluationHistory
		{
			get
			{
				if (ViewState["IsHasRightOfEvaluationHistory"]!=null&&ViewState["IsHasRightOfEvaluationHistory"].ToString()!=string.Empty)
				{
					return	bool.Parse(ViewState["IsHasRightOfEvaluationHistory"].ToString());
				}
				return false;
			}
			set	{	ViewState["IsHasRightOfEvaluationHistory"] = value; }
		}
		protected bool IsHasRightOfCompetency
		{
			get
			{
				if (ViewState["IsHasRightOfCompetency"]!=null&&ViewState["IsHasRightOfCompetency"].ToString()!=string.Empty)
				{
					return	bool.Parse(ViewState["IsHasRightOfCompetency"].ToString());
				}
				return false;
			}
			set	{	ViewState["IsHasRightOfCompetency"] = value; }
		}
		protected bool IsHasRightOfProject
		{
			get
			{
				if (ViewState["IsHasRightOfProject"]!=null&&ViewState["IsHasRightOfProject"].ToString()!=string.Empty)
				{
					return	bool.Parse(ViewState["IsHasRightOfProject"].ToString());
				}
				return false;
			}
			set	{	ViewState["IsHasRightOfProject"] = value; }
		}
		protected bool IsHasRightOfEmpBaseInfo
		{
			get
			{
				if (ViewState["IsHasRightOfEmpBaseInfo"]!=null&&ViewState["IsHasRightOfEmpBaseInfo"].ToString()!=string.Empty)
				{
					return	bool.Parse(ViewState["IsHasRightOfEmpBaseInfo"].ToString());
				}
				return false;
			}
			set	{	ViewState["IsHasRightOfEmpBaseInfo"] = value; }
		}
		protected bool IsHasRightOfEmpWorkInfo
		{
			get
			{
				if (ViewState["IsHasRightOfEmpWorkInfo"]!=null&&ViewState["IsHasRightOfEmpWorkInfo"].ToString()!=string.Empty)
				{
					return	bool.Parse(ViewState["IsHasRightOfEmpWorkInfo"].ToString());
				}
				return false;
			}
			set	{	ViewState["IsHasRightOfEmpWorkInfo"] = value; }
		}
		protected bool IsHasRightOfEmpContract
		{
			get
			{
				if (ViewState["IsHasRightOfEmpContract"]!=null&&ViewState["IsHasRightOfEmpContract"].ToString()!=string.Empty)
				{
					return	bool.Parse(ViewState["IsHasRightOfEmpContract"].ToString());
				}
				return false;
			}
			set	{	ViewState["IsHasRightOfEmpContract"] = value; }
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			base.PrepareResources(typeof(EmpBaseInfo));
			if ((Request["emid"]!=null)	& (Request["emid"]!=""))
			{
				Employee =  Request["emid"] ;
			}
			if(Request["TabName"]!=null&&Request["TabName"]!=string.Empty)
			{
				TabName=Request["TabName"];
			}
			if(!IsPostBack)
			{
				#region 数据权限
				bool isdateRight=false;
				DataTable myTable = BaseInfo.GetSysParamValue("EmpDataRight");
				if ((myTable!= null)&&(myTable.Rows.Count>0))
				{
					isdateRight= ((myTable.Rows[0]["FValue"].ToString().ToLower().Trim()=="1")?true:false);
				}
				string user = this.UserName;
				User currentUser = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(user);
				if (isdateRight&&(SysManager.GetAdminType(user)==AdminTypeEnum.Normal)&&currentUser.UserType!=UserTypeEnum.Employee)
				{
					DataTable MyTable  = new DataTable();
					TableFactory tb = new TableFactory();
					if(currentUser.Owner!=null)
						MyTable = tb.GetAlterateRightTables(currentUser.Owner.ID);
					for (int i=0;i<MyTable.Rows.Count;i++)
					{
						DataRow drow  = MyTable.Rows[i];
						if(drow["RightType"]!=null&&drow["RightType"].ToString()!=string.Empty&&drow["RightType"].ToString()!="0")
						{
							string tableid  = drow["TableID"].ToString();
							if (tableid.ToUpper().Trim() =="DE2090CE-1024-4876-A70E-5E78B79B882F")
							{
								this.IsHasRightOfWorkHistory=true;
							}
							else if(tableid.ToUpper().Trim() =="693130A7-1605-4AB0-A564-235A5DA75223")
							{
								this.IsHasRightOfTrainHistory=true;
							}
							else if (tableid.ToUpper().Trim()=="DD3538C6-2895-4589-BD80-004000E1AB6D")
							{
								this.IsHasRightOfEvaluationHistory=true;
							}
						}
					}
					MyTable=(currentUser.Owner!=null)?tb.GetRightTables(currentUser.Owner.ID):null;
					if(MyTable!=null)
					{
						for (int i=0;i<MyTable.Rows.Count;i++)
						{
							DataRow drow  = MyTable.Rows[i];
							string tableid = drow["tableID"].ToString();
							string rightType=string.Empty;
							if(drow["RightType"]!=null)
								rightType = drow["RightType"].ToString();
							if( rightType!=string.Empty && rightType!="0")
							{
								if (tableid.ToUpper().Trim() =="9362F665-2E14-4904-8665-6DDA7528B898")
								{
									this.IsHasRightOfCompetency=true;
								}
								else if(tableid.ToUpper().Trim() =="7459CD12-8A5D-46E1-A0E9-1EFEF2056DE7")
								{
									this.IsHasRightOfProject=true;
								}
								else if (tableid.ToUpper().Trim()=="F391BB6E-AD63-42A1-BA7A-4BFEE9A2F07F")
								{
									this.IsHasRightOfEmpBaseInfo=true;
								}
								else if (tableid.ToUpper().Trim()=="261D3997-F993-4AA8-A349-6D79A5F8B0FD")
								{
									this.IsHasRightOfEmpWorkInfo=true;
								}
								else if (tableid.ToUpper().Trim()=="95526CA7-4FDB-4584-9138-BC7715938274")
								{
									this.IsHasRightOfEmpContract=true;
								}
							}

						}
					}
					
				}
				else
				{
					this.IsHasRightOfTrainHistory=true;
					this.IsHasRightOfWorkHistory=true;
					this.IsHasRightOfEvaluationHistory=true;
					
					this.IsHasRightOfProject=true;
					this.IsHasRightOfCompetency = true;
					this.IsHasRightOfEmpWorkInfo = true;
					this.IsHasRightOfEmpBaseInfo = true;
					this.IsHasRightOfEmpContract = true;
				}
				#endregion
				if(Request["Condition"]!=null && Request["Condition"]!=string.Empty)
				{
					con = Request["Condition"];
				}
				else
				{
					con = "";
				}
				if (con.ToLower().Trim() == "init" || con.ToLower().Trim() == "view")
				{
					try
					{
						Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib.CheckDog("jlr");
					}
					catch(Exception ex)
					{
						KDBasePage.RedirectErrorPage(this,  ex);
						return;
					}
					PermissionString = "AAFB00D8-E32F-4896-911A-80CD3BB53014";
					RangesCode = GetPemissionCodeString(new Guid(PermissionString));
				}
				InitEmployeeBaseInfo();
			}
		}
		protected string Employee
		{
			get
			{
				if(this.ViewState["EmployeeID"] == null)
				{
					return string.Empty;
				}
				else
				{
					return this.ViewState["EmployeeID"].ToString();
				}
			}
			set
			{
				this.ViewState["EmployeeID"] = value;
			}
		}
		protected string TabName
		{
			get
			{
				if(this.ViewState["TabName"] == null)
				{
					return string.Empty;
				}
				else
				{
					return this.ViewState["TabName"].ToString();
				}
			}
			set
			{
				this.ViewState["TabName"] = value;
			}
		}
		private void InitEmployeeBaseInfo()
		{
			#region 员工基本信息
			Employee employee= new Employee(new Guid(Employee));
			string myurl = GetPhotoUrl(employee.ID,"photos/"+employee.PhotoName);
			if(Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Accessory.GetPhotoContent(employee.ID) == null)
			{
				string picname = employee.PhotoName;
				myurl = "../HumanManage/Photos/"+picname;
				if((picname.ToLower() == "none.gif") || (picname.ToLower() == "none_cht.gif") ||(picname.ToLower() == "none_en.gif"))
				{
					if(this.Resources.Culture.Name.ToLower() == "zh-cht")
					{
						myurl = "../HumanManage/Photos/none_cht.gif";
					}
					else if(this.Resources.Culture.Name.ToLower() == "en")
					{
						myurl = "../HumanManage/Photos/none_en.gif";
					}
					else
					{
						myurl = "../HumanManage/Photos/none.gif";
					}
				}

				if(!System.IO.File.Exists(Server.MapPath(myurl)))
				{
					if(this.Resources.Culture.Name.ToLower() == "zh-cht")
					{
						myurl = "../HumanManage/Photos/none_cht.gif";
					}
					else if(this.Resources.Culture.Name.ToLower() == "en")
					{
						myurl = "../HumanManage/Photos/none_en.gif";
					}
					else
					{
						myurl = "../HumanManage/Photos/none.gif";
					}
				}
			}
			Photo.ImageUrl = myurl;
			lblCode.Text=employee.Code;
			txtName.Text = employee.Name; 
			string status = string.Empty;
			switch (employee.Status)
			{
				case Status.Leave:
					status = "("+HRResource.GetResource("离职","009020034445")+")";
					break;
				case Status.Retire:
					status = "("+HRResource.GetResource("离退休","009020034446")+")";
					break;
				case Status.Switching:
					status = "("+HRResource.GetResource("不在职","009020034447")+")";
					break;
			}
			txtStatus.Text = status;
			if( employee.Department!=null )
			{
				txtUnit.Text =((OrganizationalUnit)employee.Department.Company).Name+"/"+((OrganizationalUnit)employee.Department).Name; 
			}
			else
			{
				Company epcompany = employee.Company;
				if(epcompany != null)
				{
					txtUnit.Text=((OrganizationalUnit)epcompany).Name;
				}
				else
				{
					txtUnit.Text=employee.PrimaryPosition.OrganizationalUnit.Name;
				}

			}
			txtUnit.ToolTip= txtUnit.Text;
			if(employee.PrimaryPosition!=null)
			{
				txtPosition.Text = employee.PrimaryPosition.Name;
				if(employee.PrimaryPosition.Job!=null)
				{
					txtJobName.Text = employee.PrimaryPosition.Job.Name;
				}
				Position higherUp = employee.PrimaryPosition.HigherUp;
				if(higherUp!=null)
				{
					EmployeeCollection owners = higherUp.Owners;
					foreach(Employee owner in owners)
					{
						txtPrincipal.Text = owner.Name;
						break;
					}
				}
			}
			else
			{
				txtPosition.Text = HRResource.GetResource("暂无职位", "009020034401");
				txtJobName.Text = "";
				txtPrincipal.Text="";
			}
			#endregion
		}
		protected string GetPhotoUrl(Guid empid,string fileName)
		{
			try
			{
				return "../HumanManage/EmployeePhoto.aspx?EmployeeID="+empid.ToString();
			}
			catch
			{
				return "../HumanManage/EmployeePhoto.aspx?EmployeeID="+empid.ToString();
			}
		}
		
		#region Web 窗体设计器生成的代码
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
