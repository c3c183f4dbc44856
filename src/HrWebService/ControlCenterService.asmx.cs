/*
 * Web service that exposes account data to a control center. It can list every account from
 * LoginLib.GetAccts, or only those whose own database marks them with AccountType "1". Given one
 * account ID, it resolves that account's connection string through LoginModule.GetAccount and
 * reads its user-position relations, its web sites, or the first integration user's Account and
 * FOpenPwd values. Log entries are opened with K3Log.LogStart and closed with LogEnd using the
 * returned ID, including just before the exceptions these methods throw. An empty connection
 * string and a failed query are both turned into plain exceptions with fixed English messages.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.Services;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

namespace HrWebService
{
    /// <summary>
    /// ControlCenterService 的摘要说明
    /// </summary>
    public class ControlCenterService : System.Web.Services.WebService
    {

        /// <summary>
        /// InitializeComponent is empty, so components stays null and Dispose only passes on to the
        /// base class.
        /// </summary>
        public ControlCenterService()
        {
            //CODEGEN: 该调用是 ASP.NET Web 服务设计器所必需的
            InitializeComponent();
        }

        #region 组件设计器生成的代码
        //Component 设计器所必需的
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// 通过集团获取主帐套列表对象
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public DataSet GetAccountForUnitUser()
        {
            // Columns added by name alone are string-typed, so each account property is stored in
            // its text form.
            DataTable tblAcct = new DataTable();
            tblAcct.Columns.Add("CompanyNumber");
            tblAcct.Columns.Add("ID");
            tblAcct.Columns.Add("Name");
            tblAcct.Columns.Add("Number");
            tblAcct.Columns.Add("Version");
            int iID = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogStart(this);
            Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib loginLib = new Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib();
            // Every account returned by GetAccts becomes one row, in collection order.
            Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.AccountCollection acctColl = loginLib.GetAccts("", "");
            for (int n = 0; n < acctColl.Count; n++)
            {
                DataRow row = tblAcct.NewRow();
                row["CompanyNumber"] = acctColl[n].CompanyNumber;
                row["ID"] = acctColl[n].ID;
                row["Name"] = acctColl[n].Name;
                row["Number"] = acctColl[n].Number;
                row["Version"] = acctColl[n].Version;
                tblAcct.Rows.Add(row);
            }
            DataSet dsRet = new DataSet();
            dsRet.Tables.Add(tblAcct);
            Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogEnd(iID, 0);
            return dsRet;
        }

        /// <summary>
        /// 通过集团获取组织列表对象
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public DataSet GetCenterAccountForUnitUser()
        {
            DataTable tblAcct = new DataTable();
            tblAcct.Columns.Add("CompanyNumber");
            tblAcct.Columns.Add("ID");
            tblAcct.Columns.Add("Name");
            tblAcct.Columns.Add("Number");
            tblAcct.Columns.Add("Version");
            // The Connection column exists only inside this method to query each account's
            // database. The table returned to the caller omits it.
            tblAcct.Columns.Add("Connection");

            int iID = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogStart(this);
            Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib loginLib = new Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib();
            Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.AccountCollection acctColl = loginLib.GetAccts("", "");
            for (int n = acctColl.Count, i = 0; i < n; i++)
            {
                DataRow row = tblAcct.NewRow();
                // CompanyNumber and Version are blanked here, so the returned rows always carry
                // empty values for them.
                row["CompanyNumber"] = "";
                row["ID"] = acctColl[i].ID;
                row["Name"] = acctColl[i].Name;
                row["Number"] = acctColl[i].Number;
                row["Version"] = "";
                row["Connection"] = acctColl[i].ConnectString;
                tblAcct.Rows.Add(row);
            }

            // The result table has the same five columns as GetAccountForUnitUser and no
            // Connection column, so connection strings stay inside the service.
            DataTable dataReturn = new DataTable();
            dataReturn.Columns.Add("CompanyNumber");
            dataReturn.Columns.Add("ID");
            dataReturn.Columns.Add("Name");
            dataReturn.Columns.Add("Number");
            dataReturn.Columns.Add("Version");
            for (int i = 0; i < tblAcct.Rows.Count; i++)
            {
                DataRow row = tblAcct.Rows[i];
                string result = "";
                object oResult = new object();
                try
                {
                    // Each account's own database is queried with its own connection string for
                    // the HRControlCenter/AccountType profile value.
                    oResult = Kingdee.ERP.HRMS.Data.DbUtils.RunScalarCommand("select FValue from t_SystemProFile where FCategory='HRControlCenter' and FKey='AccountType'", row["Connection"].ToString());
                }
                catch
                {
                    // A failing query, such as an unreachable database or a missing table, counts
                    // as "0", which excludes the account instead of aborting the whole list.
                    oResult = "0";
                }

                // A NULL FValue is also treated as "0".
                if (oResult == System.DBNull.Value)
                {
                    result = "0";
                }
                else
                {
                    result = (string)oResult;
                }

                // Only an exact "1" keeps the account. For example, accounts whose values are "1",
                // NULL and a failed query yield a single returned row, the first one.
                if (result == "1")
                {
                    DataRow row1 = dataReturn.NewRow();
                    row1["CompanyNumber"] = row["CompanyNumber"];
                    row1["ID"] = row["ID"];
                    row1["Name"] = row["Name"];
                    row1["Number"] = row["Number"];
                    row1["Version"] = row["Version"];
                    dataReturn.Rows.Add(row1);
                }
            }
            DataSet returnDataSet = new DataSet();
            returnDataSet.Tables.Add(dataReturn);
            Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogEnd(iID, 0);
            return returnDataSet;
        }

        /// <summary>
        /// 获取对应帐套的人员与岗位关系
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public DataSet GetCCUser(string accountID)
        {
            int iID = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogStart(this);
            string sDBConn = "";
            // 返回数据集
            DataSet dataset = new DataSet();
            DataTable table = new DataTable();
            // 取数据库连接
            HrWebUIV92.LoginModule login = new HrWebUIV92.LoginModule();
            // The account is found by ID alone, with the other two lookup arguments left empty.
            Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.Account acct = login.GetAccount("", "", accountID);
            // An empty trimmed connection string is taken to mean the account ID was not found.
            sDBConn = acct.ConnectString.Trim();
            if (sDBConn != "")
            {
                try
                {
                    // Any failure inside GetCCUser is replaced by a generic connection-error
                    // exception after the log entry is closed.
                    table = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetCCUser(sDBConn);
                }
                catch (Exception e)
                {
                    Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogEnd(iID, 0);
                    throw new Exception("DataBase Connection is Error!");
                }
            }
            else
            {
                Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogEnd(iID, 0);
                throw new Exception("Account ID is not found!");
            }
            // A copy is added so that Tables.Add cannot throw if the fetched table already belongs
            // to another DataSet.
            dataset.Tables.Add(table.Copy());
            Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogEnd(iID, 0);
            return dataset;
        }

        /// <summary>
        /// 获取对应帐套的演示站点
        /// </summary>
        /// <param name="accountID"></param>
        /// <param name="userAccount">用户账户</param>
        /// <returns></returns>
        [WebMethod]
        public DataSet GetWebSites(string accountID, string userAccount)
        {
            int iID = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogStart(this);
            string sDBConn = "";
            // 返回数据集
            DataSet dataset = new DataSet();
            DataTable table = new DataTable();
            // 取数据库连接
            HrWebUIV92.LoginModule login = new HrWebUIV92.LoginModule();
            Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.Account acct = login.GetAccount("", "", accountID);
            sDBConn = acct.ConnectString.Trim();
            if (sDBConn != "")
            {
                try
                {
                    // Web sites are filtered by the caller's userAccount within the chosen
                    // account's database.
                    table = CCWebSite.GetWebSiteByAccount(userAccount, sDBConn);
                }
                catch (Exception e)
                {
                    Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogEnd(iID, 0);
                    throw new Exception("DataBase Connection is Error!");
                }
            }
            else
            {
                Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogEnd(iID, 0);
                throw new Exception("Account ID is not found!");
            }
            dataset.Tables.Add(table.Copy());
            Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogEnd(iID, 0);
            return dataset;
        }

        /// <summary>
        /// 获取对应帐套指定内置用户的信息
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetIntegrationUserInfo(string accountID)
        {
            int iID = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogStart(this);
            string sDBConn = "";
            // 返回数据集
            DataSet dataset = new DataSet();
            string returnStr;
            DataTable table = new DataTable();
            // 取数据库连接
            HrWebUIV92.LoginModule login = new HrWebUIV92.LoginModule();
            Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.Account acct = login.GetAccount("", "", accountID);
            sDBConn = acct.ConnectString.Trim();
            if (sDBConn != "")
            {
                try
                {
                    // Reads the integration user rows from the account's database. Only the first
                    // row is used below.
                    table = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetIntegrationUserInfo(sDBConn);
                }
                catch (Exception e)
                {
                    Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogEnd(iID, 0);
                    throw new Exception("DataBase Connection is Error!");
                }
            }
            else
            {
                Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogEnd(iID, 0);
                throw new Exception("Account ID is not found!");
            }
            if (table.Rows.Count > 0)
            {
                // Joins the first row's Account and FOpenPwd values with a comma. For example,
                // "u1" and "p1" give "u1,p1".
                returnStr = table.Rows[0]["Account"] + "," + table.Rows[0]["FOpenPwd"];
            }
            else
            {
                // With no rows, the log entry is closed and an exception is thrown instead of
                // returning an empty string.
                Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.K3Log.LogEnd(iID, 0);
                throw new Exception("IntegrationUser is not found!");
            }
            return returnStr;
        }
    }
}
