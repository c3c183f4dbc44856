/*
 * Exposes SOAP methods that turn the rows of a DataSet into workflow submissions for personnel
 * transactions. Each web method first calls PrepareForService, which stores the language and
 * connection string in session, loads the user by account and installs that user as the request
 * principal. ConnectionInfo then builds a connection object from that state and caches it in
 * session. SubmitAffair dispatches on a type code to a handler that selects a workflow service
 * with SetService and publishes its process once through CheckProcess. The handler then fills and
 * submits one process-data object per row. Failures are recorded per row in RowError, and the same
 * DataSet is returned to the caller.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Human;
using Kingdee.K3.HR.Common.Log;
using Kingdee.ERP.HRMS.Common;
using Kingdee.BOS.SystemFramework;
using KD = Kingdee.ERP.HRMS.Human;
using WK = Kingdee.ERP.HRMS.Base.Workflow;

namespace HrWebService
{
    /// <summary>
    /// Summary description for HumanOperationService
    /// </summary>
    public class HumanOperationService : System.Web.Services.WebService
    {
        /// <summary>
        /// Current workflow service; it is set only by SetService and stays null until an affair
        /// handler runs.
        /// </summary>
        private KD.Service m_service;

        /// <summary>
        /// Throws instead of returning null, so ProcessId, CheckProcess or a submit reached before
        /// SetService fails at once.
        /// </summary>
        private Service Service
        {
            get 
            {
                if(m_service == null)
                {
                    throw new Exception("m_service is not setting");
                }
                return m_service;
            }
        }

        /// <summary>
        /// Fetches the service for the given ID from the ServiceFactory singleton and stores it for
        /// later Service and ProcessId reads.
        /// </summary>
        private Service SetService(Guid id)
        {
            m_service = ServiceFactory.Instance.GetService(id);
            return m_service;
        }


        /// <summary>
        /// 是否已经发布过流程实例
        /// </summary>
        private bool isPublish = false;
        /// <summary>
        /// Set by PrepareForService. SubmitAffair logging reads it, and ConnectionInfo reads it
        /// when building a new connection object.
        /// </summary>
        private User m_currentUser;

        private User CurrentUser
        {
            get { return m_currentUser; }
            set { m_currentUser = value; }
        }
        public HumanOperationService()
        {
        }
        /// <summary>
        /// PrepareForService must run first, because ConnectionInfo reads the session values and
        /// the user it sets.
        /// </summary>
        [WebMethod(EnableSession=true)]
        public bool IsNeedUpdateWorkflow(string language, string conString, string userIDStr)
        {
            PrepareForService(conString, language, userIDStr);

            return Process.IsNeedUpgrade(ConnectionInfo);
        }

        /// <summary>
        /// Code 1 submits a redeployment with position checks, 2 a resignation, 3 a dismissal, and
        /// 4 a redeployment without position checks. The returned DataSet is the input, with
        /// RowError set on rows whose submission failed.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public DataSet SubmitAffair(string language, string conString, string userIDStr, DataSet redeploySet, int humanAfairType, Guid paBatchID, string ip, string machineName)
        {
            PrepareForService(conString, language, userIDStr);
            // Failure to set up the logging context is only warned about, so the submission still
            // goes ahead.
            try
            {
                LogProxy.SetThreadContextProperties("userid", CurrentUser.K3UserID.ToString());
                LogProxy.SetThreadContextProperties("dbid", 0);
                // The connection string is logged with its provider prefix and password removed.
                LogProxy.SetThreadContextProperties("dbstr", RemovePassword(conString.Replace("Provider=SQLOLEDB.1;", ""))); 
                LogProxy.SetThreadContextProperties("clientip", ip);
                LogProxy.SetThreadContextProperties("clientname", machineName);
            }
            catch (Exception e)
            {
                LogProxy.Warn(e.Message, e);
            }
            switch (humanAfairType)
            {
                    //异动处理
                case 1:
                    return RedployAffair(redeploySet, true , paBatchID);
                    //离职处理
                case 2:
                    return ResignationAffair(redeploySet, false,paBatchID);
                    //辞退处理
                case 3:
                    return FireAffair(redeploySet, false);
                    //离岗处理
                case 4:
                    // Uses the same handler as code 1, but skips the vacancy and same-position
                    // checks.
                    return RedployAffair(redeploySet, false, paBatchID);
            }
            // Reached only for codes other than 1 to 4.
            throw new Exception(string.Format("humanAfairType:{0} should be implemented", humanAfairType.ToString()));
        }

        /// <summary>
        /// Removes each case-insensitive "password=" or "pwd=" pair, together with its trailing
        /// semicolon. For example, "Data Source=s;Pwd=x;Initial Catalog=d" becomes "Data
        /// Source=s;Initial Catalog=d".
        /// </summary>
        private static string RemovePassword(string connString)
        {
            return System.Text.RegularExpressions.Regex.Replace(connString, @"(?i)(password|pwd)\s*=[^;]*;?", "");
        }

        /// <summary>
        /// The order of steps matters: the session values and CurrentUser must be set before
        /// ConnectionInfo is first read. A user with IsStop equal to 1 gets a SOAP server fault.
        /// The principal carries the account name and an empty role list.
        /// </summary>
        private void PrepareForService(string connString, string language,string userAccount)
        {
            //Set Language;
            Session["CurrentLanguage"] = language;
            Session["ConnectionString"] = connString;


            CurrentUser = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(userAccount);
            if (CurrentUser.IsStop == 1)
            {
                throw new System.Web.Services.Protocols.SoapException("当前用户已经被停用，不能再执行业务操作!", SoapException.ServerFaultCode);
            }
            System.Security.Principal.GenericIdentity gi = new  System.Security.Principal.GenericIdentity(CurrentUser.Account);
            System.Security.Principal.GenericPrincipal gp = new System.Security.Principal.GenericPrincipal(gi, new string[] {});
            HttpContext.Current.User = gp;
            return ;
        }

        /// <summary>
        /// Returns the session-cached object when there is one. Once cached, it is reused for the
        /// rest of the session even if later calls pass a different language or connection string.
        /// Otherwise it builds a new object from the session values and CurrentUser, then caches
        /// it.
        /// </summary>
        public KDConnectionInfo ConnectionInfo
        {
            get
            {
                if (Session["ConnectionInfo"] != null)
                {
                    return Session["ConnectionInfo"] as KDConnectionInfo;
                }
                else
                {
                    KDConnectionInfo connection = new KDConnectionInfo();
                    KDConnectionInfo repositoryConn = new KDConnectionInfo();
                    // Falls back to the zh-CHS culture when no language is stored in session.
                    if (Session["CurrentLanguage"] != null)
                    {
                        connection.CurrentCultureInfo = new System.Globalization.CultureInfo(Session["CurrentLanguage"].ToString());
                    }
                    else
                    {
                        connection.CurrentCultureInfo = new System.Globalization.CultureInfo("zh-CHS");
                    }
                    connection.RepositoryConnInfo.CurrentCultureInfo = connection.CurrentCultureInfo;
                    // Session["ConnectionString"] must already be set by PrepareForService here.
                    connection.ConnectionString = Session["ConnectionString"].ToString();
                    
                    //New connection info for work flow
                    repositoryConn.ConnectionString = Session["ConnectionString"].ToString();
                    repositoryConn.DataBaseType = default(Kingdee.BOS.SystemFramework.DB);
                    connection.RepositoryConnInfo = repositoryConn;

                    connection.DataBaseType = default(Kingdee.BOS.SystemFramework.DB);
                    connection.UserID = CurrentUser.ID.ToString();
                    connection.UserName = CurrentUser.UserName;
                    // OrgID receives the physical path of the current request directory with
                    // "\bin\" appended.
                    connection.OrgID = Server.MapPath("") + "\\bin\\";

                    Kingdee.BOS.SystemFramework.EmployeeDistributeInfo employeeOrgInfo = new Kingdee.BOS.SystemFramework.EmployeeDistributeInfo();
                    // Requires CurrentUser.Owner to be loaded, because its ID identifies the
                    // employee.
                    employeeOrgInfo.EmployeeID = CurrentUser.Owner.ID.ToString();
                    connection.EmployeeOrgInfo = employeeOrgInfo;

                    Session["ConnectionInfo"] = connection;
                    return connection;
                }
            }
        }

         /// <summary>
         /// Recomputed on every read from the current Service, so SetService must have been called
         /// first.
         /// </summary>
         private Guid ProcessId
        {
            get
            {
                return new Guid(new Kingdee.ERP.HRMS.Base.Workflow.ServiceOperation(Service).GetProcessId());
            }
        } 

        
        /// <summary>
        /// Looks up the variant row whose name column equals the given name, then stores the
        /// display value under the key built from the first match. When no row matches, nothing is
        /// set.
        /// </summary>
        private void SetProcessData(DataTable dt, string name, string value, IProcessData data)
        {
            DataRow[] drs = dt.Select("name='" + name + "'");
            if (drs.Length > 0)
            {
                ProcessFormKeyData nameKey = new ProcessFormKeyData(drs[0]);
                if(nameKey != null)
                {
                    data.SetValue(nameKey, value);
                }
            }
        }
        /// <summary>
        /// Same lookup as the overload above, but stores the value as the key's ID part through
        /// SetValueID.
        /// </summary>
        private void SetProcessDataID(DataTable dt, string name, string value, IProcessData data)
        {
            DataRow[] drs = dt.Select("name='" + name + "'");
            if (drs.Length > 0)
            {
                ProcessFormKeyData nameKey = new ProcessFormKeyData(drs[0]);
                if(nameKey != null)
                {
                    data.SetValueID(nameKey, value);
                }
            }
        }
        private void PutData(int index,IProcessData data)
        {
        }
        /// <summary>
        /// Checks whether the current process is published in the database; if not, it releases the
        /// definition and defines its key data. The isPublish flag makes this run at most once per
        /// service instance, and later calls from the name-based setters do nothing.
        /// </summary>
        private void CheckProcess()
        {
            if (!isPublish)
            {
                string processId = ProcessId.ToString();
                ProcessManage proceManage = new ProcessManage();
                if (!proceManage.GetPublishStatus(ConnectionInfo, processId))
                {
                    proceManage.ProceDefRelease(ConnectionInfo, processId);
                    Service.BizInfoHandler.DefineKeyData(processId, Service);
                }
                isPublish = true;
            }
        }
        
        /// <summary>
        /// Resolves the key by process ID and name on each call, instead of from a preloaded
        /// variant table. An unknown name, which returns a null key, is silently skipped.
        /// </summary>
        private void SetProcessData(string name, string value, IProcessData data)
        {

            CheckProcess();
            ProcessFormKeyData nameKey = ProcessFormKeyData.GetInstance(ProcessId, name);
            if(nameKey != null)
            {
                data.SetValue(nameKey, value);
            }
        }
        /// <summary>
        /// ID counterpart of the name-based SetProcessData overload.
        /// </summary>
        private void SetProcessDataID(string name, string value, IProcessData data)
        {
            CheckProcess();
            ProcessFormKeyData nameKey = ProcessFormKeyData.GetInstance(ProcessId, name);
            if (nameKey != null)
            {
                data.SetValueID(nameKey, value);
            }
        }
        private void Operate(int index)
        {
            IProcessData data = ProcessDataFactory.CreateProcessData(ProcessId.ToString());
            PutData(index, data);
            ServiceOperation sv = new ServiceOperation(data, Service);
            sv.Submit();
        }
        /// <summary>
        /// The variant table is loaded once and reused for every row. Any exception inside the
        /// loop, including the two position checks, is caught per row, so one bad row does not stop
        /// the others.
        /// </summary>
        private DataSet RedployAffair(DataSet redeploySet, bool isCheckPosition , Guid paBatchID)
        {
            this.SetService(new Guid("B313C077-9F2E-4229-A385-88F26E8A8383"));
            CheckProcess();
            DataTable dt = redeploySet.Tables[0];
            DataTable variantProcess = ProcessFormKeyData.GetProcessVariants(ProcessId);
            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    if (isCheckPosition)
                    {
                        // A non-empty description means the new position cannot take this
                        // employee.
                        string description = Position.IsEnableToAddEmp(new Guid(dr["NewPositionID"].ToString()), dr["EM_ID"].ToString(), "", "");
                        if(description.Length>0)
                        {
                            throw new Exception(HRResource.GetResource("异动到的职位没有空缺编制.", "009020050255"));
                        }
                        //检查是否有兼职，利用异动的时候检查职位是否是她自己的主任有兼职
                        string desc = CheckPositionIsSame(new Guid(dr["NewPositionID"].ToString()), new Guid(dr["EM_ID"].ToString()));
                        // CheckPositionIsSame returns "same" when the employee already holds the
                        // new position.
                        if(desc.Length > 0)
                        {
                            throw new Exception(HRResource.GetResource("异动前后职位相同(请检查是否有兼职)","009020050256"));
                        }
                    }                    
                    IProcessData data = ProcessDataFactory.CreateProcessData(ProcessId.ToString());                                        
                    SetProcessData(variantProcess,"异动对象", dr["EmpName"].ToString(), data);
                    SetProcessDataID(variantProcess, "异动对象", dr["EM_ID"].ToString(), data);
                    SetProcessData(variantProcess, "异动类型", dr["RedeployType"].ToString(), data);
                    SetProcessDataID(variantProcess, "异动类型", dr["RedeployTypeID"].ToString(), data);
                    SetProcessData(variantProcess,"异动对象异动后的职位", dr["NewPosition"].ToString(), data);
                    SetProcessDataID(variantProcess, "异动对象异动后的职位", dr["NewPositionID"].ToString(), data);
                    SetProcessData(variantProcess,"异动对象异动前的职位", dr["OldPosition"].ToString(), data);
                    SetProcessDataID(variantProcess, "异动对象异动前的职位", dr["OldPositionID"].ToString(), data);
                    // Job level, title and compensation values are set only when their column is
                    // non-null; the display text is read with the ID column.
                    if (dr["NewJobLevelID"] != DBNull.Value)
                    {
                        SetProcessData(variantProcess, "异动对象异动后的职级", dr["NewJobLevel"].ToString(), data);
                        SetProcessDataID(variantProcess, "异动对象异动后的职级", dr["NewJobLevelID"].ToString(), data);
                    }
                    if (dr["OldJobLevelID"] != DBNull.Value)
                    {
                        SetProcessData(variantProcess, "异动对象异动前的职级", dr["OldJobLevel"].ToString(), data);
                        SetProcessDataID(variantProcess, "异动对象异动前的职级", dr["OldJobLevelID"].ToString(), data);
                    }
                    if (dr["NewSpecialityID"] != DBNull.Value)
                    {
                        SetProcessData(variantProcess, "异动对象异动后的职称", dr["NewSpeciality"].ToString(), data);
                        SetProcessDataID(variantProcess, "异动对象异动后的职称", dr["NewSpecialityID"].ToString(), data);
                    }
                    if (dr["OldSpecialityID"] != DBNull.Value)
                    {
                        SetProcessData(variantProcess, "异动对象异动前的职称", dr["OldSpeciality"].ToString(), data);
                        SetProcessDataID(variantProcess, "异动对象异动前的职称", dr["OldSpecialityID"].ToString(), data);
                    }
                    if (dr["OldCompensation"] != DBNull.Value)
                    {
                        SetProcessData(variantProcess, "异动对象异动前的薪资", dr["OldCompensation"].ToString(), data);
                    }
                    if (dr["NewCompensation"] != DBNull.Value)
                    {
                        SetProcessData(variantProcess, "异动对象异动后的薪资", dr["NewCompensation"].ToString(), data);
                    }
                    // The request date and the batch ID go in as temporary values rather than
                    // through the variant keys.
                    data.SetTempValue("申请日期", dr["RequisitionDate"].ToString());
                    if (dr["EffectDate"] != DBNull.Value)
                    {
                        SetProcessData(variantProcess, "拟生效日期", dr["EffectDate"].ToString(), data);
                    }

                    SetProcessData(variantProcess, "入司日期", dr["EnterCompanyDate"].ToString(), data);
                    SetProcessData(variantProcess, "入部门日期", dr["EnterDepartmentDate"].ToString(), data);
                    SetProcessData(variantProcess, "开始担任当前职务日期", dr["InJobDate"].ToString(), data);
                    SetProcessData(variantProcess, "担任当前职级日期", dr["InJobLevelDate"].ToString(), data);
                    SetProcessData(variantProcess, "具体原因", dr["Reason"].ToString(), data);
                    SetProcessData(variantProcess, "同步工资生效日期", dr["PAEffectiveDate"].ToString(), data);
                    data.SetTempValue("批次", paBatchID.ToString());

                    ServiceOperation sv = new ServiceOperation(data, Service);
                    sv.Submit();
                }
                catch (Exception ex)
                {
                    // The caller finds failed rows through RowError, for example with
                    // DataTable.HasErrors.
                    dr.RowError =  ex.Message;
                }
            }
            return redeploySet;
        }
        /// <summary>
        /// Fields are set through the name-based overloads, so each key is resolved by name as it
        /// is set. Optional columns are skipped when null, while type, employee, position,
        /// department and title are always written. SubmitAffair passes false for
        /// isInOutOfPosManagement, so the "来源类型" temporary value is not set on that path.
        /// </summary>
        private DataSet ResignationAffair(DataSet redeploySet,bool isInOutOfPosManagement , Guid paBatchID)
        {
            this.SetService(new Guid("859816B9-5CB7-4B6D-9D06-63E61AF0F06D"));
            CheckProcess();
            DataTable dt = redeploySet.Tables[0];
            DataTable variantProcess = ProcessFormKeyData.GetProcessVariants(ProcessId);

            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    IProcessData data = ProcessDataFactory.CreateProcessData(ProcessId.ToString());
                    if (dr["ResignationDate"] != DBNull.Value)
                    {
                        SetProcessData("拟离职日期", dr["ResignationDate"].ToString(), data);
                    }
                    if (dr["ResignationReason"] != DBNull.Value)
                    {
                        SetProcessData("离职原因", dr["ResignationReason"].ToString(), data);
                    }
                    if  (dr["ResignationReasonID"]!=DBNull.Value)
                    {
                        SetProcessDataID("离职原因", dr["ResignationReasonID"].ToString(), data);
                    }                    
                    if (dr["ResignationDepartment"] != DBNull.Value)
                    {
                        SetProcessData("辞职后管理部门", dr["ResignationDepartment"].ToString(), data);
                    }
                    if (dr["ResignationDepartmentID"] != DBNull.Value)
                    {                        
                        SetProcessDataID("辞职后管理部门", dr["ResignationDepartmentID"].ToString(), data);
                    }
                    if (dr["Remark"] != DBNull.Value)
                    {
                        SetProcessData("备注", dr["Remark"].ToString(), data);
                    }

                    SetProcessData("辞职类别", dr["ResignationTypeName"].ToString(), data);
                    SetProcessDataID("辞职类别", dr["ResignationTypeID"].ToString(), data);
                    SetProcessData("姓名", dr["ResignationEmpName"].ToString(), data);
                    SetProcessDataID("姓名", dr["ResignationEmpID"].ToString(), data);
                    SetProcessData("职位", dr["OldPositionName"].ToString(), data);
                    SetProcessDataID("职位", dr["OldPositionID"].ToString(), data);
                    SetProcessData("部门", dr["OldDepartmentName"].ToString(), data);
                    SetProcessDataID("部门", dr["OldDepartmentID"].ToString(), data);
                    SetProcessData("职称", dr["OldSpeciality"].ToString(), data);
                    SetProcessDataID("职称", dr["OldSpecialityID"].ToString(), data);
                    if(isInOutOfPosManagement)
                    {
                        data.SetTempValue("来源类型","outofposition");
                    }
                    SetProcessData("同步工资生效日期", dr["PAEffectiveDate"].ToString(), data);
                    // Every row in the call carries the same batch ID.
                    data.SetTempValue("批次", paBatchID.ToString());
                    ServiceOperation sv = new ServiceOperation(data, Service);
                    sv.Submit();
                }
                catch (Exception ex)
                {
                    dr.RowError = ex.Message;
                }
            }
            return redeploySet;
        }
        /// <summary>
        /// Follows the same per-row pattern as ResignationAffair, with dismissal fields, and takes
        /// no batch ID.
        /// </summary>
        private DataSet FireAffair(DataSet redeploySet, bool isInOutOfPosManagement)
        {
            this.SetService(new Guid("E0C8A753-D8E6-4224-AF80-9751D09A2120"));
            CheckProcess();
            DataTable dt = redeploySet.Tables[0];
            DataTable variantProcess = ProcessFormKeyData.GetProcessVariants(ProcessId);

            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    IProcessData data = ProcessDataFactory.CreateProcessData(ProcessId.ToString());

                    if (dr["FireDate"] != DBNull.Value)
                    {
                        SetProcessData("辞退日期", dr["FireDate"].ToString(), data);
                    }
                    // The notification date is always the server's current date, formatted as a
                    // short date in the current thread culture.
                    SetProcessData("辞退通知日期", DateTime.Today.ToShortDateString(), data);
                    if (dr["FireReason"] != DBNull.Value)
                    {
                        SetProcessData("辞退原因", dr["FireReason"].ToString(), data);
                    }
                    if (dr["FireReasonID"] != DBNull.Value)
                    {
                        SetProcessDataID("辞退原因", dr["FireReasonID"].ToString(), data);
                    }

                    if (dr["FireDepartment"] != DBNull.Value)
                    {
                        SetProcessData("辞退后管理部门", dr["FireDepartment"].ToString(), data);
                    }

                    if (dr["FireDepartmentID"] != DBNull.Value)
                    {
                        SetProcessDataID("辞退后管理部门", dr["FireDepartmentID"].ToString(), data);
                    }

                    if (dr["Remark"] != DBNull.Value)
                    {
                        SetProcessData("备注", dr["Remark"].ToString(), data);
                    }

                    SetProcessData("辞退类别", dr["FireTypeName"].ToString(), data);
                    SetProcessDataID("辞退类别", dr["FireTypeID"].ToString(), data);
                    SetProcessData("辞退对象", dr["FireEmpName"].ToString(), data);
                    SetProcessDataID("辞退对象", dr["FireEmpID"].ToString(), data);
                    SetProcessData("职位", dr["OldPositionName"].ToString(), data);
                    SetProcessDataID("职位", dr["OldPositionID"].ToString(), data);
                    SetProcessData("部门", dr["OldDepartmentName"].ToString(), data);
                    SetProcessDataID("部门", dr["OldDepartmentID"].ToString(), data);
                    SetProcessData("职称", dr["OldSpeciality"].ToString(), data);
                    SetProcessDataID("职称", dr["OldSpecialityID"].ToString(), data);

                    if (isInOutOfPosManagement)
                    {
                        data.SetTempValue("来源类型", "outofposition");
                    }
                    SetProcessData("同步工资生效日期", dr["PAEffectiveDate"].ToString(), data);
                    ServiceOperation sv = new ServiceOperation(data, Service);
                    sv.Submit();
                }
                catch (Exception ex)
                {
                    dr.RowError = ex.Message;
                }
            }
            return redeploySet;
        }
        /// <summary>
        /// Compares the IDs as lower-cased, trimmed strings against each owner of the position. It
        /// returns "same" on the first match and "" when there is none, so callers test the
        /// result's length.
        /// </summary>
        private string CheckPositionIsSame(Guid positionID, Guid EmpID)
        {
            EmployeeCollection emps = new Position(positionID).Owners;
            foreach(Employee emp in emps)
            {
                if(EmpID.ToString().ToLower().Trim() == emp.ID.ToString().ToLower().Trim())
                {
                    return "same";
                }
            }
            return "";
        }
    }
}
