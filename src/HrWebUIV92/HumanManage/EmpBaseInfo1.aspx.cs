/*
 * Shows one employee's base record as a read-only form. The constructor hooks Page_Init, which
 * wires Page_Load, so Load handling depends on Init running first. Page_Load parses the EmployeeID
 * query value into m_emid on every request. Only on the first request does inti fill each
 * drop-down from a code list, select the entry matching the Employee object, and copy its text
 * fields, specialty title, main diploma and photo path. Every request then locks all inputs,
 * records an editflag in ViewState from the optional Rowid, and clears ltscript. initdr binds the
 * repeater to the employee table list minus two fixed entries.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Table = Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.Table;
using Kingdee.ERP.HRMS.Data;

namespace HrWebUIV92.HumanManage
{
	public class EmpBaseInfo1 : System.Web.UI.Page
	{
		/// <summary>
		/// Server controls declared in the page markup; the em-prefixed ones each show one field of
		/// the employee loaded in inti.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox emIdcardCode;
		protected System.Web.UI.WebControls.TextBox emPassportCode;
		protected System.Web.UI.WebControls.TextBox emNativePlace;
		protected System.Web.UI.WebControls.TextBox emEverName;
		protected System.Web.UI.WebControls.TextBox emBirthPlace;
		protected System.Web.UI.WebControls.DropDownList emSexDr;
		protected System.Web.UI.WebControls.TextBox emMobile;
		protected System.Web.UI.WebControls.TextBox emTel;
		protected System.Web.UI.WebControls.TextBox emHeight;
		protected System.Web.UI.WebControls.TextBox emBankName;
		protected System.Web.UI.WebControls.TextBox emBankAccountNum;
		protected System.Web.UI.WebControls.TextBox emSocialSecuityNum;
		protected System.Web.UI.WebControls.TextBox emIDAddress;

		protected System.Web.UI.WebControls.TextBox txtEmployeeTypeCategory;
        protected System.Web.UI.WebControls.TextBox txtEmployeeTypeLevel;
        protected System.Web.UI.WebControls.TextBox txtAwardDate;

		protected System.Web.UI.WebControls.TextBox emAddress;
		protected System.Web.UI.WebControls.TextBox emPostalCode;
		protected System.Web.UI.WebControls.TextBox emEmail;
		protected System.Web.UI.WebControls.TextBox txtEmployeeTypeDr;
		/// <summary>
		/// Holds the specialty title ID, while txtEmployeeTypeDr shows that title's name.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdEmployeeTypeDr;
		protected System.Web.UI.HtmlControls.HtmlInputHidden emStartworkTime;
		protected System.Web.UI.WebControls.TextBox emContinueWorkTime;
		protected System.Web.UI.WebControls.TextBox emWorkTerm;
		protected System.Web.UI.WebControls.TextBox emIDCardAddress;
		protected System.Web.UI.WebControls.TextBox emNowWorkSpeciality;
		/// <summary>
		/// Birthday and start-work time go into hidden inputs as raw values, not into text boxes.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden emBirthday;
		protected System.Web.UI.WebControls.DropDownList emNationalityDr;
		protected System.Web.UI.WebControls.DropDownList emBloodType;
		protected System.Web.UI.WebControls.DropDownList emHealthDr;
		protected System.Web.UI.WebControls.DropDownList emMarriedStatusDr;
		protected System.Web.UI.WebControls.DropDownList emFamilyOriginDr;
		protected System.Web.UI.WebControls.DropDownList emPersonalIngredientDr;
		protected System.Web.UI.WebControls.DropDownList emEngagerTypeDr;
		protected System.Web.UI.WebControls.DropDownList emContractTypeDr;


		protected System.Web.UI.WebControls.DropDownList emPoliticsDr;
		protected System.Web.UI.WebControls.TextBox txtDiplomaDegree;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator4;
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;
		protected System.Web.UI.WebControls.Image Photo;
		protected System.Web.UI.WebControls.Repeater tablelist;
		protected System.Web.UI.WebControls.LinkButton LinkButton1;
		protected System.Web.UI.WebControls.LinkButton lbnDeleteEmployee;
		protected System.Web.UI.WebControls.LinkButton Linkbutton2;
		protected System.Web.UI.WebControls.Literal ltscript;
		/// <summary>
		/// Guid.Empty until Page_Load parses the query string, and inti reads it, so the parse must
		/// come first.
		/// </summary>
		protected System.Guid m_emid=Guid.Empty;
		protected System.Web.UI.WebControls.TextBox emCode;
		protected System.Web.UI.WebControls.TextBox emName;

        public EmpBaseInfo1()
		{
			// Load is wired only from Page_Init, so without this subscription Page_Load would
			// never run.
			Page.Init += new System.EventHandler(Page_Init);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{

			// Runs on every request, postbacks included; the Guid constructor throws if EmployeeID
			// is absent or not in a GUID format.
			this.m_emid=new Guid(Request.QueryString["EmployeeID"]);
			if(!IsPostBack)
			{
				// Lists and field values are built only on the first request; postbacks do not
				// rebuild them.
				inti();
			}
			System.Guid id=System.Guid.Empty;
			// The Request indexer searches the query string, form, cookies and server variables,
			// so Rowid may come from any of them. If it is absent or empty, editflag becomes
			// "False". A non-empty value that is not a GUID throws.
			string Rowid=Request["Rowid"];
			if (Rowid != null && Rowid!=string.Empty)
				id=new Guid(Rowid);
			if(id!=System.Guid.Empty)
				ViewState["editflag"]="True";
			else
				ViewState["editflag"]="False";

			// Runs after inti on every request, so the form stays display-only. Text boxes use
			// ReadOnly, while drop-downs and emNativePlace use Enabled=false.
			this.emAddress.ReadOnly=true;
			this.emBankAccountNum.ReadOnly=true;
			this.emBankName.ReadOnly=true;
			this.emBirthPlace.ReadOnly=true;
			this.emCode.ReadOnly=true;
			this.emBloodType.Enabled=false;
			this.emEmail.ReadOnly=true;
			this.emContinueWorkTime.ReadOnly=true;
			this.emEverName.ReadOnly=true;
			this.emFamilyOriginDr.Enabled=false;
			this.emHealthDr.Enabled=false;
			this.emHeight.ReadOnly=true;
			this.emIDAddress.ReadOnly=true;
			this.emIDCardAddress.ReadOnly=true;
			this.emIdcardCode.ReadOnly=true;
			this.emPassportCode.ReadOnly=true;
			this.emMarriedStatusDr.Enabled=false;
			this.emMobile.ReadOnly=true;
			this.emName.ReadOnly=true;
			this.emNationalityDr.Enabled=false;
			this.emNativePlace.Enabled=false;
			this.emNowWorkSpeciality.ReadOnly=true;
			this.emPersonalIngredientDr.Enabled=false;
			this.emPoliticsDr.Enabled=false;
			this.emPostalCode.ReadOnly=true;
			this.emSexDr.Enabled=false;
			this.emSocialSecuityNum.ReadOnly=true;
			this.emTel.ReadOnly=true;
			this.txtEmployeeTypeDr.ReadOnly=true;
			this.txtAwardDate.ReadOnly=true;
			this.txtDiplomaDegree.ReadOnly=true;
			this.txtEmployeeTypeCategory.ReadOnly=true;
			this.txtEmployeeTypeDr.ReadOnly=true;
			this.txtEmployeeTypeLevel.ReadOnly=true;
			// Cleared on every request, so the literal renders nothing unless something sets it
			// after Page_Load.
			this.ltscript.Text="";
		}

		/// <summary>
		/// Loads the tables of category "Human.Employee", drops the two entries whose IDs match the
		/// fixed GUIDs, and binds the rest to the tablelist repeater.
		/// </summary>
		private void initdr()
		{
			string categoryid="Human.Employee";
			Guid groupid=new Guid("F391BB6E-AD63-42A1-BA7A-4BFEE9A2F07F");
			Guid newID=new Guid("261D3997-F993-4AA8-A349-6D79A5F8B0FD");
			TableCollection collection= Table.GetTableList(categoryid);
			for (int i=0;i<collection.Count;i++)
			{
				Guid iid=collection[i].ID;
				if(iid.Equals(groupid))
				{
					collection.RemoveAt(i);
					// After RemoveAt the next element shifts down to index i, and i-- makes the
					// loop check it. For example, with [A, group, B], i=1 removes group, i goes
					// back to 0, the loop steps to 1, and B is checked rather than skipped.
					i--;
					continue;
				}
				else if(collection[i].ID.Equals(newID))
				{
					collection.RemoveAt(i);
					i--;
				}
			}

			this.tablelist.DataSource=collection;
			this.tablelist.DataBind();
		}
		
		/// <summary>
		/// Builds one Employee for m_emid and fills every control from it. Each code list is bound,
		/// then searched for the value that matches the matching employee property.
		/// </summary>
		private void inti()
		{
			//初始化下拉列表
			Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee emp=new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee(this.m_emid);
			emSexDr.DataSource=Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.CodeConverter.GetSexTypeList().DefaultView;
			emSexDr.DataTextField="SexType";
			emSexDr.DataValueField="id";
			emSexDr.DataBind();
			// Sets SelectedIndex to each item in turn and stops at the first item whose value
			// equals the employee's. If nothing matches, the last item stays selected. For
			// example, with 3 items and no match, the index ends at 2. An empty list runs no
			// iterations.
			for(int i=0;i<emSexDr.Items.Count;i++)
			{
				emSexDr.SelectedIndex=i;
				if(emSexDr.SelectedItem.Value==emp.Sex.ToString())
				{
					break;
				}
			}
			//健康状况
			this.emHealthDr.DataSource=Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.CodeConverter.GetHealthList().DefaultView;
			emHealthDr.DataTextField="Health";
			emHealthDr.DataValueField="id";
			emHealthDr.DataBind();
			for(int i=0;i<emHealthDr.Items.Count;i++)
			{
				emHealthDr.SelectedIndex=i;
				if(emHealthDr.SelectedItem.Value==emp.Health)
				{
					break;
				}
			}
			
			//血型初始化
			System.Data.DataTable table;
			// Reads all blood types and inserts a row with empty name and ID at position 0, so the
			// list starts with a blank choice.
			string sqlstr = @"select *
				         from HM_EM_BloodType ";
			DbUtils.RunSelectCommand(sqlstr,out table);
			System.Data.DataRow newrow = table.NewRow();
			newrow["name"] = "";
			newrow["ID"] = "";
			table.Rows.InsertAt(newrow, 0);
			emBloodType.DataSource = table;
			emBloodType.DataTextField = "name";
			emBloodType.DataValueField = "ID";
			emBloodType.DataBind();
			sqlstr = "";
			table = null;
			//学历类表初始化
			sqlstr = @"select *
				      from HM_EM_Degree_Code ";
			DbUtils.RunSelectCommand(sqlstr,out table);
			System.Data.DataRow newrowdr = table.NewRow();
			newrowdr["Degree"] = "";
			newrowdr["ID"] = "";
			table.Rows.InsertAt(newrowdr, 0);
			
			//婚姻状况
			this.emMarriedStatusDr.DataSource=Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.CodeConverter.GetMarriedStatusList().DefaultView;
			emMarriedStatusDr.DataTextField="MarridStatus";
			emMarriedStatusDr.DataValueField="id";
			emMarriedStatusDr.DataBind();
			for(int i=0;i<emMarriedStatusDr.Items.Count;i++)
			{
				emMarriedStatusDr.SelectedIndex=i;
				if(emMarriedStatusDr.SelectedItem.Value==emp.MarriedStatus.ToString())
				{
					break;
				}
			}
			
			//民族
			this.emNationalityDr.DataSource=Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.CodeConverter.GetNationList().DefaultView;
			emNationalityDr.DataTextField="NationName";
			emNationalityDr.DataValueField="ID";
			emNationalityDr.DataBind();
			for(int i=0;i<emNationalityDr.Items.Count;i++)
			{
				emNationalityDr.SelectedIndex=i;
				if(emNationalityDr.SelectedItem.Value==emp.Nationality)
				{
					break;
				}
			}

			//身份
			this.emPersonalIngredientDr.DataSource=Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.CodeConverter.GetPerInList().DefaultView;
			emPersonalIngredientDr.DataTextField="PersonalIngredient";
			emPersonalIngredientDr.DataValueField="ID";
			emPersonalIngredientDr.DataBind();
			for(int i=0;i<emPersonalIngredientDr.Items.Count;i++)
			{
				emPersonalIngredientDr.SelectedIndex=i;
				if(emPersonalIngredientDr.SelectedItem.Value==emp.PersonalIngredient)
				{
					break;
				}
			}
								
			//政治面貌
			this.emPoliticsDr.DataSource=Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.CodeConverter.GetPoliticsStatusList().DefaultView;
			emPoliticsDr.DataTextField="PoliticsStatus";
			emPoliticsDr.DataValueField="ID";
			emPoliticsDr.DataBind();
			for(int i=0;i<emPoliticsDr.Items.Count;i++)
			{
				emPoliticsDr.SelectedIndex=i;
				if(emPoliticsDr.SelectedItem.Value==emp.PoliticsStatus)
				{
					break;
				}
			}

			//家庭出身
			this.emFamilyOriginDr.DataSource=Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.CodeConverter.GetFamilyOriginList();
			emFamilyOriginDr.DataTextField="FamilyOrigin";
			emFamilyOriginDr.DataValueField="ID";
			emFamilyOriginDr.DataBind();
			for(int i=0;i<emFamilyOriginDr.Items.Count;i++)
			{
				emFamilyOriginDr.SelectedIndex=i;
				if(emFamilyOriginDr.SelectedItem.Value==emp.FamilyOrigin)
				{
					break;
				}
			}

			/*标准职务*/
			Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Speciality.EmployeeSpeciality empspe= Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Speciality.GetEmployeeSpeciality(new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee(m_emid));
			if(empspe!=null)
			{
				string stnsp=empspe.Title.ID.ToString();
				if(stnsp!=null && stnsp!=string.Empty)
				{
					hdEmployeeTypeDr.Value=stnsp;
					txtEmployeeTypeDr.Text=empspe.Title.Name;
					txtEmployeeTypeCategory.Text=empspe.Title.Category.Name;
					txtEmployeeTypeLevel.Text=empspe.Title.Level.Name;
					// The award date is shown in the server culture's short date format.
					txtAwardDate.Text=empspe.AwardDate.ToShortDateString();
				}
			}
			//文本框
			this.emName.Text=emp.Name;
			this.emEverName.Text=emp.EverName;
			this.emIdcardCode.Text=emp.IDCardID;
			this.emPassportCode.Text=emp.Passport;
			this.emBirthday.Value=emp.Birthday;
			this.emNativePlace.Text=emp.NativePlace;
			this.emBirthPlace.Text=emp.BirthPlace;
			this.emTel.Text=emp.Telphone;
			this.emAddress.Text=emp.Address;
			this.emPostalCode.Text=emp.Postalcode;
			this.emEmail.Text=emp.EMail;
			this.emStartworkTime.Value=emp.StartWordTime;			
			this.emContinueWorkTime.Text=emp.ContinueWorkTime.ToString();
			this.emWorkTerm.Text=emp.WorkTerm.ToString();
			// A height of 0 leaves the box empty instead of showing "0".
			if(emp.Height!=0)
			this.emHeight.Text=emp.Height.ToString();
			
			this.emSocialSecuityNum.Text=emp.SocialSecurityNum;
			this.emBankName.Text=emp.BankName;
			this.emBankAccountNum.Text=emp.BankAccountNum;
			this.emIDAddress.Text=emp.IDAddress;
			// Only the main diploma is shown, in a read-only text box.
			Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.EmpDiploma diploma=new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.EmpDiploma(m_emid);
			this.txtDiplomaDegree.Text=diploma.MainDiploma;
			// Blood type is matched on trimmed display text, not on ID as the other lists are. If
			// nothing matches, the first item after binding stays selected, which is the blank row
			// inserted above.
			for(int i=0;i<emBloodType.Items.Count;i++)
			{
				if(emBloodType.Items[i].Text.Trim()==emp.BloodType.Trim())
				{
					emBloodType.SelectedIndex=i;
					break;
				}
			}
			this.emNowWorkSpeciality.Text=emp.NowWorkSpeciality;
			this.emIDCardAddress.Text=emp.IDCardAddress;
			// The photo URL points into the photos folder under HumanManage, relative to this
			// page, using the file name stored on the employee.
			Photo.ImageUrl="../HumanManage/photos/"+emp.PhotoName;
			this.emCode.Text=emp.Code;
			this.emMobile.Text=emp.Mobile;
		}
		/// <summary>
		/// Runs before Load, so InitializeComponent attaches Page_Load in time for this request.
		/// </summary>
		private void Page_Init(object sender, EventArgs e)
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{    this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
