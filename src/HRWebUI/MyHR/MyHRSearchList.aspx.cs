/*
 * Shows a selectable grid of HR records (organisational units, positions, employees, jobs, job
 * categories, grades, titles, employee types and title categories or levels), driven entirely by
 * query-string values. Page_Load reads the query string, parses InParam into dicParams, and splits
 * CustomRootItemData into _rangs. InitGrid then adds the columns for the record kind, and for
 * "search" or "adv" requests it adds extra columns and filter fragments through AddColumn or
 * AdvFilter. The grid's DataBind raises GetDataSource, which routes by nodetype to GetDateForSea,
 * GetDateForAdv or GetDateForAva. Those methods share strDic, a three-slot array holding extra
 * select expressions, join clauses and a WHERE condition, and m_code, the search text, which
 * several helpers may rewrite along the way.
 */
namespace HrWebUI.MyHR
{
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;

	public class MyHRSearchList : KDBasePage
	{
		protected Guid m_fid = new Guid("efd9de08-df92-48c9-9ad4-adfdbf66af2b");

		/// <summary>
		/// Page heading. It defaults to the employee-query resource text and switches to the
		/// organisation-query text when type is exactly "orgunit".
		/// </summary>
		protected string _title="";

		protected System.Web.UI.WebControls.Literal ltgotopage;

		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnSure;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnCancel;
		/// <summary>
		/// Raw "type" query value. ParseType maps it to a Type, which picks the grid columns and
		/// the fetch method.
		/// </summary>
		protected String m_type;
		/// <summary>
		/// Comma-separated "CustomRootItemData" query value. Its non-empty entries become _rangs.
		/// </summary>
		protected String m_CustomRootItemData;
		/// <summary>
		/// Raw "InParam" value in "key!value~key!value~" form, parsed into dicParams by ParseParam.
		/// </summary>
		protected String m_Params;
		/// <summary>
		/// "search", "adv", or otherwise a node type for tree browsing. ParseType is also applied
		/// to it to tell an organisation node from a position node.
		/// </summary>
		protected String m_nodetype;
		/// <summary>
		/// Guid of the selected tree node. It is parsed only in browse mode when the node type
		/// contains no dot.
		/// </summary>
		protected Guid m_id;
		/// <summary>
		/// Trimmed "nodecode" value used as the search text. ForNomEnum and ForSpecial may
		/// overwrite it with a stored enum value or a comparison fragment, and later GetSql calls
		/// in the same request see the new value.
		/// </summary>
		protected String m_code;
		/// <summary>
		/// Non-empty entries of CustomRootItemData, passed to every fetch that takes a range
		/// argument.
		/// </summary>
		protected String[] _rangs;
		/// <summary>
		/// Query fragments: slot 0 holds extra select expressions, slot 1 holds join clauses, and
		/// slot 2 holds the WHERE condition. AddColumn replaces the whole array on each call,
		/// AdvFilter swaps in a combined array, and MakeUpQuery appends to slot 2.
		/// </summary>
		private string[] strDic;
		/// <summary>
		/// Counter behind the join aliases LL1, LL2 and so on, so that each related-field join in
		/// one request gets its own alias. It starts at zero for each page object.
		/// </summary>
		private int joinTableNo;
		#region HR.ORGNAIZATIONUNIT
		/// <summary>
		/// Record kinds produced by ParseType. Seach gets no grid columns and no data.
		/// </summary>
		private enum Type
		{
			Org = 0,
			Pos=1,
			Emp=2,			//员工查询
			Seach = 3,		//普通查询查询
			Job = 4,
			JobCategory = 5,
			Grade = 6,
			Speciality = 7,
			EmpType = 8,
			SpecialityCategory = 9,
			SpecialityLevel = 10
			
		}
		#endregion
		#region HR.ORGNAIZATIONUNIT
		public System.Guid unitID = Guid.Empty;
		#endregion
		#region HR.POSITION
		/// <summary>
		/// Result grid. Its columns are added in code on every load, so each request rebuilds them
		/// before binding.
		/// </summary>
		protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
		#endregion
		#region HR.POSITION
		public System.Guid positionID = Guid.Empty;
		#endregion


		/// <summary>
		/// Raised by the grid when it needs rows (wired in InitializeComponent) and so runs during
		/// the DataBind in Page_Load, after the columns and strDic have been prepared. It
		/// dispatches on m_nodetype: "search", then "adv", and any other value is treated as
		/// browsing a tree node.
		/// </summary>
		private void dgItemList_GetDataSource(object sender, System.EventArgs e)
		{
			Kingdee.Web.UI.WebControls.KDGrid __kdGrid = (Kingdee.Web.UI.WebControls.KDGrid)sender;

			try
			{
				if (m_nodetype == "search")
				{
					GetDateForSea(__kdGrid);
				}
				else if (m_nodetype == "adv")
				{
					GetDateForAdv(__kdGrid);
				}
				else
				{
					GetDateForAva(__kdGrid);
				}
			}
			catch
			{
				DataTable dt = new DataTable();
				__kdGrid.DataSource = dt;
				Response.Write("<script language=javascript>alert('" + HRResource.GetResource("取数时出错！", "009020035540") + "')</script>");
			}
		}

		
		/// <summary>
		/// The order of steps matters. ParseParam must run before any fetch because MakeUpQuery
		/// reads dicParams, _rangs must be built before the fetches that take it, and InitGrid must
		/// add the default columns before AddColumn appends extra ones and GetDateForSea sets sort
		/// expressions by index.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            base.PrepareResources(typeof(MyHRSearchList));
			
            imgBtnSure.Text= HRResource.GetResource("确定", "009020033598");
            imgBtnCancel.Text= HRResource.GetResource("取消", "009020033877");
			m_type = Request.QueryString["type"];
			this._title=HRResource.GetResource("职员查询", "009020035470");
			if(m_type=="orgunit")
			{	   this._title=HRResource.GetResource("组织查询", "009020035469"); }
			//职员类别参数
			m_CustomRootItemData = Request.QueryString["CustomRootItemData"];
			m_nodetype = Request.QueryString["nodetype"];
			m_Params=Request.QueryString["InParam"];
			//取参数值
			ParseParam(m_Params);
			// Only a tree-browse request carries a node Guid in "id". Search and adv requests
			// reuse "id" for field ids, and dotted node types carry none, so new Guid would throw
			// on those.
			if ((m_nodetype != "search") && (m_nodetype!="adv") && m_nodetype.IndexOf('.')<0)
				m_id = new Guid(Request.QueryString["id"]);
			m_code = Request.QueryString["nodecode"].Trim();

			// Drops empty entries, so "a,,b," yields the two ranges "a" and "b".
			string[] temp = m_CustomRootItemData.Split(',');
			StringCollection sc = new StringCollection();
			for(int i=0;i<temp.Length; ++i)
			{
				if(temp[i].Length != 0)
				{
					sc.Add(temp[i]);
				}
			}
			_rangs = new string[sc.Count];
			sc.CopyTo(_rangs,0);

			// Any exception while building columns or binding is swallowed, leaving whatever
			// columns were already added.
			try
			{
				InitGrid();

				if (m_nodetype == "search")
				{
					Type ttt = ParseType(m_type);
					// Only employee, organisation and position searches take an extra column. The
					// "id" value here is either a dotted alias such as "U.ENTERDATE" or a
					// table-field Guid.
					if(ttt == Type.Emp || ttt == Type.Org || ttt == Type.Pos)
					{
						AddColumn(ttt,Request.QueryString["id"]);
					}
				}
				else if(m_nodetype == "adv")
				{
					AdvFilter();
				}

				// Binding raises GetDataSource, which reads the strDic and m_code prepared above.
				dgItemList.DataBind();
			}
			catch
			{
								
			}
		}

		
		#region HR.ORGNAIZATIONUNIT
		/// <summary>
		/// Matches by case-insensitive substring, so the order of tests decides overlaps:
		/// "jobcategory" is tested before "job", and "specialitycategory" and "specialitylevel"
		/// before "speciality". For example, "JobCategory" gives JobCategory while "job" gives Job.
		/// Any value that matches nothing falls back to Emp.
		/// </summary>
		private Type ParseType(string container)
		{
			if (container.ToLower().IndexOf("orgunit") >= 0)
				return Type.Org;
			if (container.ToLower().IndexOf("employee") >= 0)
				return Type.Emp;
			if (container.ToLower().IndexOf("position") >= 0)
				return Type.Pos;
			if (container.ToLower().IndexOf("search") >= 0)
				return Type.Seach;
			if (container.ToLower().IndexOf("jobcategory") >= 0)
				return Type.JobCategory;
			if (container.ToLower().IndexOf("job") >= 0)
				return Type.Job;
			if (container.ToLower().IndexOf("grade") >= 0)
				return Type.Grade;
			if (container.ToLower().IndexOf("emptype") >= 0)
				return Type.EmpType;
			if (container.ToLower().IndexOf("specialitycategory") >= 0)
				return Type.SpecialityCategory;
			if (container.ToLower().IndexOf("specialitylevel") >= 0)
				return Type.SpecialityLevel;
			if (container.ToLower().IndexOf("speciality") >= 0)
				return Type.Speciality;
			return Type.Emp;

		}

		#endregion

		/// <summary>
		/// Adds the fixed columns for the parsed record kind and sets DataKeyField to the key
		/// column that the fetched rows must contain. Seach adds nothing.
		/// </summary>
		private void InitGrid()
		{
			Type container = ParseType(m_type);
			switch (container)
			{
				case Type.Org:
					BoundColumn bounCol1 = new BoundColumn();
					bounCol1.HeaderText = HRResource.GetResource("组织单元名称", "009020034775");
					bounCol1.DataField = "NAME";
					bounCol1.HeaderStyle.Width = Unit.Pixel(100);
					bounCol1.ItemStyle.Wrap = false;
					bounCol1.HeaderStyle.Wrap = false;
					BoundColumn bounCol2 = new BoundColumn();
					bounCol2.HeaderText = HRResource.GetResource("全名称", "009020035541");
					bounCol2.DataField = "FULLNAME";
					bounCol2.HeaderStyle.Width = Unit.Pixel(100);
					bounCol2.ItemStyle.Wrap = false;
					bounCol2.HeaderStyle.Wrap = false;
					BoundColumn bounCol3 = new BoundColumn();
					bounCol3.HeaderText = HRResource.GetResource("组织架构码", "009020035603");
					bounCol3.DataField = "K3UNITCODE";
					bounCol3.HeaderStyle.Width = Unit.Pixel(60);
					bounCol3.ItemStyle.Wrap = false;
					bounCol3.HeaderStyle.Wrap = false;
					BoundColumn bounCol4 = new BoundColumn();
					bounCol4.HeaderText = HRResource.GetResource("助记码","009020035543");
					bounCol4.DataField = "SELFCODE";
					bounCol4.HeaderStyle.Width = Unit.Pixel(60);
					bounCol4.ItemStyle.Wrap = false;
					bounCol4.HeaderStyle.Wrap = false;

					dgItemList.Columns.Add(bounCol1);
					dgItemList.Columns.Add(bounCol2);
					dgItemList.Columns.Add(bounCol3);
					dgItemList.Columns.Add(bounCol4);
					dgItemList.DataKeyField = "ID";

					// Registered only on the first request, not on postbacks.
					if (!IsPostBack)
					{
						dgItemList.RegisteRequireGenerateAttribute("code","ACode");
					}

					break;
				case Type.Emp:
					BoundColumn bounColE1 = new BoundColumn();
					bounColE1.HeaderText = HRResource.GetResource("姓名", "009020033823");
					bounColE1.DataField = "EMPLOYEENAME";
					bounColE1.HeaderStyle.Width = Unit.Pixel(45);
					bounColE1.ItemStyle.Wrap = false;
					bounColE1.HeaderStyle.Wrap = false;
					BoundColumn bounColE2 = new BoundColumn();
					bounColE2.HeaderText = HRResource.GetResource("职位", "009020034042");
					bounColE2.DataField = "POSITIONNAME";
					bounColE2.HeaderStyle.Width = Unit.Pixel(60);
					bounColE2.ItemStyle.Wrap = false;
					bounColE2.HeaderStyle.Wrap = false;
					BoundColumn bounColE3 = new BoundColumn();
					bounColE3.HeaderText = HRResource.GetResource("职务", "009020034503");
					bounColE3.DataField = "JOBNAME";
					bounColE3.HeaderStyle.Width = Unit.Pixel(60);
					bounColE3.ItemStyle.Wrap = false;
					bounColE3.HeaderStyle.Wrap = false;

					BoundColumn bounColE4 = new BoundColumn();
					bounColE4.HeaderText = HRResource.GetResource("所属公司/部门", "009020035604");
					bounColE4.DataField = "UNITNAME";
					bounColE4.HeaderStyle.Width = Unit.Pixel(100);
					bounColE4.ItemStyle.Wrap = false;
					bounColE4.HeaderStyle.Wrap = false;
					BoundColumn bounColE5 = new BoundColumn();
					bounColE5.HeaderText = HRResource.GetResource("性别", "009020035546");
					bounColE5.DataField = "SEX";
					bounColE5.HeaderStyle.Width = Unit.Pixel(25);
					bounColE5.ItemStyle.Wrap = false;
					bounColE5.HeaderStyle.Wrap = false;
					BoundColumn bounColE6 = new BoundColumn();
					bounColE6.HeaderText = HRResource.GetResource("职员代码", "009020035605");
					bounColE6.DataField = "CODE";
					bounColE6.HeaderStyle.Width = Unit.Pixel(50);
					bounColE6.ItemStyle.Wrap = false;
					bounColE6.HeaderStyle.Wrap = false;
					

					dgItemList.Columns.Add(bounColE1);
					dgItemList.Columns.Add(bounColE2);
					dgItemList.Columns.Add(bounColE3);
					dgItemList.Columns.Add(bounColE4);
					dgItemList.Columns.Add(bounColE5);
					dgItemList.Columns.Add(bounColE6);
					// The status column and automatic sorting exist only in search mode. This
					// gives the employee grid the seventh column whose index GetDateForSea targets
					// with the "Status" sort expression.
					if (m_nodetype == "search")
                    { //如果是查询功能,则添加状态列
						BoundColumn bounColB7 = new BoundColumn();
						bounColB7.HeaderText = HRResource.GetResource("职员状态", "009020036064");
						bounColB7.DataField = "Status";
						bounColB7.HeaderStyle.Width = Unit.Pixel(60);
						bounColB7.ItemStyle.Wrap = false;
						bounColB7.HeaderStyle.Wrap = false;
						dgItemList.Columns.Add(bounColB7);
						dgItemList.AutoSort = true;
					}
					// Employee rows are keyed by EM_ID rather than ID.
					dgItemList.DataKeyField = "EM_ID";
					break;
				case Type.Pos:
					BoundColumn bounColP1 = new BoundColumn();
					bounColP1.HeaderText = HRResource.GetResource("职位名称", "009020034625");
					bounColP1.DataField = "NAME";
					bounColP1.HeaderStyle.Width = Unit.Pixel(100);
					bounColP1.ItemStyle.Wrap = false;
					bounColP1.HeaderStyle.Wrap = false;
					BoundColumn bounColP2 = new BoundColumn();
					bounColP2.HeaderText = HRResource.GetResource("组织单元", "009020034146");
					bounColP2.DataField = "UNITNAME";
					bounColP2.HeaderStyle.Width = Unit.Pixel(100);
					bounColP2.ItemStyle.Wrap = false;
					bounColP2.HeaderStyle.Wrap = false;
					BoundColumn bounColP3 = new BoundColumn();
					bounColP3.HeaderText = HRResource.GetResource("上级职位", "009020035547");
					bounColP3.DataField = "PARENTNAME";
					bounColP3.HeaderStyle.Width = Unit.Pixel(50);
					bounColP3.ItemStyle.Wrap = false;
					bounColP3.HeaderStyle.Wrap = false;
					BoundColumn bounColP4 = new BoundColumn();
					bounColP4.HeaderText = HRResource.GetResource("编制", "009020035606");
					bounColP4.DataField = "NUMBER";
					bounColP4.HeaderStyle.Width = Unit.Pixel(50);
					bounColP4.ItemStyle.Wrap = false;
					bounColP4.HeaderStyle.Wrap = false;

					dgItemList.Columns.Add(bounColP1);
					dgItemList.Columns.Add(bounColP2);
					dgItemList.Columns.Add(bounColP3);
					dgItemList.Columns.Add(bounColP4);

					dgItemList.DataKeyField = "ID";
					break;
				case Type.Job:
					BoundColumn bounColJob1 = new BoundColumn();
					bounColJob1.HeaderText = HRResource.GetResource("职务名称", "009020035519");
					bounColJob1.DataField = "jobname";
					bounColJob1.HeaderStyle.Width = Unit.Pixel(80);
					bounColJob1.ItemStyle.Wrap = false;
					bounColJob1.HeaderStyle.Wrap = false;
					BoundColumn bounColJob2 = new BoundColumn();
					bounColJob2.HeaderText = HRResource.GetResource("职务类别", "009020035522");
					bounColJob2.DataField = "categoryname";
					bounColJob2.HeaderStyle.Width = Unit.Pixel(80);
					bounColJob2.ItemStyle.Wrap = false;
					bounColJob2.HeaderStyle.Wrap = false;
					BoundColumn bounColJob3 = new BoundColumn();
					bounColJob3.HeaderText = HRResource.GetResource("职务说明", "009020035521");
					bounColJob3.DataField = "description";
					bounColJob3.HeaderStyle.Width = Unit.Pixel(80);
					bounColJob3.ItemStyle.Wrap = false;
					bounColJob3.HeaderStyle.Wrap = false;
					BoundColumn bounColJob4 = new BoundColumn();
					bounColJob4.HeaderText = HRResource.GetResource("职务体系", "009020035520");
					bounColJob4.DataField = "systemname";
					bounColJob4.HeaderStyle.Width = Unit.Pixel(80);
					bounColJob4.ItemStyle.Wrap = false;
					bounColJob4.HeaderStyle.Wrap = false;

					// The columns are added in the order name, category, system, description,
					// which differs from the order in which they were created.
					dgItemList.Columns.Add(bounColJob1);
					dgItemList.Columns.Add(bounColJob2);
					dgItemList.Columns.Add(bounColJob4);
					dgItemList.Columns.Add(bounColJob3);

					dgItemList.DataKeyField = "ID";
					break;
				case Type.JobCategory:

					BoundColumn bounColJC2 = new BoundColumn();
					bounColJC2.HeaderText = HRResource.GetResource("职务类别", "009020035522");
					bounColJC2.DataField = "categoryname";
					bounColJC2.HeaderStyle.Width = Unit.Pixel(80);
					bounColJC2.ItemStyle.Wrap = false;
					bounColJC2.HeaderStyle.Wrap = false;
					BoundColumn bounColJC4 = new BoundColumn();
					bounColJC4.HeaderText = HRResource.GetResource("职务体系", "009020035520");
					bounColJC4.DataField = "systemname";
					bounColJC4.HeaderStyle.Width = Unit.Pixel(80);
					bounColJC4.ItemStyle.Wrap = false;
					bounColJC4.HeaderStyle.Wrap = false;
					

					dgItemList.Columns.Add(bounColJC2);
					dgItemList.Columns.Add(bounColJC4);

					dgItemList.DataKeyField = "ID";
					break;
				case Type.Grade:
					BoundColumn bounColGR1 = new BoundColumn();
					bounColGR1.HeaderText = HRResource.GetResource("职等顺序", "009020035524");
					bounColGR1.DataField = "number";
					bounColGR1.HeaderStyle.Width = Unit.Pixel(80);
					bounColGR1.ItemStyle.Wrap = false;
					bounColGR1.HeaderStyle.Wrap = false;
					BoundColumn bounColGR2 = new BoundColumn();
					bounColGR2.HeaderText = HRResource.GetResource("职等名称", "009020035523");
					bounColGR2.DataField = "gradename";
					bounColGR2.HeaderStyle.Width = Unit.Pixel(80);
					bounColGR2.ItemStyle.Wrap = false;
					bounColGR2.HeaderStyle.Wrap = false;
					BoundColumn bounColGR4 = new BoundColumn();
					bounColGR4.HeaderText = HRResource.GetResource("职等体系", "009020035525");
					bounColGR4.DataField = "systemname";
					bounColGR4.HeaderStyle.Width = Unit.Pixel(80);
					bounColGR4.ItemStyle.Wrap = false;
					bounColGR4.HeaderStyle.Wrap = false;

					dgItemList.Columns.Add(bounColGR1);
					dgItemList.Columns.Add(bounColGR2);
					dgItemList.Columns.Add(bounColGR4);
					dgItemList.DataKeyField = "ID";
					break;
				case Type.Speciality:
					BoundColumn bounColSP1 = new BoundColumn();
					bounColSP1.HeaderText = HRResource.GetResource("职称名称", "009020035526");
					bounColSP1.DataField = "SpecialityName";
					bounColSP1.HeaderStyle.Width = Unit.Pixel(80);
					bounColSP1.ItemStyle.Wrap = false;
					bounColSP1.HeaderStyle.Wrap = false;
					BoundColumn bounColSP2 = new BoundColumn();
					bounColSP2.HeaderText = HRResource.GetResource("职称类别", "009020034456");
					bounColSP2.DataField = "SpecialityCategoryName";
					bounColSP2.HeaderStyle.Width = Unit.Pixel(80);
					bounColSP2.ItemStyle.Wrap = false;
					bounColSP2.HeaderStyle.Wrap = false;
					BoundColumn bounColSP3 = new BoundColumn();
					bounColSP3.HeaderText = HRResource.GetResource("职称级别", "009020034457");
					bounColSP3.DataField = "SpecialityLevelName";
					bounColSP3.HeaderStyle.Width = Unit.Pixel(80);
					bounColSP3.ItemStyle.Wrap = false;
					bounColSP3.HeaderStyle.Wrap = false;
					BoundColumn bounColSP4 = new BoundColumn();
					bounColSP4.HeaderText = HRResource.GetResource("职称说明", "009020035553");
					bounColSP4.DataField = "description";
					bounColSP4.HeaderStyle.Width = Unit.Pixel(80);
					bounColSP4.ItemStyle.Wrap = false;
					bounColSP4.HeaderStyle.Wrap = false;

					dgItemList.Columns.Add(bounColSP1);
					dgItemList.Columns.Add(bounColSP2);
					dgItemList.Columns.Add(bounColSP3);
					dgItemList.Columns.Add(bounColSP4);
					dgItemList.DataKeyField = "ID";
					break;
				case Type.EmpType:
					BoundColumn bounColET1 = new BoundColumn();
					bounColET1.HeaderText = HRResource.GetResource("员工类别", "009020035527");
					bounColET1.DataField = "name";
					bounColET1.HeaderStyle.Width = Unit.Pixel(180);
					bounColET1.ItemStyle.Wrap = false;
					bounColET1.HeaderStyle.Wrap = false;


					dgItemList.Columns.Add(bounColET1);
					dgItemList.DataKeyField = "ID";
					break;
				case Type.SpecialityCategory:
					BoundColumn bounColSC1 = new BoundColumn();
					bounColSC1.HeaderText = HRResource.GetResource("职称类别", "009020034456");
					bounColSC1.DataField = "NAME";
					bounColSC1.HeaderStyle.Width = Unit.Pixel(80);
					bounColSC1.ItemStyle.Wrap = false;
					bounColSC1.HeaderStyle.Wrap = false;
					BoundColumn bounColSC2 = new BoundColumn();
					bounColSC2.HeaderText = HRResource.GetResource("备注", "009020035607");
					bounColSC2.DataField = "description";
					bounColSC2.HeaderStyle.Width = Unit.Pixel(80);
					bounColSC2.ItemStyle.Wrap = false;
					bounColSC2.HeaderStyle.Wrap = false;

					dgItemList.Columns.Add(bounColSC1);
					dgItemList.Columns.Add(bounColSC2);
					dgItemList.DataKeyField = "ID";
					break;
				case Type.SpecialityLevel:
					BoundColumn bounColSL1 = new BoundColumn();
					bounColSL1.HeaderText = HRResource.GetResource("职称级别", "009020034457");
					bounColSL1.DataField = "NAME";
					bounColSL1.HeaderStyle.Width = Unit.Pixel(180);
					bounColSL1.ItemStyle.Wrap = false;
					bounColSL1.HeaderStyle.Wrap = false;
					BoundColumn bounColSL2 = new BoundColumn();
					bounColSL2.HeaderText = HRResource.GetResource("备注", "009020035607");
					bounColSL2.DataField = "description";
					bounColSL2.HeaderStyle.Width = Unit.Pixel(180);
					bounColSL2.ItemStyle.Wrap = false;
					bounColSL2.HeaderStyle.Wrap = false;

					dgItemList.Columns.Add(bounColSL1);
					dgItemList.Columns.Add(bounColSL2);
					dgItemList.DataKeyField = "ID";
					break;
				case Type.Seach:
					break;
				default:
					BoundColumn bounCol1_d = new BoundColumn();
					bounCol1_d.HeaderText = HRResource.GetResource("组织单元名称", "009020034775");
					bounCol1_d.DataField = "NAME";
					bounCol1_d.HeaderStyle.Width = Unit.Pixel(100);
					bounCol1_d.ItemStyle.Wrap = false;
					bounCol1_d.HeaderStyle.Wrap = false;
					BoundColumn bounCol2_d = new BoundColumn();
					bounCol2_d.HeaderText = HRResource.GetResource("全名称", "009020035541");
					bounCol2_d.DataField = "FULLNAME";
					bounCol2_d.HeaderStyle.Width = Unit.Pixel(100);
					bounCol2_d.ItemStyle.Wrap = false;
					bounCol2_d.HeaderStyle.Wrap = false;
					BoundColumn bounCol3_d = new BoundColumn();
					bounCol3_d.HeaderText = HRResource.GetResource("组织架构码", "009020035603");
					bounCol3_d.DataField = "K3UNITCODE";
					bounCol3_d.HeaderStyle.Width = Unit.Pixel(60);
					bounCol3_d.ItemStyle.Wrap = false;
					bounCol3_d.HeaderStyle.Wrap = false;
					BoundColumn bounCol4_d = new BoundColumn();
					bounCol4_d.HeaderText = HRResource.GetResource("组织代码","009020035556");
					bounCol4_d.DataField = "SELFCODE";
					bounCol4_d.HeaderStyle.Width = Unit.Pixel(60);
					bounCol4_d.ItemStyle.Wrap = false;
					bounCol4_d.HeaderStyle.Wrap = false;

					dgItemList.Columns.Add(bounCol1_d);
					dgItemList.Columns.Add(bounCol2_d);
					dgItemList.Columns.Add(bounCol3_d);
					dgItemList.Columns.Add(bounCol4_d);
					dgItemList.DataKeyField = "ID";
					break;
			}
		}

		/// <summary>
		/// 可用数据 和 组织编码选择
		/// </summary>
		/// <param name="__kdGrid"></param>
		private void GetDateForAva(Kingdee.Web.UI.WebControls.KDGrid __kdGrid)
		{
			// Browse mode. Most kinds are fetched by the search text m_code. Employees and
			// positions are instead fetched under the selected node m_id, whose kind comes from
			// ParseType(m_nodetype).
			Type container = ParseType(m_type);
			switch (container)
			{
				case Type.Org:
	
					DataTable dtOrg = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit.GetSearchResult(m_code, _rangs);
					__kdGrid.DataSource = dtOrg;
					__kdGrid.DataKeyField = "ID";
					break;
				case Type.Emp:

					// Neither AddColumn nor AdvFilter runs in browse mode, so strDic is still
					// unset here. MakeUpQuery reads and appends to slot 2, so all three slots
					// start as empty strings.
					this.strDic = new string[3];
					this.strDic[0] = "";
					this.strDic[1] = "";
					this.strDic[2] = "";
					MakeUpQuery();
					// Only a node type that parses as Org fetches by unit. Every other result,
					// including ParseType's Emp fallback, fetches by position. For example,
					// "orgunit" fetches by unit and "position" fetches by position.
					Type vType = ParseType(m_nodetype);
					if (vType == Type.Org)//选中的单位
					{                        
						DataTable dtEmpO = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee.GetEmpByUnitID(m_id, this.strDic);
						__kdGrid.DataSource = dtEmpO;
					}
					else //选中的职位
					{
						DataTable dtEmpP = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee.GetEmpByPositionID(m_id, this.strDic);
						__kdGrid.DataSource = dtEmpP;
					}
					__kdGrid.DataKeyField = "EM_ID";

					break;
				case Type.Pos:

					// Same split as for employees: an organisation node lists its positions, and
					// any other node lists the positions under the selected position.
					Type pType = ParseType(m_nodetype);
					if (pType == Type.Org)
					{
						DataTable dtPos = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Position.GetSubPosByOrg(m_id, _rangs);
						__kdGrid.DataSource = dtPos;
					}
					else
					{
						DataTable dtPos = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Position.GetSubPosByPos(m_id, _rangs);
						__kdGrid.DataSource = dtPos;
					}
					__kdGrid.DataKeyField = "ID";
					break;
				case Type.Job:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					DataTable dtPos2 = ss.GetJob(m_code);
					__kdGrid.DataSource = dtPos2;
					__kdGrid.DataKeyField = "ID";
					break;
				case Type.JobCategory:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss1 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					DataTable dtPos3 = ss1.GetJobCategory(m_code);
					__kdGrid.DataSource = dtPos3;
					__kdGrid.DataKeyField = "ID";
					break;
				case Type.Grade:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss2 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					DataTable dtPos4 = ss2.GetGrade(m_code);
					__kdGrid.DataSource = dtPos4;
					__kdGrid.DataKeyField = "ID";
					break;
				case Type.Speciality:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss3 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					DataTable dtPos5 = ss3.GetSpeciality(m_code);
					__kdGrid.DataSource = dtPos5;
					__kdGrid.DataKeyField = "ID";
					break;
				case Type.EmpType:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss4 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					DataTable dtPos6 = ss4.GetEmpType(m_code);
					__kdGrid.DataSource = dtPos6;
					__kdGrid.DataKeyField = "ID";
					break;
				case Type.SpecialityCategory:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss5 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					DataTable dtPos7 = ss5.GetSpecialityCategory(m_code);
					__kdGrid.DataSource = dtPos7;
					__kdGrid.DataKeyField = "ID";
					break;
				case Type.SpecialityLevel:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss6 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					DataTable dtPos8 = ss6.GetSpecialityLevel(m_code);
					__kdGrid.DataSource = dtPos8;
					__kdGrid.DataKeyField = "ID";
					break;

				// Seach gets no data source.
				default:

					break;
			}
		}

		/// <summary>
		/// 查询数据
		/// </summary>
		/// <param name="__kdGrid"></param>
		private void GetDateForSea(Kingdee.Web.UI.WebControls.KDGrid __kdGrid)
		{
			// Search mode. Organisation, position and employee searches use the strDic built by
			// AddColumn. The other kinds build a LIKE condition on the field named by the "id"
			// query value.
			Type container = ParseType(m_type);
			switch (container)
			{
				case Type.Org:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss.GetOrg(this.strDic, _rangs);
					break;
				case Type.Emp:

					// Adds the employee-status condition to the slot 2 left by AddColumn.
					MakeUpQuery();
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss1 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					DataTable dtEmp =ss1.GetEmp(strDic, _rangs);
					__kdGrid.DataSource = dtEmp;
					// Sort expressions are set only when rows came back. Indices 1 to 7 line up
					// with the seven employee columns from InitGrid only when one column precedes
					// them in the grid.
					if(dtEmp != null && dtEmp.Rows.Count > 0)
					{
						this.dgItemList.Columns[1].SortExpression = "EmployeeName";
						this.dgItemList.Columns[2].SortExpression = "PositionCode";
						this.dgItemList.Columns[3].SortExpression = "JobName";
						this.dgItemList.Columns[4].SortExpression = "UnitOrderCode";
						this.dgItemList.Columns[5].SortExpression = "Sex";
						this.dgItemList.Columns[6].SortExpression = "Code";
						this.dgItemList.Columns[7].SortExpression = "Status";
					}

					break;
				case Type.Pos:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss2 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss2.GetPos(strDic, _rangs);
					break;
				case Type.Job:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss3 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					// The "id" value is bracket-quoted as an identifier and matched against
					// m_code. For example, id "A.Name" with m_code "abc" gives " [A].[Name] like
					// '%abc%'".
					__kdGrid.DataSource = ss3.GetJob(GetSql("string", QuoteFieldName(Request.QueryString["id"])));
					break;
				case Type.JobCategory:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss4 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss4.GetJobCategory(GetSql("string", QuoteFieldName(Request.QueryString["id"])));
					break;
				case Type.Grade:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss5 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss5.GetGrade(GetSql("string", QuoteFieldName(Request.QueryString["id"])));
					break;
				case Type.Speciality:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss6 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss6.GetSpeciality(GetSql("string", QuoteFieldName(Request.QueryString["id"])));
					break;
				case Type.EmpType:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss7 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss7.GetEmpType(GetSql("string", QuoteFieldName(Request.QueryString["id"])));
					break;
				case Type.SpecialityCategory:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss8 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss8.GetSpecialityCategory(GetSql("string", QuoteFieldName(Request.QueryString["id"])));
					break;
				case Type.SpecialityLevel:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss9 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss9.GetSpecialityLevel(GetSql("string", QuoteFieldName(Request.QueryString["id"])));
					break;

			}
		}

		/// <summary>
		/// 按条件算得当前需要增加的返回值列
		/// </summary>
		/// <param name="id"></param>
		private void AddColumn(Type type, string id)
		{
			// Starts each call with a fresh three-slot array, so only the fragments of the current
			// field survive. Callers that combine several fields must read the slots straight
			// after each call.
			strDic = new string[3];
			// A dotted id names a fixed column alias. Anything else is treated as a table-field
			// Guid.
			if (id.IndexOf(".") >= 0)//是特定值,非选择换成
			{
				switch (type)//这些特定值都是当前选中的单位的值,如单位编码.
				{
					case Type.Emp:
						// For these two aliases only a filter is set, with no new column. The
						// break leaves the outer switch and skips the column code below.
						if(id=="C.NAME")
						{
							strDic[2]= GetSql("string"," C.NAME"); 
							strDic[0]="";
							strDic[1]="";
							break;
						}

						if(id=="D.NAME")
						{
							strDic[2]= GetSql("string"," D.NAME"); 
							strDic[0]="";
							strDic[1]="";
							break;
						}
						// The column is created before the alias is matched. An alias matching no
						// case still adds this column with no header or DataField, and leaves all
						// three slots null.
						BoundColumn bounColE = new BoundColumn();
						bounColE.HeaderStyle.Width = Unit.Pixel(60);
						bounColE.ItemStyle.Wrap = false;
						bounColE.HeaderStyle.Wrap = false;
						
						switch (id.ToUpper())
						{
							case "F.INDEX_":			
								bounColE.HeaderText = HRResource.GetResource("职等", "009020034097");
								bounColE.DataField = "GRADENAME";
								strDic[0] = "";
								strDic[1] = "";
								strDic[2] = GetSql("string", id);
								break;
							case "W.NAME":
								bounColE.HeaderText = HRResource.GetResource("职级", "009020035529");
								bounColE.DataField = "LEVELNAME";
								strDic[0] = "";
								strDic[1] = "";
								strDic[2] = GetSql("string", id);
								break;
							case "M.NAME":
								bounColE.HeaderText = HRResource.GetResource("所属部门", "009020033798");
								bounColE.DataField = "UNITNAME";
								strDic[0] = "";
								strDic[1] = "";
								strDic[2] = GetSql("string", id);
								break;
							case "U.TYPE_":
								bounColE.HeaderText = HRResource.GetResource("员工类别","009020035527");
								bounColE.DataField = "EMPLOYEETYPE";
								// Employee type displays V.Name under the alias EMPLOYEETYPE and
								// filters on V.Name rather than on the id itself.
								strDic[0] = " V.Name as EMPLOYEETYPE";
								strDic[1] = "";
								strDic[2] = GetSql("string", "V.Name");
								break;
							case "U.ENTERDATE":
								bounColE.HeaderText = HRResource.GetResource("加入本公司日期", "009020035531");
								bounColE.DataField = "ENTERDATE";
								// Formats the date as year, month and day numbers, each followed
								// by its CJK unit character. The filter goes through GetSql's
								// datetime branch, so parseable text compares by exact date.
								strDic[0] = "cast(year(U.ENTERDATE) as varchar(4))+'年'+cast(month(U.ENTERDATE) as varchar(2))+'月'+cast(day(U.ENTERDATE) as varchar(2))+'日' as ENTERDATE";
								strDic[1] = "";
								strDic[2] = GetSql("datetime", id);
								break;
							case "U.INDUEDATE":
								bounColE.HeaderText = HRResource.GetResource("转正日期", "009020035505");
								bounColE.DataField = "INDUEDATE";
								strDic[0] = "cast(year(U.INDUEDATE) as varchar(4))+'年'+cast(month(U.INDUEDATE) as varchar(2))+'月'+cast(day(U.INDUEDATE) as varchar(2))+'日' as INDUEDATE";
								strDic[1] = "";
								strDic[2] = GetSql("datetime", id);
								break;
						}

						dgItemList.Columns.Add(bounColE);
						break;
					case Type.Pos:
						BoundColumn bounColP = new BoundColumn();
						bounColP.HeaderStyle.Width = Unit.Pixel(60);
						bounColP.ItemStyle.Wrap = false;
						bounColP.HeaderStyle.Wrap = false;

						// Position searches recognise only these three aliases. Each one selects
						// the name under a fixed alias that matches the column's DataField.
						switch (id.ToUpper())
						{
							case "D.NAME":		
								bounColP.HeaderText = HRResource.GetResource("职务", "009020034503");
								bounColP.DataField = "JOBNAME";
								strDic[0] = " D.Name as JOBNAME ";
								strDic[1] = "";
								strDic[2] = GetSql("string",id);
								break;
							case "E.NAME":
								bounColP.HeaderText = HRResource.GetResource("职务类别", "009020035522");
								bounColP.DataField = "JOBCATEGORYNAME";
								strDic[0] = " E.NAME AS JOBCATEGORYNAME ";
								strDic[1] = "";
								strDic[2] = GetSql("string", id);
								break;
							case "G.NAME":
								bounColP.HeaderText = HRResource.GetResource("职等", "009020034097");
								bounColP.DataField = "JOBGRADENAME";
								strDic[0] = " G.NAME AS JOBGRADENAME ";
								strDic[1] = "";
								strDic[2] = GetSql("string", id);
								break;
						}

						dgItemList.Columns.Add(bounColP);
						break;
				}
			}
			else //是某张表的字段
			{
				//是否 在默认显示列中，如果存在就不显示,不存在就增加
				Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.TableField tf = Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.TableField.GetTableField(new Guid(id));
				// A field that is already shown gets only a join and a condition (else branch
				// below). A new field also gets its own column.
				if (!IsInGrid(type, tf))
				{
					BoundColumn bounCol = new BoundColumn();
					bounCol.HeaderStyle.Width = Unit.Pixel(60);
					bounCol.ItemStyle.Wrap = false;
					bounCol.HeaderStyle.Wrap = false;

					if (tf.RefField != null)//源头字段是关联字段
					{
						// A related field is joined in under a fresh alias and its display field
						// is shown. For example, the first such field yields " inner join <ref
						// table> as LL1 on LL1.<ref key>=A.<field>", selected as LL<display name>.
						joinTableNo++;
						string joinstring = "LL" + joinTableNo;
						bounCol.HeaderText = tf.Name;
						// Must equal the alias given to the selected expression in slot 0, or the
						// column finds no data.
						bounCol.DataField = "LL" + tf.RefDisplayField.SysName;
						strDic[0] = joinstring + "." + tf.RefDisplayField.SysName + "  as LL" + tf.RefDisplayField.SysName;
						strDic[1] = " inner join " + tf.RefField.Table.SysName + " as " + joinstring + " on  " + joinstring + "." + tf.RefField.SysName + "=A." + tf.SysName;
						// The lowercased SqlDbType name selects the GetSql branch: "datetime" for
						// DateTime fields, and a LIKE match for all other types.
						strDic[2] = GetSql(tf.DataType.ToString().ToLower(), joinstring + "." + tf.RefDisplayField.SysName);
					}
					else
					{
						// ForDate or ForNomEnum fills slots 0 and 2 first. ForSpecial may then
						// overwrite them for its one field, and it sees any m_code that ForNomEnum
						// has already rewritten.
						if (tf.DataType == SqlDbType.DateTime)
						{
							ForDate(tf);
						}
						else
						{
							ForNomEnum(tf);
						}
						ForSpecial(id);
						bounCol.HeaderText = tf.Name;
						bounCol.DataField = tf.SysName;
						// Plain fields need no join. Setting this slot keeps it from staying null.
						strDic[1]="";
					}
					dgItemList.Columns.Add(bounCol);
				}
				else
				{
					// The field's value is already in the default columns, so slot 0 stays empty
					// and only the join and filter are built.
					if (tf.RefField != null)//源头字段是关联字段
					{
						joinTableNo++;
						string joinstring = "LL" + joinTableNo;
						strDic[0] = "";
						strDic[1] = " inner join " + tf.RefField.Table.SysName + " as " + joinstring + " on  " + joinstring + "." + tf.RefField.SysName + "=A." + tf.SysName;
						strDic[2] = GetSql(tf.DataType.ToString().ToLower(), joinstring + "." + tf.RefDisplayField.SysName);
					}
					else
					{
						strDic[0] = "";
						strDic[1] = "";
						strDic[2] = GetSql(tf.DataType.ToString().ToLower(), "A." + tf.SysName);
					}
				}
			}
		}

		#region 判断哪些附加字段已经在默认列中显示，不用输的
		/// <summary>
		/// Compares the uppercased field Guid with fixed ids per record kind. True means the
		/// default columns already show the field. Kinds other than employee, organisation and
		/// position always count as shown.
		/// </summary>
		private bool IsInGrid(Type type,Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.TableField tf)
		{
			string id = tf.ID.ToString().ToUpper();
			switch (type)
			{
				case Type.Emp:
					if (id != "CB25FACB-5849-47AB-8142-CDD91F1FA3A3"
						&& id	!= "9AF80184-3E19-4A05-AF69-37802AA6ADF0"
						&& id	!= "E4CF25D5-BE8E-44F5-B171-73E938735E8A"
						&& id	!= "C.NAME"
						&& id	!= "D.NAME"
						&& id   != "E.NAME")
						return false;
					else
						return true;
				case Type.Org:
					if (id != "CBA47B2B-CAC6-45D3-BD10-EB5BC7850B3C"
						&& id	!= "65E460A1-7D81-4D9A-BC7F-314EBB594C9D"
						&& id	!= "6F613C84-539B-4F9B-95AC-352511E5B96F"
						&& id	!= "E445EB32-9D4C-4542-8F59-ECD08AA9FE9C")
						return false;
					else
						return true;
				case Type.Pos:
					if (id != "5C5420A1-CBC6-4263-AD63-0E801A3511A9"
						&& id	!= "F2748FD0-A626-4F01-A38F-EC4FA58BDD28"
						&& id	!= "23924D4D-D764-4C19-A382-1757E03D08B8"
						&& id	!= "66763E25-9553-488A-864B-DF3E69BF72DC")
						return false;
					else
						return true;
				default:
					return true;
			}
		}
		#endregion
		#region 枚举和定长字符的设置
		/// <summary>
		/// Looks up the field's value list as rows of FieldValue and Text_. When rows exist, slot 0
		/// becomes a CASE that shows each stored value as its text. The search text is translated
		/// to a stored value: the first row whose text contains m_code replaces m_code, and the
		/// filter becomes an equality. For example, with rows ('1','Male') and ('2','Female'),
		/// m_code "ale" matches the first row and becomes "1".
		/// </summary>
		private void ForNomEnum(Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.TableField tf)
		{
			System.Text.StringBuilder caseWhenString = new System.Text.StringBuilder(" ");
			Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
			DataTable dtEnum = ss.GetNomEnum(tf.ID.ToString());
			if (dtEnum.Rows.Count > 0)
			{
				// An empty search text skips the matching, and slot 2 then ends up empty. If no
				// row matches, the raw search text is compared for equality.
				bool flag = (m_code == "" ? false : true);
				caseWhenString.Append(" case A." + tf.SysName);
				foreach (DataRow dr in dtEnum.Rows)
				{
					if (flag && (dr["Text_"].ToString().IndexOf(m_code) >= 0))
					{
						// This write to m_code is shared page state and persists for later fields
						// in the same AdvFilter loop.
						m_code = dr["FieldValue"].ToString().Trim();
						flag = false;
					}
					caseWhenString.Append("  when '" + dr["FieldValue"].ToString() + "'  then  '" + dr["Text_"].ToString() + "' ");
				}
				caseWhenString.Append(" end as " + tf.SysName);
				strDic[0] = caseWhenString.ToString();
				if (m_code != "")
					strDic[2] = " A." + tf.SysName + " = '" + m_code.Replace("'", "''") + "' ";
				else
					strDic[2] = "";
			}
			else
			{
				// Without a value list the column is selected as is and filtered through GetSql by
				// its data type.
				strDic[0] = "A." + tf.SysName;
				strDic[2] = GetSql(tf.DataType.ToString().ToLower(), " A." + tf.SysName);
			}
		}

		private void ForDate(Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.TableField tf)
		{
			// The display expression uses the bare field name, while the filter below uses the
			// A.-prefixed name.
			strDic[0] = "cast(year(" + tf.SysName + ") as varchar(4))+'年'+cast(month(" + tf.SysName + ") as varchar(2))+'月'+cast(day(" + tf.SysName + ") as varchar(2))+'日' as " + tf.SysName;
			strDic[2] = GetSql("datetime", " A." + tf.SysName);
		}

		/// <summary>
		/// For one specific field Guid, shows the stored 0/1 flag as the no or yes resource text.
		/// It maps the search text to a comparison: the yes text gives "= 1", the no text gives "=
		/// 0", empty gives no condition, and any other text gives "= -100". m_code is overwritten
		/// with that fragment.
		/// </summary>
		private void ForSpecial(string id)
		{
			switch (id.ToUpper())
			{
				case "585B5520-D0D2-4A5A-8902-24B3B4A30ABD":
					strDic[0] = " case A.IsPrincipal when '0' then '否' when '1' then  '是' end as IsPrincipal ";
					if (m_code == "是")
					{
						m_code = " = 1 ";
					}
					else if (m_code == "否")
					{
						m_code = " = 0 ";
					}
					else
					{
						if (m_code == "")
						{
							strDic[2] = "";
							break;
						}
						else
						{
							m_code = "= -100";
						}
					}
					strDic[2] = " A.IsPrincipal " + m_code;
					break;
			}
		}
		#endregion

		/// <summary>
		/// 高级查询，获取附加字段的值
		/// </summary>
		private void AdvFilter()
		{
			// Advanced search for organisations, positions and employees. The "id" query value
			// holds '!'-separated field ids, with "-1" and empty entries skipped. Each id goes
			// through AddColumn, and its select and join fragments are collected into one array.
			// Slot 2 comes from DbUtils.PlainCondition(m_code), so the per-field conditions that
			// AddColumn builds are not used. Other kinds leave strDic unset and are fetched by
			// m_code alone.
			Type type = ParseType(m_type);
			switch (type)
			{
				case Type.Org:
					string[] arrStrOrg = new string[3];
					arrStrOrg[0] = "";
					arrStrOrg[1] = "";
					arrStrOrg[2] = DbUtils.PlainCondition(m_code);
					string[] strPParamOrg = Request.QueryString["id"].Split('!');
					for (int k = 0; k < strPParamOrg.Length; k++)
					{
						if (strPParamOrg[k] != "-1" && strPParamOrg[k] != "")
						{
							AddColumn(Type.Org, strPParamOrg[k]);

							if (strDic[0] != "")
							{
								// Select fragments are joined with " ,". For ids "g1!-1!g2", slot
								// 0 becomes "x ,y ," before the trim below.
								arrStrOrg[0] = arrStrOrg[0] + strDic[0] + " ,";
							}

							if (strDic[1] != "")
							{
								arrStrOrg[1] = arrStrOrg[1] + strDic[1] + " ";
							}
						}
					}

					if (arrStrOrg[0] != "")
					{
						// Drops the last character, which is the trailing comma, so "x ,y ,"
						// becomes "x ,y ".
						arrStrOrg[0] = arrStrOrg[0].Substring(0, arrStrOrg[0].Length - 1);
					}
					if (arrStrOrg[1] != "")
					{
						// Here the last character is the trailing space that follows each join
						// clause.
						arrStrOrg[1] = arrStrOrg[1].Substring(0, arrStrOrg[1].Length - 1);
					}

					strDic = arrStrOrg;
					break;
				case Type.Pos:
					string[] arrStr = new string[3];
					arrStr[0] = "";
					arrStr[1] = "";
					arrStr[2] = DbUtils.PlainCondition(m_code);
					string[] strPParam = Request.QueryString["id"].Split('!');
					for (int k = 0; k < strPParam.Length; k++)
					{
						if (strPParam[k] != "-1" && strPParam[k] != "")
						{
							AddColumn(Type.Pos, strPParam[k]);

							if (strDic[0] != "")
							{
								arrStr[0] = arrStr[0] + strDic[0] + " ,";
							}

							if (strDic[1] != "")
							{
								arrStr[1] = arrStr[1] + strDic[1] + " ";
							}
						}
					}

					if (arrStr[0] != "")
					{
						arrStr[0] = arrStr[0].Substring(0, arrStr[0].Length - 1);
					}
					if (arrStr[1] != "")
					{
						arrStr[1] = arrStr[1].Substring(0, arrStr[1].Length - 1);
					}

					strDic = arrStr;
					break;
				case Type.Emp:
					string[] arrStrE = new string[3];
					arrStrE[0] = "";
					arrStrE[1] = "";
					arrStrE[2] = DbUtils.PlainCondition(m_code);
					string[] strPParamE = Request.QueryString["id"].Split('!');
					for (int k = 0; k < strPParamE.Length; k++)
					{
						if (strPParamE[k] != "-1" && strPParamE[k] != "")
						{
							AddColumn(Type.Emp, strPParamE[k]);

							if (strDic[0] != "")
							{
								arrStrE[0] = arrStrE[0] + strDic[0] + " ,";
							}

							if (strDic[1] != "")
							{
								arrStrE[1] = arrStrE[1] + strDic[1] + " ";
							}
						}
					}

					if (arrStrE[0] != "")
					{
						arrStrE[0] = arrStrE[0].Substring(0, arrStrE[0].Length - 1);
					}
					if (arrStrE[1] != "")
					{
						arrStrE[1] = arrStrE[1].Substring(0, arrStrE[1].Length - 1);
					}

					strDic = arrStrE;
					break;
			}
		}

		/// <summary>
		/// 查询数据
		/// </summary>
		/// <param name="__kdGrid"></param>
		private void GetDateForAdv(Kingdee.Web.UI.WebControls.KDGrid __kdGrid)
		{
			// Advanced mode. Organisation, position and employee fetches use the combined strDic
			// from AdvFilter, and employees also get the status condition. All other kinds are
			// fetched by m_code.
			Type container = ParseType(m_type);
			switch (container)
			{
				case Type.Org:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss.GetOrg(this.strDic, _rangs);
					break;
				case Type.Emp:
					MakeUpQuery();
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss1 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss1.GetEmp(this.strDic, _rangs);
					break;
				case Type.Pos:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss2 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss2.GetPos(strDic, _rangs);
					break;
				case Type.Job:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss3 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss3.GetJob(m_code);
					break;
				case Type.JobCategory:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss4 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss4.GetJobCategory(m_code);
					break;
				case Type.Grade:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss5 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss5.GetGrade(m_code);
					break;
				case Type.EmpType:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss7 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss7.GetEmpType(m_code);
					break;
				case Type.Speciality:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss8 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss8.GetSpeciality(m_code);
					break;
				case Type.SpecialityCategory:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss9 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss9.GetSpecialityCategory(m_code);
					break;
				case Type.SpecialityLevel:
					Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect ss10 = new Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SearchSelect();
					__kdGrid.DataSource = ss10.GetSpecialityLevel(m_code);
					break;
			}
		}

		/// <summary>
		/// 返回sql语句
		/// </summary>
		/// <param name="type">数据类型</param>
		/// <param name="fieldName">字段名</param>
		/// <returns></returns>
		private string GetSql(string type, string fieldName)
		{
			string str = "";
			if (m_code == "")//如果没有条件则为空
			{
				return str;
			}

			switch (type)
			{
				case "datetime":
					try
					{
						DateTime dTime = DateTime.Parse(m_code);
                        str = " " + fieldName + " = '" + dTime.ToShortDateString() + "' ";
					}
					catch
					{
						str = " " + fieldName + " like '%" + m_code.Replace("'", "''") + "%' ";
					}
					break;

				default:
					str = " " + fieldName + " like '%" + m_code.Trim().Replace("'", "''") + "%'";
					break;
			}

			return str;
		}

		/// <summary>
		/// 将字段名(可带表别名)按标识符加上方括号
		/// </summary>
		private static string QuoteFieldName(string fieldName)
		{
			if (fieldName == null)
			{
				return fieldName;
			}
			string[] parts = fieldName.Trim().Split('.');
			for (int i = 0; i < parts.Length; i++)
			{
				parts[i] = "[" + parts[i].Trim().Replace("]", "]]") + "]";
			}
			return string.Join(".", parts);
		}

		/// <summary>
		/// Built by ParseParam. MakeUpQuery reads its SubType entry. Being a StringDictionary, it
		/// matches keys case-insensitively and returns null for a missing key.
		/// </summary>
		private StringDictionary dicParams;

		/// <summary>
		/// 解析栏目参数
		/// </summary>
		/// <param name="inParams"></param>
		private void ParseParam(string inParams)
		{
			// An empty InParam yields only an empty SubType.
			dicParams = new StringDictionary();
			if (inParams == "")
			{
				dicParams.Add("SubType", "");
				return;
			}

			string[] strArr1 = inParams.Split('~');
			string[] strArr2;
			// The loop stops before the last piece, so text after the final '~' is ignored.
			// "SubType!INSEmpSel~" yields SubType=INSEmpSel, while "SubType!X" without the
			// trailing '~' adds nothing.
			for (int i = 0; i < strArr1.Length - 1; i++)
			{
				if (strArr1[i] != "")
				{
					strArr2 = strArr1[i].Split('!');
					// A repeated key makes Add throw, and a piece without '!' makes the value
					// index fail.
					dicParams.Add(strArr2[0], strArr2[1]);
				}
			}
		}

		/// <summary>
		/// 使查询获取的数据是唯一性------员工状态对比职位默认“结束”
		/// (A.STATUS = '1' OR A.STATUS = '2' OR A.STATUS = '3' OR A.STATUS = '4')
		/// </summary>
		/// <returns></returns>
		private void MakeUpQuery()
		{
			string type = dicParams["SubType"];

			/*增加员工续聘合同的条件，主要屏蔽离职的人员*/
			if (type == "INSEmpSel")
			{
				//在职、试用、待聘
				if (strDic[2] == "")
				{
					strDic[2] = " A.Status in ( 1,2,3) ";
				}
				else
				{
					strDic[2] += " AND A.Status in ( 1,2,3) ";
				}

				return;
			}


			System.Text.StringBuilder empStatus = new System.Text.StringBuilder("");

			// An employee search accepts statuses 1 to 4. Every other caller of this method falls
			// back to status 1 only.
			if (m_nodetype == "search" && ParseType(m_type) == Type.Emp)
			{
				empStatus.Append(" (A.STATUS = '1' OR A.STATUS = '2' OR A.STATUS = '3' OR A.STATUS = '4') ");
			}

			if (empStatus.ToString() == string.Empty)
			{
				empStatus.Append(" A.STATUS = '1' ");
			}

			if (strDic[2] == "")
			{
				strDic[2] = " " + empStatus.ToString() + " ";
			}
			else
			{
				// For example, slot 2 " C.NAME like '%x%'" becomes " C.NAME like '%x%' AND
				// (A.STATUS = '1' OR ...)  ".
				strDic[2] += " AND " + empStatus.ToString() + " ";
			}

		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Runs InitializeComponent before base.OnInit, so Page_Load and the grid's GetDataSource
		/// handler are attached before the Load and bind stages of this request.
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

			this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);

			imgBtnSure.Text= HRResource.GetResource("确定", "009020033598");
			imgBtnCancel.Text= HRResource.GetResource("取消", "009020033877");
		}

		#endregion
	}
}
