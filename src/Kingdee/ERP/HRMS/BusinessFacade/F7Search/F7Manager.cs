/*
 * Singleton registry that maps F7 type names to F7Query definitions and hands out the query for a
 * requested type. The constructor fills a case-insensitive dictionary once, using shared SQL
 * fragments and helper builders for recurring shapes such as base items, objectives, solutions and
 * training codes. GetF7Search checks four fixed class-based types first, then the dictionary, and
 * finally falls back to a new F7Item whose table is the type name. Display labels are resolved
 * through HRResource while the registry is built.
 */
using System;
using System.Collections.Generic;
using Kingdee.ERP.HRMS.Common;

namespace Kingdee.ERP.HRMS.BusinessFacade.F7Search
{
    /// <summary>
    /// F7（选择框）的查询的登记：按F7类型（F7Select.aspx的SelectType）给出其查询。
    /// 职员、职位、组织单元、离退休职员有各自的类（F7Employee、F7Position、F7OrgUnit、F7ReEngage），
    /// 这里登记其它类型；未登记的类型为基础资料代码表（表名即类型，F7Item，类型"fitem"）。
    /// 各类型的表别名与列名和F7树（F7Tree.aspx）节点所带的字段（如ORG_Unit.Code、ORG_Job.ID、HR_Base_Item.FNumber）一致。
    /// </summary>
    public class F7Manager
    {
        /// <summary>
        /// Created once with the class, so every registration and label lookup in the constructor
        /// runs at that point.
        /// </summary>
        public static readonly F7Manager Instance = new F7Manager();

        /// <summary>F7树的组织架构（F7Tree._frameworkId）</summary>
        internal const string FrameworkID = "efd9de08-df92-48c9-9ad4-adfdbf66af2b";

        /// <summary>F7树的组织架构中在用的组织单元（别名ORG_Unit），FullName为各级上级与本单元的名称以“_”连接</summary>
        internal const string UnitTable = "(SELECT u.ID, u.Code, u.Name, u.CategoryID, u.OrderCode, (SELECT string_agg(p.Name, '_' ORDER BY p.Code)"
            + " FROM ORG_Unit p WHERE p.FrameworkID = u.FrameworkID AND (u.Code = p.Code OR u.Code LIKE p.Code || '.%')) AS FullName"
            + " FROM ORG_Unit u WHERE u.FrameworkID = '" + FrameworkID + "' AND u.StatusID = 1) ORG_Unit";

        /// <summary>职员与其主职位、所在组织单元</summary>
        internal const string EmployeeTable = "HM_Employees"
            + " LEFT JOIN ORG_Position_Employee ON ORG_Position_Employee.EmID = HM_Employees.EM_ID AND ORG_Position_Employee.IsPrimary = 1"
            + " LEFT JOIN ORG_Position ON ORG_Position.ID = ORG_Position_Employee.PositionID AND ORG_Position.IsDelete = 0"
            + " LEFT JOIN " + UnitTable + " ON ORG_Unit.ID = ORG_Position.UnitID"
            + " LEFT JOIN HM_EM_WorkInfo ON HM_EM_WorkInfo.EM_ID = HM_Employees.EM_ID";

        /// <summary>
        /// Keys compare ignoring case, so a lookup for Job finds job.
        /// </summary>
        private readonly Dictionary<string, F7Query> kinds = new Dictionary<string, F7Query>(StringComparer.OrdinalIgnoreCase);

        private F7Manager()
        {
            // Uses the same employee query as F7Employee, limited to status 2. EmployeeTable uses
            // left joins, so an employee with no primary position, a deleted position, or a unit
            // outside the framework or inactive still appears, with those columns empty.
            Add(new F7Query("outofposition", "HM_Employees.EM_ID", "EM_ID", EmployeeTable, "HM_Employees.Status = 2", "ORG_Unit.Code", "HM_Employees.Code",
                EmployeeFields()));
            // Inner joins drop jobs that have no category or job system; the null arguments leave
            // no extra filter and no unit-code range.
            Add(new F7Query("job", "ORG_Job.ID", "ID", "ORG_Job JOIN ORG_JobCategory ON ORG_JobCategory.ID = ORG_Job.JobCategoryID"
                + " JOIN JobSystem ON JobSystem.JobSystemID = ORG_JobCategory.JobSystemID", null, null, "JobSystem.JobSystemName, ORG_JobCategory.Name, ORG_Job.Name",
                F7Field.Text("ORG_Job", "Name", "Name", R("职务名称")),
                F7Field.Text("ORG_JobCategory", "Name", "CategoryName", R("职务类别")),
                F7Field.Text("JobSystem", "JobSystemName", "JobSystemName", R("职务体系"))));
            Add(new F7Query("jobcategory", "ORG_JobCategory.ID", "ID", "ORG_JobCategory JOIN JobSystem ON JobSystem.JobSystemID = ORG_JobCategory.JobSystemID",
                null, null, "JobSystem.JobSystemName, ORG_JobCategory.Name",
                F7Field.Text("ORG_JobCategory", "Name", "Name", R("职务类别")),
                F7Field.Text("JobSystem", "JobSystemName", "JobSystemName", R("职务体系"))));
            // Grades sort by job system, then Index_, which is exposed as GradeIndex and compared
            // as a number.
            Add(new F7Query("grade", "ORG_JobGrade.ID", "ID", "ORG_JobGrade JOIN JobSystem ON JobSystem.JobSystemID = ORG_JobGrade.PositionSystemKey",
                null, null, "JobSystem.JobSystemName, ORG_JobGrade.Index_",
                F7Field.Text("ORG_JobGrade", "Name", "Name", R("职等")),
                new F7Field("ORG_JobGrade", "Index_", "GradeIndex", R("等级"), true, "number"),
                F7Field.Text("JobSystem", "JobSystemName", "JobSystemName", R("职务体系"))));
            // The level is a left join, so a speciality with no level still appears with an empty
            // level name; a category is required.
            Add(new F7Query("speciality", "HM_EM_Speciality.ID", "ID", "HM_EM_Speciality"
                + " JOIN HM_EM_Speciality_Category ON HM_EM_Speciality_Category.ID = HM_EM_Speciality.CategoryID"
                + " LEFT JOIN HM_EM_Speciality_Level ON HM_EM_Speciality_Level.ID = HM_EM_Speciality.LevelID",
                null, null, "HM_EM_Speciality_Category.Name, HM_EM_Speciality.Name",
                F7Field.Text("HM_EM_Speciality", "Name", "Name", R("职称")),
                F7Field.Text("HM_EM_Speciality_Category", "Name", "CategoryName", R("职称类别")),
                F7Field.Text("HM_EM_Speciality_Level", "Name", "LevelName", R("职称级别"))));
            Add(new F7Query("specialitycategory", "HM_EM_Speciality_Category.ID", "ID", "HM_EM_Speciality_Category", null, null, "HM_EM_Speciality_Category.Name",
                F7Field.Text("HM_EM_Speciality_Category", "Name", "Name", R("职称类别"))));
            Add(new F7Query("specialitylevel", "HM_EM_Speciality_Level.ID", "ID", "HM_EM_Speciality_Level", null, null, "HM_EM_Speciality_Level.Name",
                F7Field.Text("HM_EM_Speciality_Level", "Name", "Name", R("职称级别"))));
            // The key is FieldValue itself rather than an ID, and the Text_ column is shown as
            // Name.
            Add(new F7Query("emptype", "HM_EM_EmployeeType.FieldValue", "FieldValue", "HM_EM_EmployeeType", null, null, "HM_EM_EmployeeType.FieldValue",
                F7Field.Text("HM_EM_EmployeeType", "Text_", "Name", R("员工类别"))));
            // Restricts base items to the class given by DimissionReason.ClassID, embedded as a
            // quoted literal.
            Add(BaseItemQuery("dimissionreason", "HR_Base_Item.FClassID = '" + Kingdee.ERP.HRMS.Base.Workflow.DimissionReason.ClassID + "'", R("离职原因")));
            // These three types share a base-item query with no fixed class filter; WithParam
            // binds the Class parameter mode to HR_Base_Item.FClassID.
            Add(BaseItemQuery("hrbaseitem", null, R("名称")).WithParam(F7ParamMode.Class, "HR_Base_Item.FClassID"));
            Add(BaseItemQuery("pubcode", null, R("名称")).WithParam(F7ParamMode.Class, "HR_Base_Item.FClassID"));
            Add(BaseItemQuery("customprevisetype", null, R("名称")).WithParam(F7ParamMode.Class, "HR_Base_Item.FClassID"));
            // Contracts join their category item under the alias hi; the Number parameter mode
            // binds to hi.FNumber, and CategoryID is fetched without being shown.
            Add(new F7Query("workcontract", "HM_EM_ContractInfo.ContractID", "ContractID",
                "HM_EM_ContractInfo JOIN HR_Base_Item hi ON hi.FItemID = HM_EM_ContractInfo.CategoryID", null, null, "hi.FNumber, HM_EM_ContractInfo.Name",
                F7Field.Text("HM_EM_ContractInfo", "Name", "Name", R("合同名称")),
                F7Field.Text("hi", "FName", "CategoryName", R("合同类别")),
                new F7Field("HM_EM_ContractInfo", "Expiration", "Expiration", R("期限（月）"), true, "number"),
                F7Field.Hidden("HM_EM_ContractInfo", "CategoryID", "CategoryID")).WithParam(F7ParamMode.Number, "hi.FNumber"));
            // The lower-case alias hrms_tablecategories is the table name that the hidden
            // categoryid field refers to.
            Add(new F7Query("table", "HRMS_Tables.ID", "ID",
                "HRMS_Tables JOIN HRMS_TableCategories hrms_tablecategories ON hrms_tablecategories.Category = HRMS_Tables.Category",
                null, null, "HRMS_Tables.Name",
                F7Field.Text("HRMS_Tables", "Name", "Name", R("表名称")),
                F7Field.Text("HRMS_Tables", "sys_table_name", "sys_table_name", R("数据库表")),
                F7Field.Hidden("hrms_tablecategories", "ID", "categoryid")));
            // Both objective types get separate but identical queries; ORG_Unit here is the raw
            // table joined on PerformerID, not the filtered UnitTable.
            Add(ObjectiveQuery("unitobjective"));
            Add(ObjectiveQuery("employeeobjective"));
            // Periods sort by code and then end date, both descending; the two date fields are
            // compared as dates.
            Add(new F7Query("gatherperiod", "AP_GatherPeriods.FID", "FID", "AP_GatherPeriods", null, null, "AP_GatherPeriods.FCode DESC, AP_GatherPeriods.FEndDate DESC",
                F7Field.Text("AP_GatherPeriods", "FCode", "FCode", R("代码")),
                F7Field.Text("AP_GatherPeriods", "FName", "FName", R("考核周期")),
                new F7Field("AP_GatherPeriods", "FStartDate", "FStartDate", R("开始日期"), true, "date"),
                new F7Field("AP_GatherPeriods", "FEndDate", "FEndDate", R("结束日期"), true, "date")));
            // Each listed type gets its own query object over AP_Solution, aliased AP_Solution.
            foreach (string type in new string[] { "appraisalsolution", "appraisalhistorysolution", "activitysolution" })
            {
                Add(SolutionQuery(type, "AP_Solution"));
            }
            // These types alias the same AP_Solution table as HistoryPeriodSolution, so their
            // field table names differ from those above.
            foreach (string type in new string[] { "historyperiodsolution", "notedirectlyperiod" })
            {
                Add(SolutionQuery(type, "HistoryPeriodSolution"));
            }
            // Management periods in FSequence order, under the alias T2.
            Add(new F7Query("myplanperiod", "T2.FID", "FID", "hm_em_manageintervalcode T2", null, null, "T2.FSequence",
                F7Field.Text("T2", "FName", "FName", R("期间"))));
            // The raw ORG_Unit table is joined through the activity so that ORG_Unit.Code can
            // serve as the range; the newest activities sort first.
            Add(new F7Query("trainactivityclass", "HR_TR_TrainActivityClass.ID", "ID", "HR_TR_TrainActivityClass"
                + " JOIN HR_TR_TrainActivity ON HR_TR_TrainActivity.ID = HR_TR_TrainActivityClass.ActivityID"
                + " JOIN ORG_Unit ON ORG_Unit.ID = HR_TR_TrainActivity.UnitID", null, "ORG_Unit.Code", "HR_TR_TrainActivity.CreateDate DESC, HR_TR_TrainActivityClass.Name",
                F7Field.Text("HR_TR_TrainActivityClass", "Name", "Name", R("培训课程")),
                F7Field.Text("HR_TR_TrainActivity", "Name", "ActivityName", R("培训活动")),
                F7Field.Hidden("HR_TR_TrainActivityClass", "ActivityID", "ActivityID")));
            // Each training code list is a base-item query fixed to the class given by its GUID
            // literal.
            Add(TrainCodeQuery("classtype", "D2EE548F-2598-4007-BB8C-17F1BADCF344", R("课程性质")));
            Add(TrainCodeQuery("traintype", "6CAFD403-E4FF-4369-B6B2-88151C509438", R("培训类别")));
            Add(TrainCodeQuery("teacherlevel", "972C96C5-830D-4145-BFB2-A926C83DAB23", R("讲师级别")));
            // The inner join drops pay items that have no category; gz_salary_item below uses a
            // left join and keeps them.
            Add(new F7Query("salary_item", "HR_PL_PayItem.FID", "FID",
                "HR_PL_PayItem JOIN HR_PL_PayItemCategory ON HR_PL_PayItemCategory.FID = HR_PL_PayItem.FCategoryID", null, null, "HR_PL_PayItem.FCode",
                PayItemFields()));
            Add(new F7Query("gz_salary_item", "HR_PL_PayItem.FID", "FID",
                "HR_PL_PayItem LEFT JOIN HR_PL_PayItemCategory ON HR_PL_PayItemCategory.FID = HR_PL_PayItem.FCategoryID", null, null, "HR_PL_PayItem.FCode",
                PayItemFields()));
            Add(new F7Query("salary_point_item", "HR_PL_SalaryPointItem.FID", "FID", "HR_PL_SalaryPointItem", null, null, "HR_PL_SalaryPointItem.FCode",
                F7Field.Text("HR_PL_SalaryPointItem", "FCode", "FCode", R("代码")),
                F7Field.Text("HR_PL_SalaryPointItem", "FName", "FName", R("薪点项目"))));
            // Salary point data are listed with their parent item and sorted by item code, then
            // data name; FValue compares as a number.
            Add(new F7Query("salary_dot_data", "HR_PL_SPointItemData.FID", "FID",
                "HR_PL_SPointItemData JOIN HR_PL_SalaryPointItem ON HR_PL_SalaryPointItem.FID = HR_PL_SPointItemData.FSPItemID", null, null,
                "HR_PL_SalaryPointItem.FCode, HR_PL_SPointItemData.FName",
                F7Field.Text("HR_PL_SPointItemData", "FName", "FName", R("薪点数据")),
                new F7Field("HR_PL_SPointItemData", "FValue", "FValue", R("值"), true, "number"),
                F7Field.Text("HR_PL_SalaryPointItem", "FName", "ItemName", R("薪点项目"))));
            Add(new F7Query("outerlinkman", "HR_TR_OuterLinkman.ID", "ID", "HR_TR_OuterLinkman", null, null, "HR_TR_OuterLinkman.Name",
                F7Field.Text("HR_TR_OuterLinkman", "Name", "Name", R("姓名")),
                F7Field.Text("HR_TR_OuterLinkman", "Company", "Company", R("单位")),
                F7Field.Text("HR_TR_OuterLinkman", "Telephone", "Telephone", R("电话")),
                F7Field.Text("HR_TR_OuterLinkman", "EMail", "EMail", R("电子邮件"))));
            // Recruit activities are keyed by ra.ID; the plan is required and the position is
            // optional through a left join.
            Add(new F7Query("planposition", "ra.ID", "ID", "RC_RecruitActivity ra JOIN RC_RecruitPlan rp ON rp.ID = ra.RecruitPlanID"
                + " LEFT JOIN ORG_Position ON ORG_Position.ID = ra.PositionID", null, null, "rp.Name, ra.Name",
                F7Field.Text("ra", "Name", "Name", R("应聘职位")),
                F7Field.Text("ORG_Position", "Name", "PositionName", R("职位")),
                F7Field.Text("rp", "Name", "PlanName", R("招聘计划"))));
        }

        private static string R(string text)
        {
            return HRResource.GetResource(text, string.Empty);
        }

        private void Add(F7Query query)
        {
            // Keyed by the query's Type, so adding the same type twice keeps the last one.
            kinds[query.Type] = query;
        }

        /// <summary>职员类F7的字段（姓名、代码、部门、职位，部门全称缺省不显示；主职位ID只取数）</summary>
        internal static F7Field[] EmployeeFields()
        {
            // A new array is returned on each call, so each employee query gets its own.
            // UnitFullName comes from UnitTable, which joins with _ the names of same-framework
            // units whose code equals, or is a dotted prefix of, the unit's code, ordered by code:
            // units 01, 01.02 and 01.02.03 named A, B and C give A_B_C. The field is not shown by
            // default.
            return new F7Field[]
            {
                F7Field.Text("HM_Employees", "Name", "Name", R("姓名")),
                F7Field.Text("HM_Employees", "Code", "EMPLOYEECODE", R("职员代码")),
                F7Field.Text("ORG_Unit", "Name", "UnitName", R("所在部门")),
                F7Field.Text("ORG_Position", "Name", "PositionName", R("职位")),
                new F7Field("ORG_Unit", "FullName", "UnitFullName", R("部门全称"), false, "string"),
                F7Field.Hidden("ORG_Position", "ID", "PositionID")
            };
        }

        private static F7Query BaseItemQuery(string type, string where, string nameText)
        {
            // where may be null, which leaves no fixed class filter; items sort by FNumber.
            return new F7Query(type, "HR_Base_Item.FItemID", "FItemID", "HR_Base_Item", where, null, "HR_Base_Item.FNumber",
                F7Field.Text("HR_Base_Item", "FNumber", "FNumber", R("代码")),
                F7Field.Text("HR_Base_Item", "FName", "FName", nameText));
        }

        private static F7Query ObjectiveQuery(string type)
        {
            // Objectives sort by FLevel, then content; ObjectiveCategoryID, FParentID and FLevel
            // are fetched but not shown.
            return new F7Query(type, "AP_Objective.ID", "ID", "AP_Objective"
                + " LEFT JOIN AP_ObjectiveCategory ON AP_ObjectiveCategory.ID = AP_Objective.ObjectiveCategoryID"
                + " LEFT JOIN ORG_Unit ON ORG_Unit.ID = AP_Objective.PerformerID"
                + " LEFT JOIN AP_ObjectiveEssentiality D ON D.ObjectiveID = AP_Objective.ID", null, null, "AP_Objective.FLevel, AP_Objective.Content",
                F7Field.Text("AP_Objective", "Content", "Content", R("目标")),
                F7Field.Text("AP_Objective", "Comment", "Comment", R("说明")),
                new F7Field("AP_Objective", "ObjectiveWeight", "ObjectiveWeight", R("权重"), true, "number"),
                F7Field.Text("AP_ObjectiveCategory", "Name", "CategoryName", R("目标类别")),
                F7Field.Hidden("AP_Objective", "ObjectiveCategoryID", "ObjectiveCategoryID"),
                F7Field.Hidden("AP_Objective", "FParentID", "FParentID"),
                F7Field.Hidden("AP_Objective", "FLevel", "FLevel"));
        }

        private static F7Query SolutionQuery(string type, string alias)
        {
            // alias names the AP_Solution table in the SQL; the key is returned as SolutionID, and
            // the period table T3 sorts by code descending.
            return new F7Query(type, alias + ".FID", "SolutionID", "AP_Solution " + alias + " JOIN AP_GatherPeriods T3 ON T3.FID = " + alias + ".FGatherPeriodID",
                null, null, "T3.FCode DESC, " + alias + ".FName",
                F7Field.Text(alias, "FName", "FName", R("考核方案")),
                F7Field.Text("T3", "FName", "PeriodName", R("考核周期")),
                F7Field.Hidden(alias, "FGatherPeriodID", "FGatherPeriodID"));
        }

        private static F7Query TrainCodeQuery(string type, string classId, string nameText)
        {
            // The inner select renames FClassID to FItemClassID under the alias T2, and the filter
            // compares it with classId as a quoted literal.
            return new F7Query(type, "T2.FItemID", "FItemID", "(SELECT FItemID, FClassID AS FItemClassID, FNumber, FName FROM HR_Base_Item) T2",
                "T2.FItemClassID = '" + classId + "'", null, "T2.FNumber",
                F7Field.Text("T2", "FNumber", "FNumber", R("代码")),
                F7Field.Text("T2", "FName", "FName", nameText));
        }

        private static F7Field[] PayItemFields()
        {
            // A new array on each call serves both pay item types.
            return new F7Field[]
            {
                F7Field.Text("HR_PL_PayItem", "FCode", "FCode", R("代码")),
                F7Field.Text("HR_PL_PayItem", "FName", "FName", R("薪酬项目")),
                F7Field.Text("HR_PL_PayItemCategory", "FName", "CategoryName", R("项目类别"))
            };
        }

        /// <summary>
        /// 该类型的F7查询：职员、职位、组织单元、离退休职员为各自的类，登记的类型为其查询，其它为基础资料代码表（F7Item，表名为类型）
        /// </summary>
        public IF7Manager GetF7Search(string type)
        {
            // Null becomes empty, and the type is trimmed and lower-cased, so " Employee " selects
            // F7Employee. These four cases return a fresh instance each time and bypass the
            // dictionary.
            switch ((type ?? string.Empty).Trim().ToLower())
            {
                case "employee":
                    return new F7Employee();
                case "position":
                    return new F7Position();
                case "orgunit":
                    return new F7OrgUnit();
                case "reengage":
                    return new F7ReEngage();
            }
            // GetKind trims the type and the dictionary ignores case, which matches the switch's
            // normalisation; a registered type returns the shared instance, not a copy.
            F7Query kind = GetKind(type);
            if (kind != null)
            {
                return kind;
            }
            // Any other name, including null or empty, becomes a code table named by the untrimmed
            // type; a table that does not exist gives an F7Item with no fields.
            F7Item item = new F7Item();
            item.TableName = type;
            return item;
        }

        /// <summary>登记的类型的查询，未登记时为null</summary>
        internal F7Query GetKind(string type)
        {
            F7Query kind;
            // A null type returns null instead of reaching TryGetValue.
            return type != null && kinds.TryGetValue(type.Trim(), out kind) ? kind : null;
        }
    }
}
