/*
 * Turns a saved report-schema XML document into SQL text pieces kept in a per-report session
 * object, and maps report names to the relative addresses of each report's page and filter page.
 * SetReportSession reads the Select, Order, Advance and StatMode nodes, builds comma-joined select
 * and order lists, gets the where clause from SchemaConvert.GetSqlWhere, and passes the filled
 * SchemaSession to SchemaSessionFactory.Instance under the lower-cased report name. GetReportUrl
 * and GetFilterUrl are separate string lookups keyed by exact, case-sensitive report names, and
 * share no state with the session step or with each other.
 */
using System;
using System.Xml;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS;

namespace HRWebUI.Report
{
    /// <summary>
    /// Every member shown is static and the class declares no fields, so each call works only from
    /// its arguments and from the objects it creates or is handed.
    /// </summary>
    public class SchemeUrl
    {
        /// <summary>
        /// Builds a new SchemaSession from one schema document and saves it for the given report
        /// name. Its preconditions: reportname must not be null, because it is lower-cased; the
        /// document must contain an Advance node, because that node is read without a null check;
        /// and every Select Field needs tableName, sysName and showName attributes, and every Order
        /// Field needs tableName, sysName and sort. XmlAttributeCollection's string indexer returns
        /// null for a missing name, so a missing attribute raises a NullReferenceException partway
        /// through, before anything is saved.
        /// </summary>
        public static void SetReportSession(XmlDocument reportdoc, string reportname)
        {
            // The four SQL pieces start as empty strings. The two loops below test for the empty
            // string to decide whether a comma is needed, so these starting values must stay
            // empty.
            string sqlSelect = "";
            string sqlWhere = "";
            string sqlOrder = "";
            string sqlWhereAdvace = "";


            // A fresh session object is made on every call. The whole parsed document is attached
            // to it alongside the SQL pieces derived below.
            SchemaSession schemasession = new SchemaSession();
            schemasession.SchemaContent = reportdoc;

            // The leading "//" matches a Schema element at any depth. Field nodes come back in
            // document order, and that order becomes the column order of the select list and the
            // key order of the order list. When nothing matches, the list is empty, the loop body
            // never runs and the piece stays "".
            XmlNodeList selectNodes = reportdoc.SelectNodes("//Schema/Select/Field");
            XmlNodeList whereNodes = reportdoc.SelectNodes("//Schema/Where/Field");
            XmlNodeList orderNodes = reportdoc.SelectNodes("//Schema/Order/Field");
            // SelectSingleNode returns null when the path matches nothing, so a document without
            // an Advance element fails at the InnerXml/InnerText read further down. StatMode, by
            // contrast, is optional and is checked for null before use.
            XmlNode advanceNode = reportdoc.SelectSingleNode("//Schema/Advance");
            XmlNode statNode = reportdoc.SelectSingleNode("//Schema/StatMode");
            foreach (XmlNode selectNode in selectNodes)
            {
                // The comma goes only before the second and later items, so the list never starts
                // or ends with a separator.
                if (sqlSelect != "")
                {
                    sqlSelect += ",";
                }
                // Each field becomes table.column plus a bracketed alias. For example, tableName
                // "e", sysName "Name" and showName "Employee Name" give "e.Name AS [Employee
                // Name]"; a second field with "e", "Age", "Age" extends this to "e.Name AS
                // [Employee Name],e.Age AS [Age]". The square brackets let a display name that
                // contains spaces work as a column alias in bracket-quoting SQL dialects. The
                // attribute values are inserted exactly as stored.
                sqlSelect += selectNode.Attributes["tableName"].Value + "." + selectNode.Attributes["sysName"].Value + " AS [" + selectNode.Attributes["showName"].Value + "]";
            }
            // The where clause is not built from the Where/Field list here. The whole document
            // goes to SchemaConvert.GetSqlWhere, and its result is stored unchanged.
            sqlWhere = SchemaConvert.GetSqlWhere(reportdoc);
            foreach (XmlNode orderNode in orderNodes)
            {
                if (sqlOrder != "")
                {
                    sqlOrder += ",";
                }
                // The sort attribute is copied verbatim after a space, so it must already hold the
                // direction word the SQL expects. For example, fields ("e","Name","asc") and
                // ("e","Age","desc") give "e.Name asc,e.Age desc". An empty sort value leaves a
                // trailing space, which SQL ignores.
                sqlOrder += orderNode.Attributes["tableName"].Value + "." + orderNode.Attributes["sysName"].Value + " " + orderNode.Attributes["sort"].Value;
            }
            // The name is lower-cased before this comparison, so any spelling of
            // AppraisalScorePersonalReport, in any case, takes the InnerXml branch. InnerXml keeps
            // child markup and entity escapes, while InnerText joins the text content with
            // entities decoded. For Advance content written as "a &lt; b", the first branch stores
            // "a &lt; b" and the second stores "a < b".
            if (reportname.ToLower() == "appraisalscorepersonalreport")
            {
                sqlWhereAdvace = advanceNode.InnerXml;
            }
            else
            {
                sqlWhereAdvace = advanceNode.InnerText;
            }

            // All four SQL pieces are placed on the session before the save call below, so the
            // object handed to the factory already carries them.
            schemasession.SqlSelect = sqlSelect;
            schemasession.SqlWhere = sqlWhere;
            schemasession.SqlOrder = sqlOrder;
            schemasession.SqlWhereAdvance = sqlWhereAdvace;

            // The key given to the factory is the lower-cased report name. Names that differ only
            // in case, such as "JXKHCX" and "jxkhcx", therefore produce the same key.
            SchemaSessionFactory.Instance.SaveSchemaSession(reportname.ToLower(), schemasession);
           // StatMode is optional. When it is absent, SqlStatistic is not assigned in this method
           // at all. When it is present, the value is set on the same schemasession reference
           // after the SaveSchemaSession call above.
           if (statNode!=null)
            {
                // Unlike the Advance check, this comparison uses the name as passed and is
                // case-sensitive. Only the exact spelling "AppraisalLevelStatistics" keeps
                // StatMode's inner markup; "appraisallevelstatistics" in lower case takes the
                // InnerText branch.
                if (reportname == "AppraisalLevelStatistics")
                {
                    schemasession.SqlStatistic = statNode.InnerXml;
                }
                else
                {
                    schemasession.SqlStatistic = statNode.InnerText;
                }
            }
        }

        /// <summary>
        /// Maps an XML-escaped comparison operator to the plain operator text, for example
        /// "&amp;lt;=" to "&lt;=" and "&amp;lt;&amp;gt;" to "&lt;&gt;". Only whole-string exact
        /// matches are converted, so " &amp;gt;" with a leading space, "=", "like" or an already
        /// plain "&lt;" all fall to the default branch and come back unchanged. A null argument
        /// also reaches the default branch and is returned as null.
        /// </summary>
        private static string CovertCompareStr(string compareStr)
        {
            string returnCompare = "";
            switch (compareStr)
            {
                case "&lt;&gt;":
                    returnCompare = "<>";
                    break;
                case "&gt;":
                    returnCompare = ">";
                    break;
                case "&gt;=":
                    returnCompare = ">=";
                    break;
                case "&lt;":
                    returnCompare = "<";
                    break;
                case "&lt;=":
                    returnCompare = "<=";
                    break;
                default:
                    returnCompare = compareStr;
                    break;
            }
            return returnCompare;
        }

        /// <summary>
        /// Returns the relative address of the page that displays a report for a saved scheme. The
        /// switch is exact and case-sensitive. An unknown name returns null, while the two PAI
        /// entries that are known but have no page return "", so callers can tell those two
        /// outcomes apart. schemeid is concatenated as given, and a null schemeid becomes empty
        /// text under C# string concatenation. For example, ("KHGCKZ", "42") gives
        /// "../Appraisal/ProcessControlReport.aspx?ExamType=0&amp;SchemaId=42&amp;type=KHGCKZ".
        /// </summary>
        public static string GetReportUrl(string reportname, string schemeid)
        {
            string rtnUrl = "";
            switch (reportname)
            {
                // Most cases follow one pattern: a page address, the scheme id under a SchemaId or
                // schemaId key, and type set back to the report name. The key casing differs from
                // case to case, and each one is kept exactly as written.
                case "CompetencyDetailReport":
                    rtnUrl = "../CMPManage/CompetencyDetailReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "CompetencyStatisticReport":
                    rtnUrl = "../CMPManage/CompetencyStatisticReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "CompetencyMatchReport":
                    rtnUrl = "../CMPManage/CompetencyMatchReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                //绩效管理      
                case "YWMB":
                    // YWMB and UNITYWMB point at the same page and differ only in examtype, 0
                    // versus 1. ZZKHGCKZ/KHGCKZ and ZZJXKHCX/JXKHCX are built the same way, with
                    // ExamType 1 and 0.
                    rtnUrl = "../Appraisal/ObjectiveReport.aspx?displayback=false&examtype=0&schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "UNITYWMB":
                    rtnUrl = "../Appraisal/ObjectiveReport.aspx?displayback=false&examtype=1&schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "AppraisalInterviewTrackReport":
                    rtnUrl = "../Appraisal/AppraisalInterviewTrackReport.aspx?ExamType=0&SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "YGKHFACX":
                    rtnUrl = "../Appraisal/EmployeeSolutions.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "GCGLNEW":
                    rtnUrl = "../MyPlan/MyPlanProcessView.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "ZZKHGCKZ":
                    rtnUrl = "../Appraisal/ProcessControlReport.aspx?ExamType=1&SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "KHGCKZ":
                    rtnUrl = "../Appraisal/ProcessControlReport.aspx?ExamType=0&SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "AppraisalScorePersonalReport":
                    rtnUrl = "../Appraisal/AppraisalScorePersonalReport.aspx?ExamType=0&SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "AppraisalLevelStatistics":
                    rtnUrl = "../Appraisal/AppraisalLevelStatisticsReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "ZZJXKHCX":
                    rtnUrl = "../Appraisal/AppraisalReport.aspx?displayback=false&ExamType=1&schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "JXKHCX":
                    rtnUrl = "../Appraisal/AppraisalReport.aspx?displayback=false&ExamType=0&schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "ZY360PJCJ":
                    rtnUrl = "../Appraisal/EmpSurveyReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "YWMBKHJG":
                    rtnUrl = "../Appraisal/ObjectiveDetailReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "YGGZZZWCD":
                    rtnUrl = "../Appraisal/EmployeeDutyDetailReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "ZWGZZZWCDBB":
                    rtnUrl = "../Appraisal/PositionFinishDetailReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "EmpSurveyStatisticReport":
                    rtnUrl = "../Appraisal/EmpSurveyStatisticReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "HRPlanRpt":
                    rtnUrl = "../Report/HRPlanReport_Default.aspx?schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "GroupHRStat":
                    rtnUrl = "../Report/GroupHRStat.aspx?schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "UnitMonthlyEmpAmountRpt":
                    rtnUrl = "../Report/UnitMonthlyEmpAmount_Default.aspx?schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "CurrUnitEmpAmountRpt":
                    rtnUrl = "../Report/EmpAmountStat_Default.aspx?schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "EmpCountByWeight":
                    rtnUrl = "../Report/EmpCountByWeightRpt_Default.aspx?schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "PositionSettingForUnitInfo":
                    rtnUrl = "../Report/PositionSettingForUnitInfo.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "PositionSettingForPositionInfo":
                    rtnUrl = "../Report/PositionSettingForPositionInfo.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;

                //人事管理
                case "EmpBaseInfoRpt":
                    rtnUrl = "../Report/HRBaseInfoReport_Default.aspx?schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "EmpNewInfoRpt":
                    rtnUrl = "../Report/HRNewEmployeeInfoReport_Default.aspx?schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "EmpDimissionInfoRpt":
                    rtnUrl = "../Report/HRDimissionEmployeeInfoReport_Default.aspx?schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "EmpStatusChangeInfo":
                    rtnUrl = "../Report/EmpStatusChangeInfo_Default.aspx?schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "EmpRedeployInfo":
                    rtnUrl = "../Report/EmpRedeployInfo_Default.aspx?schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "EmpChangeStatisticInfo":
                    rtnUrl = "../Report/EmpChangeStatisticReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "EmployeeDetailInfo":
                    rtnUrl = "../Report/EmployeeDetailInfoStat.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "CustomEmpDetailInfo":
                    rtnUrl = "../Report/CustomEmpDetailInfo.aspx?schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "EmpContractReport":
                    rtnUrl = "../Report/EmpContractReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                //招聘管理
                case "RecruitReport":
                    rtnUrl = "../RCManage/RecruitReport.aspx?schemaId=" + schemeid + "&type=" + reportname;
                    break;
                //培训管理
                case "TrainClassReport":
                    rtnUrl = "../TRManage/TrainClassReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "TrainChannelTeacher":
                    rtnUrl = "../TRManage/TrainChannelTeacherReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "RequirementReport":
                    rtnUrl = "../TRManage/TrainRequirementReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "TrainActivityClassReport":
                    rtnUrl = "../TRManage/TrainActivityClassReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "TrainningNoteReport":
                    rtnUrl = "../TRManage/TrainNoteReport.aspx?menutype=report&schemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "TrainClassPlanAndCostReport":
                    rtnUrl = "../TRManage/TrainClassPlanAndCostReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                //考勤管理
                case "KQTJBB":
                    rtnUrl = "../Attendance/AttendanceDetailReport.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                //薪酬管理
                case "SLPointSTDetail":
                    rtnUrl = "../SLSystem/SLPointSTDetailRpt.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "SLRptDefGradeDetail":
                    rtnUrl = "../SLSystem/SLDefGradeDetailRpt.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "SLRptDefValueDetail":
                    rtnUrl = "../SLSystem/SLDefValueDetailRpt.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "SLRptDefValueStatistic":
                    rtnUrl = "../SLSystem/SLDefValueStatisticRpt.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "DPADetail":
                    rtnUrl = "../DPASystem/DPAPaymentDetailRpt.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                //员工关系管理
                case "INSWBRPT":
                    rtnUrl = "../INSSystem/INSWBRptVList.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "INSAccountMouthRecRPT":
                    rtnUrl = "../INSSystem/INSAccountMonthRecRpt.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "INSAccountDetailRPT":
                    rtnUrl = "../INSSystem/INSAccountDetailRecRpt.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "INSAccountItemMonthRecRPT":
                    rtnUrl = "../INSSystem/INSAccountItemMonthRecRpt.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "INSTypeMonthRecRPT":
                    rtnUrl = "../INSSystem/INSTypeMonthRecRpt.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "INSItemMonthRecRPT":
                    rtnUrl = "../INSSystem/INSItemMonthRecRpt.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "TGFX":
                    // This is the only case that passes the scheme id under RptID, and it adds no
                    // type parameter.
                    rtnUrl = "../Report/StatAnalysisRptDetail.aspx?RptID=" + schemeid;
                    break;
                case "TRMReport":
                    rtnUrl = "../RCManage/TRMPhaseList.aspx?schemaId=" + schemeid + "&type=" + reportname;
                    break;
                //薪酬管理
                case "gzt":
                    // The ukdweb entries ignore schemeid entirely. The address depends only on the
                    // report name, and where a type parameter is present its value repeats the
                    // case label.
                    rtnUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=gzt";
                    break;
                case "gzffb":
                    rtnUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=gzffb";
                    break;
                case "gzhzb":
                    rtnUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=gzhzb";
                    break;
                case "gztjb":
                    rtnUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=gztjb";
                    break;
                case "yhdfb":
                    rtnUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=yhdfb";
                    break;
                case "zytzb":
                    rtnUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=zytzb";
                    break;
                case "zytzhzb":
                    rtnUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=zytzhzb";
                    break;
                case "MONEYRPT":
                    // The braces token "{PaClsTypeID}" is returned as literal text. Nothing in
                    // this method substitutes a value for it.
                    rtnUrl = "../ukdweb/M_PA/PaRptFilter.asp?FilterType=MONEYRPT&ClsID={PaClsTypeID}";
                    break;
                case "PLOTRPT":
                    rtnUrl = "../ukdweb/M_PA/PaRptFilter.asp?FilterType=PLOTRPT&ClsID={PaClsTypeID}";
                    break;
                case "grsds":
                    rtnUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=grsds";
                    break;
                case "EMPANALYSE":
                    rtnUrl = "../ukdweb/M_PA/PaRptFilter.asp?FilterType=EMPANALYSE&ClsID={PaClsTypeID}";
                    break;
                case "PAINLGLFX":
                    rtnUrl = "../ukdweb/M_PA/PaAgeRptFilter.asp";
                    break;
                case "PAIUnitGradeRpt":
                    // These two names are known but map to the empty string, not to null. Their
                    // pages are reached through GetFilterUrl instead.
                    rtnUrl = "";
                    break;
                case "PAIEmployeePropRpt":
                    rtnUrl = "";
                    break;
                case "ReserveHumanBaseInfo":
                    rtnUrl = "../Report/ReserveHumanBaseInfo.aspx?SchemaId=" + schemeid + "&type=" + reportname;
                    break;
                case "gzsh":
                    rtnUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=gzsh";
                    break;
                default:
                    // An unknown name leaves the method here with null, skipping the shared return
                    // of rtnUrl below.
                    return null;
            }
            return rtnUrl;
        }
        /// <summary>
        /// Returns the relative address of the filter page shown before a report runs, keyed by
        /// exact, case-sensitive name. Unlike GetReportUrl, an unknown name yields "" rather than
        /// null, and no scheme id is involved. The key sets of the two lookups differ. TGFX and
        /// TRMReport have no entry here and get "", while PAISalaryClassStatRpt has an entry here
        /// but none in GetReportUrl, where it returns null.
        /// </summary>
        public static string GetFilterUrl(string reportname)
        {
            string filterUrl = "";
            switch (reportname)
            {
                case "CompetencyDetailReport":
                    // Most entries open ReportFilter.aspx with Type set to the report name, plus
                    // optional xmlpath, advance and ShowTabs values. They also carry path, the
                    // report page, and usually URL, a WebReport_Main.aspx address whose ReportType
                    // number differs by module group: 7 here, 2 for appraisal and personnel, 4 for
                    // training, 5 for attendance and 8 for ReserveHumanBaseInfo.
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=CompetencyDetailReport&xmlpath=../XML/CompetencyDetailReportXml.xml&path=../CMPManage/CompetencyDetailReport.aspx&URL=../Report/WebReport_Main.aspx?ReportType=7";
                    break;
                case "CompetencyStatisticReport":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=CompetencyStatisticReport&xmlpath=../XML/CompetencyStatisticXml.xml&path=../CMPManage/CompetencyStatisticReport.aspx&ShowTabs=1&URL=../Report/WebReport_Main.aspx?ReportType=7";
                    break;
                case "CompetencyMatchReport":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=CompetencyMatchReport&xmlpath=../XML/CompetencyMatchReport.xml&path=../CMPManage/CompetencyMatchReport.aspx&URL=../Report/WebReport_Main.aspx?ReportType=7";
                    break;
                //绩效管理
                case "YWMB":
                    // The path and URL values are not encoded, so a standard query parser splits
                    // them at each '&' but keeps the '?' inside a value. This string yields path
                    // "../Appraisal/ObjectiveReport.aspx?examtype=0", URL
                    // "../Report/WebReport_Main.aspx?ReportType=2" and advance "emp" as separate
                    // parameters.
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=YWMB&xmlpath=../XML/ObjectiveReport.xml&advance=emp&path=../Appraisal/ObjectiveReport.aspx?examtype=0&URL=../Report/WebReport_Main.aspx?ReportType=2";
                    break;
                case "UNITYWMB":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=UNITYWMB&xmlpath=../XML/ObjectiveReportUnit.xml&advance=unit&path=../Appraisal/ObjectiveReport.aspx?examtype=1&URL=../Report/WebReport_Main.aspx?ReportType=2";
                    break;
                case "AppraisalInterviewTrackReport":
                    // This entry carries neither xmlpath nor URL, only Type, path with its
                    // ExamType and ShowTabs.
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=AppraisalInterviewTrackReport&path=../Appraisal/AppraisalInterviewTrackReport.aspx?ExamType=0&ShowTabs=1,2,3,4";
                    break;
                case "YGKHFACX":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=YGKHFACX&xmlpath=../XML/EmployeeSolutions.xml&path=../Appraisal/EmployeeSolutions.aspx&ShowTabs=1&URL=../Report/WebReport_Main.aspx?ReportType=2";
                    break;
                case "GCGLNEW":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=GCGLNEW&xmlpath=../XML/ProcessViewReport.xml&path=../MyPlan/MyPlanProcessView.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2";
                    break;
                case "ZZKHGCKZ":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=ZZKHGCKZ&xmlpath=../XML/ProcessControlOrgUnitReport.xml&advance=repOrgUnit&path=../Appraisal/ProcessControlReport.aspx?ExamType=1&ShowTabs=1,2,3,4,5";
                    break;
                case "KHGCKZ":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=KHGCKZ&xmlpath=../XML/ProcessControlReport.xml&advance=repPersonal&path=../Appraisal/ProcessControlReport.aspx?ExamType=0&ShowTabs=1,2,3,4,5";
                    break;
                case "AppraisalScorePersonalReport":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=AppraisalScorePersonalReport&xmlpath=../XML/AppraisalScorePersonalReport.xml&path=../Appraisal/AppraisalScorePersonalReport.aspx?ExamType=0&ShowTabs=1,2,3,4,5";
                    break;
                case "AppraisalLevelStatistics":
                    // Here URL comes before path, so after splitting at '&', URL is
                    // "../Report/WebReport_Main.aspx?ReportType=2", then path and ShowTabs
                    // "1,2,3,5" follow as their own parameters.
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=AppraisalLevelStatistics&URL=../Report/WebReport_Main.aspx?ReportType=2&path=../Appraisal/AppraisalLevelStatisticsReport.aspx&ShowTabs=1,2,3,5";
                    break;
                case "ZZJXKHCX":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=ZZJXKHCX&xmlpath=../XML/AppraisalOrgUnitReport.xml&advance=repOrgUnit&URL=../Report/WebReport_Main.aspx?ReportType=2&path=../Appraisal/AppraisalReport.aspx?ExamType=1&ShowTabs=1,2,3,4,5";
                    break;
                case "JXKHCX":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=JXKHCX&xmlpath=../XML/AppraisalReport.xml&advance=repPersonal&URL=../Report/WebReport_Main.aspx?ReportType=2&path=../Appraisal/AppraisalReport.aspx?ExamType=0&ShowTabs=1,2,3,4,5";
                    break;
                case "ZY360PJCJ":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=ZY360PJCJ&xmlpath=../XML/EmpSurvey.xml&path=../Appraisal/EmpSurveyReport.aspx&ShowTabs=1&URL=../Report/WebReport_Main.aspx?ReportType=2";
                    break;
                case "YWMBKHJG":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=YWMBKHJG&xmlpath=../XML/ObjectiveFinishDetail.xml&advance=showhistory&path=../Appraisal/ObjectiveDetailReport.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2";
                    break;
                case "YGGZZZWCD":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=YGGZZZWCD&xmlpath=../XML/EmployeeDutyDetail.xml&advance=showhistory&path=../Appraisal/EmployeeDutyDetailReport.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2";
                    break;
                case "ZWGZZZWCDBB":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=ZWGZZZWCDBB&xmlpath=../XML/PositionFinishDetail.xml&path=../Appraisal/PositionFinishDetailReport.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2";
                    break;
                case "EmpSurveyStatisticReport":                                                                      
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=EmpSurveyStatisticReport&xmlpath=../XML/EmpSurveyStatisticXML.xml&path=../Appraisal/EmpSurveyStatisticReport.aspx&ShowTabs=1,2,3,4&URL=../Report/WebReport_Main.aspx?ReportType=2";
                    break;
                case "HRPlanRpt":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=HRPlanRpt&path=../Report/HRPlanReport_Default.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1";
                    break;
                case "GroupHRStat":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=GroupHRStat&path=../Report/GroupHRStat.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1,2";
                    break;
                case "UnitMonthlyEmpAmountRpt":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=UnitMonthlyEmpAmountRpt&path=../Report/UnitMonthlyEmpAmount_Default.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1";
                    break;
                case "CurrUnitEmpAmountRpt":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=CurrUnitEmpAmountRpt&path=../Report/EmpAmountStat_Default.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1,5";
                    break;
                case "EmpCountByWeight":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=EmpCountByWeight&path=../Report/EmpCountByWeightRpt_Default.aspx&advance=weight&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1";
                    break;
                case "PositionSettingForUnitInfo":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=PositionSettingForUnitInfo&path=../Report/PositionSettingForUnitInfo.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1,5";
                    break;
                case "PositionSettingForPositionInfo":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=PositionSettingForPositionInfo&path=../Report/PositionSettingForPositionInfo.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1,5";
                    break;
                //人事管理
                case "EmpBaseInfoRpt":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=EmpBaseInfoRpt&path=../Report/HRBaseInfoReport_Default.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1,3,5";
                    break;
                case "EmpNewInfoRpt":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=EmpNewInfoRpt&path=../Report/HRNewEmployeeInfoReport_Default.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1,5";
                    break;
                case "EmpDimissionInfoRpt":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=EmpDimissionInfoRpt&path=../Report/HRDimissionEmployeeInfoReport_Default.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1,5";
                    break;
                case "EmpStatusChangeInfo":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=EmpStatusChangeInfo&path=../Report/EmpStatusChangeInfo_Default.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1,5";
                    break;
                case "EmpRedeployInfo":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=EmpRedeployInfo&path=../Report/EmpRedeployInfo_Default.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1";
                    break;
                case "EmpChangeStatisticInfo":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=EmpChangeStatisticInfo&xmlpath=../XML/EmpChangeStatistic.xml&path=../Report/EmpChangeStatisticReport.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1,5";
                    break;
                case "EmployeeDetailInfo":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=EmployeeDetailInfo&xmlpath=../XML/FilterReport.xml&path=../Report/EmployeeDetailInfoStat.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1,2,3,4,5";
                    break;
                case "CustomEmpDetailInfo":
                    // The path value percent-encodes '?' and '=', so after decoding, path reads
                    // "../Report/CustomEmpDetailInfo.aspx?Type=CustomEmpDetailInfo" and stays a
                    // single parameter value.
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=CustomEmpDetailInfo&path=../Report/CustomEmpDetailInfo.aspx%3fType%3dCustomEmpDetailInfo&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1,2,3,4,5";
                    // The permission flag is appended after the base address, and only this report
                    // adds it.
                    filterUrl += "&IsNeedCheckPermission=true";
                    break;
                case "EmpContractReport":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=EmpContractReport&path=../Report/EmpContractReport.aspx&URL=../Report/WebReport_Main.aspx?ReportType=2&ShowTabs=1,2,3,4,5";
                    break;
                //招聘管理
                case "RecruitReport":
                    // The recruitment filter passes only Type and path, with no URL, xmlpath or
                    // ShowTabs.
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=RecruitReport&path=../RCManage/RecruitReport.aspx";
                    break;
                //培训管理
                case "TrainClassReport":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=TrainClassReport&xmlpath=../XML/TrainClassReportXml.xml&path=../TRManage/TrainClassReport.aspx&URL=../Report/WebReport_Main.aspx?ReportType=4";
                    break;
                case "TrainChannelTeacher":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=TrainChannelTeacher&xmlpath=../XML/TrainChannelTeacherXml.xml&path=../TRManage/TrainChannelTeacherReport.aspx&URL=../Report/WebReport_Main.aspx?ReportType=4";
                    break;
                case "RequirementReport":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=RequirementReport&xmlpath=../XML/TrainRequirementReport.xml&path=../TRManage/TrainRequirementReport.aspx&URL=../Report/WebReport_Main.aspx?ReportType=4";
                    break;
                case "TrainActivityClassReport":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=TrainActivityClassReport&xmlpath=../XML/TrainActivityClassReportXml.xml&path=../TRManage/TrainActivityClassReport.aspx&URL=../Report/WebReport_Main.aspx?ReportType=4";
                    break;
                case "TrainningNoteReport":
                    // The advance value "report" and the menutype=report part of path match the
                    // menutype that GetReportUrl sends to the same TrainNoteReport page.
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=TrainningNoteReport&advance=report&path=../TRManage/TrainNoteReport.aspx?menutype=report&URL=../Report/WebReport_Main.aspx?ReportType=4";
                    break;
                case "TrainClassPlanAndCostReport":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=TrainClassPlanAndCostReport&advance=report&ShowTabs=134&xmlpath=../xml/TrainClassPlanAndCostReportXml.xml&path=../TRManage/TrainClassPlanAndCostReport.aspx?URL=../Report/WebReport_Main.aspx?ReportType=4";
                    break;
                //考勤管理
                case "KQTJBB":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=KQTJBB&path=../Attendance/AttendanceDetailReport.aspx&URL=../Report/WebReport_Main.aspx?ReportType=5";
                    break;
                //薪酬管理
                case "SLPointSTDetail":
                    // The salary-system and DPA entries are returned exactly as written, including
                    // their "&amp;" text; this method does no encoding or decoding. Their ShowTabs
                    // values are written as runs of digits without commas.
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=SLPointSTDetail&amp;ShowTabs=1234&amp;path=../SLSystem/SLPointSTDetailRpt.aspx";
                    break;
                case "SLRptDefGradeDetail":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=SLRptDefGradeDetail&amp;ShowTabs=1234&amp;path=../SLSystem/SLDefGradeDetailRpt.aspx";
                    break;
                case "SLRptDefValueDetail":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=SLRptDefValueDetail&amp;ShowTabs=1234&amp;path=../SLSystem/SLDefValueDetailRpt.aspx";
                    break;
                case "SLRptDefValueStatistic":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=SLRptDefValueStatistic&amp;ShowTabs=12345&amp;path=../SLSystem/SLDefValueStatisticRpt.aspx";
                    break;
                case "DPADetail":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=DPADetail&amp;ShowTabs=1234&amp;path=../DPASystem/DPAPaymentDetailRpt.aspx";
                    break;
                //员工关系管理
                case "INSWBRPT":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=INSWBRPT&path=../INSSystem/INSWBRptVList.aspx";
                    break;
                case "INSAccountMouthRecRPT":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=INSAccountMouthRecRPT&path=../INSSystem/INSAccountMonthRecRpt.aspx";
                    break;
                case "INSAccountDetailRPT":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=INSAccountDetailRPT&path=../INSSystem/INSAccountDetailRecRpt.aspx";
                    break;
                case "INSAccountItemMonthRecRPT":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=INSAccountItemMonthRecRPT&path=../INSSystem/INSAccountItemMonthRecRpt.aspx";
                    break;
                case "INSTypeMonthRecRPT":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=INSTypeMonthRecRPT&path=../INSSystem/INSTypeMonthRecRpt.aspx";
                    break;
                case "INSItemMonthRecRPT":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=INSItemMonthRecRPT&path=../INSSystem/INSItemMonthRecRpt.aspx";
                    break;
                //薪酬管理
                case "gzt":
                    // For the ukdweb names, the filter address is identical to the one
                    // GetReportUrl returns, so both lookups give the same page for these reports.
                    filterUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=gzt";
                    break;
                case "gzffb":
                    filterUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=gzffb";
                    break;
                case "gzhzb":
                    filterUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=gzhzb";
                    break;
                case "gztjb":
                    filterUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=gztjb";
                    break;
                case "yhdfb":
                    filterUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=yhdfb";
                    break;
                case "zytzb":
                    filterUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=zytzb";
                    break;
                case "zytzhzb":
                    filterUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=zytzhzb";
                    break;
                case "MONEYRPT":
                    filterUrl = "../ukdweb/M_PA/PaRptFilter.asp?FilterType=MONEYRPT&ClsID={PaClsTypeID}";
                    break;
                case "PLOTRPT":
                    filterUrl = "../ukdweb/M_PA/PaRptFilter.asp?FilterType=PLOTRPT&ClsID={PaClsTypeID}";
                    break;
                case "grsds":
                    filterUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=grsds";
                    break;
                case "EMPANALYSE":
                    filterUrl = "../ukdweb/M_PA/PaRptFilter.asp?FilterType=EMPANALYSE&ClsID={PaClsTypeID}";
                    break;
                case "PAINLGLFX":
                    filterUrl = "../ukdweb/M_PA/PaAgeRptFilter.asp";
                    break;
                case "PAIUnitGradeRpt":
                    // PAIUnitGradeRpt and PAIEmployeePropRpt get a ReportFilter.aspx address here
                    // even though GetReportUrl returns "" for them. Their advance value is the
                    // literal "{PaClsTypeID}" token, which is left unsubstituted.
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=PAIUnitGradeRpt&ShowTabs=1234&advance={PaClsTypeID}&path=../PaiSystem/PAIUnitGradeStatRpt.aspx";
                    break;
                case "PAIEmployeePropRpt":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=PAIEmployeePropRpt&ShowTabs=1234&advance={PaClsTypeID}&path=../PaiSystem/PAIEmpPropStatRpt.aspx";
                   
                    break;
                case "ReserveHumanBaseInfo":
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=ReserveHumanBaseInfo&path=../Report/ReserveHumanBaseInfo.aspx&URL=../Report/WebReport_Main.aspx?ReportType=8&ShowTabs=1,2,3,4,5";
                    break;
                case "gzsh":
                    filterUrl = "../ukdweb/M_PA/PaBaseRptFilter.asp?type=gzsh";
                    break;
                case "PAISalaryClassStatRpt":
                    // PAISalaryClassStatRpt has an entry only in this lookup.
                    filterUrl = "../Public/ReportFilter.aspx?IsReport=true&Type=PAISalaryClassStatRpt&ShowTabs=12345&advance={PaClsTypeID}&path=../PaiSystem/PAISalaryClassStatRpt.aspx";
                    break;
                default:
                    // Unknown names fall through here and keep the initial empty string, so the
                    // method never returns null.
                    break;
            }
            return filterUrl;
        }
    }
}
