/*
 * Shows an employee's work details read-only. The EmployeeID query value and an optional Rowid set
 * an edit flag in view state. On the first request the primary position, company or unit, superior
 * position, job, dates, part-time positions, tenure, employee type and job level fill the
 * controls, which are then disabled. Helper methods fill the type list, fill the grade list from
 * the position's job levels, and bind the superior list to the higher position's owners. After
 * every load, the probation panel is shown or hidden according to the current type selection.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.WebUI;
namespace HrWebUIV92.HumanManage
{
	public class EmpWorkInfo : System.Web.UI.Page
	{

		/// <summary>
		/// Permission code kept in view state across postbacks; it reads as an empty string until
		/// it has been set.
		/// </summary>
		protected string RangesCode
		{
			get
			{
				if(this.ViewState["RangesCode"] == null)
				{
					return string.Empty;
				}				
				return this.ViewState["RangesCode"].ToString();
			}	
			set
			{
				this.ViewState["RangesCode"] = value;
			}
		}

		public EmpWorkInfo()
		{
			// Page_Init is hooked here rather than in an OnInit override; it calls
			// InitializeComponent, which attaches Page_Load.
			this.Page.Init += new System.EventHandler(this.Page_Init);
		}
		protected Guid m_emid;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// EmployeeID is parsed with no prior check on every request, postbacks included, so a
			// missing or non-GUID value throws here.
			m_emid = new Guid(Request.QueryString["EmployeeID"]);
			Guid emppositionid = Guid.Empty;
			string rid=Request["Rowid"]; 
			if(rid!=null&&rid!=string.Empty)
			{
				emppositionid=new Guid(Request["Rowid"]); 
			}
			// editflag is "True" only when Rowid holds a non-empty GUID, and it is rewritten on
			// every request.
			if(emppositionid!=Guid.Empty)
			{
				this.ViewState["editflag"]="True";
			}else{
				this.ViewState["editflag"]="False";
			}

			this.initm.Text="";
			if(!IsPostBack)
			{
				// The permission code is computed once from a single fixed range item and then
				// carried in view state.
				Guid[] arrRangeItems = {new Guid("D6388136-CC5E-43D9-B5A2-393FF0D2D10C")};
				this.RangesCode = WebUtils.GetPermissionCode(arrRangeItems);

				this.lbaddps.Attributes.Add("onclick","addps()");
				this.initparttimegrid();
				Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.EmployeeWorkInfo eewi = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.EmployeeWorkInfo(m_emid);
				
				Position ps = eewi.PrimaryPosition;
				this.hdPositionID.Value =ps.ID.ToString();
				this.txtpostion.Text =ps.Name;
				
				this.EmployeeName=eewi.Name;
				this.PositionName=ps.Name;
				// The company name is preferred; the organisational unit name is used only when
				// the position has no company, and the box is left as rendered when neither
				// exists.
				if(ps.Company!=null){
					this.txtCompany.Text=ps.Company.Name;
				}else if(ps.OrganizationalUnit!=null)
				{
					this.txtCompany.Text=ps.OrganizationalUnit.Name;
				}
				if(ps.HigherUp!=null)
				{
					this.txtUpPostion.Text=ps.HigherUp.Name;
				}
				Job job=ps.Job;
				if(job!=null)
				{
					txtJob.Text=ps.Job.Name;
				}
				else
				{
					txtJob.Text="";
				}

				string emtype=eewi.Type.ToString();

				this.initdlup(ps);  //初始化上级职员
				
				//设置试用期时间	
				this.txtProbation.Value=eewi.ProbationTerm.ToString();
				// A DateTime.MinValue date counts as unset and is shown as an empty string, here
				// and for the two dates below.
				DateTime entertime=eewi.EnterDate;
				if(entertime!=System.DateTime.MinValue ){
					this.hdEnterDate.Value=entertime.ToShortDateString();
				}else{
					this.hdEnterDate.Value="";
				}

				DateTime indutime=eewi.InDueDate;
				if(indutime!=System.DateTime.MinValue )
				{
					this.hdIndueDate.Value=indutime.ToShortDateString();
				}else{
					this.hdIndueDate.Value="";
				}

				DateTime posttime=eewi.InPositionDate;
				if(posttime!=System.DateTime.MinValue ){
					this.hdInPositionDate.Value=posttime.ToShortDateString();
				}else{
					this.hdInPositionDate.Value="";
				
				}
				Employee employee=new Employee(m_emid);
				if(employee!=null)
				{

					// Part-time names are joined with commas: the loop appends all but the last
					// followed by ",", then the last is added bare, so A, B, C gives "A,B,C"; with
					// no positions nothing is appended.
					int index=0;
					PositionCollection pc=employee.PartTimePositions;
					for(;index<pc.Count-1;index++)
					{
						
						this.txtPartTimeJob.Text+=pc[index].Name+",";
					}
					if(pc.Count>0)
					{
						this.txtPartTimeJob.Text+=pc[index].Name;
					}

				}
				// Tenure in whole years is the days since the entry date divided by 365.25, with
				// the fraction dropped by keeping the text before '.'; for example 3700 days gives
				// 10.13 and shows "10".
				double ses=0;
				TimeSpan ts=System.DateTime.Now.Subtract(eewi.EnterDate);
				ses=(ts.TotalDays)/365.25;	
				this.txtCompanySur.Text=ses.ToString().Split('.')[0];
           		// The type and grade lists are filled before the loops below select the employee's
           		// values in them.
           		this.intiworktype();
				this.intiddrgrade();

				foreach(ListItem li in ddlemtype.Items)
				{
					if(emtype==li.Value){
						li.Selected=true;
						break;
					}
				}
				if(eewi.JobLevel!=null)
				{
					// The grade is matched case-insensitively against list values, which hold job
					// level ids as text.
					string grade=eewi.JobLevel.ID.ToString().ToLower();
					
					foreach(ListItem li in ddlgrade.Items)
					{
						if(li.Value.ToLower()==grade){
							li.Selected=true;
							break;
						}
					}
				}
				else{


					// Index 0 is the empty-value placeholder that intiddrgrade always adds first.
					ddlgrade.SelectedIndex=0;
				}
	
				// Every field is then locked so the page only displays the data.
				this.hdEnterDate.Disabled=true;
				this.hdIndueDate.Disabled=true;
				this.hdInPositionDate.Disabled=true;
				this.hdPositionID.Disabled=true;
				ddlemtype.Enabled=false;
				ddlgrade.Enabled=false;
				dlup.Enabled=false;
				this.txtProbation.Disabled=true;
				txtUpPostion.ReadOnly=true;
				dlup.Enabled=false;
				ddlemtype.Enabled=false;
				ddlgrade.Enabled=false;
			}
			// This runs on every request, so the panel's visibility follows the type selection
			// after postbacks too.
			this.initddlemtype();
		}

		/// <summary>
		/// initiapize the position's up position
		/// </summary>
		private void initdlup(Position ps)
		{
			// With a higher position, the list binds to that position's owners; without one, it is
			// hidden instead of left empty.
			if(ps.HigherUp!=null)
			{
				dlup.DataSource=ps.HigherUp.Owners;
				dlup.DataBind();
			}
			else
			{
				dlup.Visible=false;
			}
		}
		/// <summary>
		/// initilize the part_time_grid with the db
		/// </summary>
		private void initparttimegrid()
		{
			Employee emp=new Employee(m_emid);
			PositionCollection pc=emp.PartTimePositions;
		}
		protected string PositionName;
		protected string EmployeeName;
		private void intiworktype(){
				// The type list comes from the employee type table, with FieldValue as value and
				// Text_ as text; when the table is null or empty, three fixed items with values 2,
				// 1 and 3 are added instead.
				DataTable dt=Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee.GetEmployeeTypeList();
				if(dt!=null&&dt.Rows.Count>0){
					this.ddlemtype.DataValueField="FieldValue";
					this.ddlemtype.DataTextField="Text_";
					this.ddlemtype.DataSource=dt;
					this.ddlemtype.DataBind();
				}else{
					
					this.ddlemtype.Items.Add(new ListItem("试用员工","2"));
					this.ddlemtype.Items.Add(new ListItem("正式员工","1"));
					
					this.ddlemtype.Items.Add(new ListItem("实习员工","3"));
				}
				
		}
		
		private void intiddrgrade()
		{
			// The list is cleared and restarted with an empty-value placeholder, so repeated calls
			// never duplicate grades.
			this.ddlgrade.Items.Clear();
			ListItem i1=new ListItem("---未选---","");
			ddlgrade.Items.Add(i1);
			// Grades come from the position whose id Page_Load put in hdPositionID. This also
			// rebinds the superior list, and a position with no job leaves only the placeholder.
			if(hdPositionID.Value!="")
			{
				Guid id=new Guid(this.hdPositionID.Value);
				Position ps=new Position(id);
				initdlup(ps);  //初始化上级职员
				if(ps.Job==null)
					return;


				System.Collections.ArrayList al=ps.Job.JobLevels;
				foreach(JobLevel jl in al)
				{  		 
					ListItem li=new ListItem(jl.Name,jl.ID.ToString());
					ddlgrade.Items.Add(li);
				}
			}
	
			
		}
		#region Web Form 设计器生成的代码
		private void Page_Init(object sender, System.EventArgs e)
		{
			InitializeComponent();
		}

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		

		protected System.Web.UI.WebControls.DropDownList ddlemtype;
		protected System.Web.UI.HtmlControls.HtmlInputText txtProbation;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl cerfinfo;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Button Button3;
		protected System.Web.UI.WebControls.Button Button4;
		protected System.Web.UI.WebControls.Label msg;
		
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
		protected System.Web.UI.WebControls.DropDownList ddlgrade;
		protected System.Web.UI.WebControls.TextBox txtpostion;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdEnterDate;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdIndueDate;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdInPositionDate;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdPositionID;

		private void initddlemtype()
		{
			// The probation panel and its validator are shown only when the first or second type
			// item is selected; any other index hides both.
			if(this.ddlemtype.SelectedIndex==0||this.ddlemtype.SelectedIndex==1)
			{
				this.p1.Visible=true;
				this.RegularExpressionValidator1.Visible=true;
			}
			else
			{
				this.p1.Visible=false;
				this.RegularExpressionValidator1.Visible=false;
			}
		}
		protected System.Web.UI.WebControls.Panel p1;
		
		protected System.Web.UI.WebControls.LinkButton lbaddps;
		protected System.Web.UI.WebControls.TextBox txtCompanySur;
		protected System.Web.UI.WebControls.TextBox txtCompany;
		protected System.Web.UI.WebControls.TextBox txtUpPostion;
		protected System.Web.UI.WebControls.TextBox txtPartTimeJob;
		protected System.Web.UI.WebControls.TextBox txtJob;
		protected System.Web.UI.WebControls.Literal initm;
		protected System.Web.UI.HtmlControls.HtmlInputHidden psid;
		protected System.Web.UI.WebControls.DataList dlup;
	}
}
