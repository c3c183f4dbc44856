/*
 * Lists mail schemes in a grid and lets the user delete, start, stop or immediately send the
 * scheme whose GUID is in the hidden id field. Delete, start and stop run their work inside a
 * RunInTransaction delegate, rebind the grid on success and on failure register a client-side
 * warning script with the exception message. Starting saves Status 1 and then works out the next
 * run date from SendType and SendTime, registers a scheduler job for it and stores that job's ID
 * on the scheme. Stopping saves Status 0 and deleting removes the record; both call the static
 * StopService with the scheme's ID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Net.Mail;

using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.Common.Schedule;
using Kingdee.HR.Base;
using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HrWebUIV92.Public
{
    /// <summary>
    /// 指标预警列表
    /// </summary>
    public class HRIndex_MailSettingList : Kingdee.HR.Base.KDBasePage
    {
        #region 定义控件
        /// <summary>
        /// Headers and data come from the GetDataSource handler; rows are keyed by the table's ID
        /// column.
        /// </summary>
        protected Kingdee.Web.UI.WebControls.KDGrid KDGrid1;
        /// <summary>
        /// Holds the GUID of the scheme to act on; every action handler does nothing when it is an
        /// empty string.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden id;
        protected System.Web.UI.HtmlControls.HtmlInputHidden selectedids;

        protected System.Web.UI.WebControls.LinkButton LinkDelete;
        protected System.Web.UI.WebControls.LinkButton LinkStart;
        protected System.Web.UI.WebControls.LinkButton LinkStop;
        protected System.Web.UI.WebControls.LinkButton LinkSendNow;

        /// <summary>
        /// Carries raw script into the response; it is emptied on each load and only closewindow
        /// fills it.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltscript;

        // 标签栏
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        #endregion 定义控件

        #region KDGrid展开             

        // 为表格提供列标题和数据源
        private void KDGrid1_GetDataSource(object sender, EventArgs e)
        {
            // Column 0 keeps its markup header; columns 1 to 3 get localized text, so the grid
            // must define at least four columns.
            KDGrid1.Columns[1].HeaderText = HRResource.GetResource("邮件方案名称", "009020035773");
            KDGrid1.Columns[2].HeaderText = HRResource.GetResource("建立时间", "009020035774");
            KDGrid1.Columns[3].HeaderText = HRResource.GetResource("状态", "009020033886");

            KDGrid1.DataSource = dgItemList_GetDatasource();
            // Tells the grid which column of the table from GetSchemeList holds each row's key.
            KDGrid1.DataKeyField = "ID";
        }
        #endregion

        /// <summary>
        /// 页面装载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(HRIndex_MailSettingList));

            MyBanner1.text = HRResource.GetResource("邮件方案设置", "009020035781");      // 设置标签栏的标语

            // Cleared on every request so script text kept in the literal's view state from an
            // earlier response is not emitted again.
            ltscript.Text = "";
            if (!IsPostBack)
            {
                try
                {
                    // If this check throws, the error page is shown and the grid is never bound
                    // for this request.
                    SystemManager.LoginLib.CheckDog("gr");
                }
                catch (Exception ex)
                {
                    KDBasePage.RedirectErrorPage(this, ex);
                    return;
                }

                //注册状态的翻译动作
                KDGrid1.RegisteRequireGenerateAttribute("schemestatus", "status");

                // 绑定数据
                KDGrid1.DataBind();
            }
        }

        /// <summary>
        /// 重载显示列表的方法
        /// </summary>
        protected System.Data.DataTable dgItemList_GetDatasource()
        {
            return HRIndexMailSetting.GetSchemeList();
        }

        #region 操作函数

        /// <summary>
        /// 删除方案(批量删除)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LinkDelete_Click(object sender, System.EventArgs e)
        {
            // 调用事务类
            RunInTransaction runInTransaction = new RunInTransaction();
            RunInTransactionDelegate deleCall = new RunInTransactionDelegate(dodelete);

            try
            {
                // Dispose is called on the success path and again in the catch, so the transaction
                // object is released whether Run succeeds or throws.
                runInTransaction.Run(deleCall);
                runInTransaction.Dispose();

                KDGrid1.DataBind();
            }
            catch (Exception ex)
            {
                runInTransaction.Dispose();
                //显示删除错误信息
                this.Page.RegisterClientScriptBlock(Guid.NewGuid().ToString(), ShowMessage.ShowMsg("warn", "", Resources["1052056"], ex.Message));
            }
        }

        /// <summary>
        /// 执行删除操作
        /// </summary>
        private void dodelete()
        {
            string idvalue = id.Value;
            if (idvalue != "")
            {
                // An ID that is not a valid GUID makes the constructor call throw, which the
                // caller's catch turns into a warning.
                HRIndexMailSetting hms = new HRIndexMailSetting(new Guid(idvalue));
                // The service is stopped before the record is deleted, and both run inside the
                // caller's transaction.
                StopService(hms);
                hms.Delete();
            }
        }

        /// <summary>
        /// 获得状态的名称
        /// </summary>
        /// <param name="sta">状态号</param>
        /// <returns></returns>
        protected string GetStatusName(object sta)
        {
            // Maps status "0" to a stopped label and "1" to a started label in the page culture;
            // any other value gives an empty string, and a null argument throws.
            switch (sta.ToString())
            {
                case "0":
                    // Only "zh-chs", "zh-cht" and "en" are matched, ignoring case; every other
                    // culture falls back to the simplified Chinese text.
                    switch (CultureName.ToLower())
                    {
                        case "zh-chs":
                            return "停止";
                        case "zh-cht":
                            return "停止";
                        case "en":
                            return "Stoped";
                        default:
                            return "停止";
                    }
                case "1":
                    switch (CultureName.ToLower())
                    {
                        case "zh-chs":
                            return "启动";
                        case "zh-cht":
                            return "啓動";
                        case "en":
                            return "Started";
                        default:
                            return "启动";
                    }
                default:
                    return "";
            }
        }

        /// <summary>
        /// 根据设置启动邮件服务
        /// </summary>
        /// <param name="hms">邮件方案对象</param>
        private void StartService(HRIndexMailSetting hms)
        {
            // Both hold today's date at midnight; date is replaced by each scheduling branch
            // before use.
            DateTime now = DateTime.Now.Date;
            DateTime date = DateTime.Now.Date;

            // SendType 1 is monthly, 2 weekly and 3 daily; any other value schedules no job and
            // leaves the scheme unchanged here.
            switch (hms.SendType)
            {
                case 1:          // 每月
                    // For monthly schemes SendTime is the day of the month to send on.
                    int sendday = hms.SendTime;
                    // When today is past the send day the job goes into next month; otherwise it
                    // stays in the current month.
                    if (now.Day > sendday)
                    {
                        // From January the next month is February, so the day is capped at 29 in
                        // leap years and 28 otherwise; with send day 30 on January 20 of a common
                        // year the job falls on February 28.
                        if (now.Month == 1)
                        {
                            if (DateTime.IsLeapYear(now.Year))
                            {
                                if (sendday > 29)
                                {
                                    // now.Year is right here because January plus one month stays
                                    // in the same year.
                                    date = DateTime.Parse(now.Year + "-" + now.AddMonths(1).Month.ToString() + "-" + "29");
                                }
                                else
                                {
                                    date = DateTime.Parse(now.Year + "-" + now.AddMonths(1).Month.ToString() + "-" + sendday.ToString());
                                }
                            }
                            else
                            {
                                if (sendday > 28)
                                {
                                    date = DateTime.Parse(now.Year + "-" + now.AddMonths(1).Month.ToString() + "-" + "28");
                                }
                                else
                                {
                                    date = DateTime.Parse(now.Year + "-" + now.AddMonths(1).Month.ToString() + "-" + sendday.ToString());
                                }
                            }
                        }
                        else
                        {
                            // Year and month both come from now.AddMonths(1), so a December run
                            // moves into January of the next year: send day 15 on December 20
                            // gives January 15.
                            date = DateTime.Parse(now.AddMonths(1).Year + "-" + now.AddMonths(1).Month.ToString() + "-" + sendday.ToString());
                        }
                    }
                    else
                    {
                        // In February the day is capped at 29 or 28 as in the January branch,
                        // because the current month is the short one.
                        if (now.Month == 2)
                        {
                            if (DateTime.IsLeapYear(now.Year))
                            {
                                if (sendday > 29)
                                {
                                    date = DateTime.Parse(now.Year + "-" + now.Month.ToString() + "-" + "29");
                                }
                                else
                                {
                                    date = DateTime.Parse(now.Year + "-" + now.Month.ToString() + "-" + sendday.ToString());
                                }
                            }
                            else
                            {
                                if (sendday > 28)
                                {
                                    date = DateTime.Parse(now.Year + "-" + now.Month.ToString() + "-" + "28");
                                }
                                else
                                {
                                    date = DateTime.Parse(now.Year + "-" + now.Month.ToString() + "-" + sendday.ToString());
                                }
                            }
                        }
                        else
                        {
                            // Send day 31 in the current month becomes the month's last day, so in
                            // a 30-day month it lands on day 30.
                            if (sendday == 31)
                            {
                                // One tick is 100 nanoseconds, the smallest step a DateTime can
                                // move.
                                TimeSpan ts = new TimeSpan(1);//一个刻度的时间间隔

                                DateTime dt = DateTime.Parse(now.Year + "-" + now.Month.ToString() + "-1");//当月第一天

                                // First day of next month minus one tick is the current month's
                                // last day at 23:59:59.9999999, not midnight as in the other
                                // branches.
                                DateTime dt1 = dt.AddMonths(1).Subtract(ts);//当月最后一天

                                date = dt1;
                            }
                            else
                            {
                                date = DateTime.Parse(now.Year + "-" + now.Month.ToString() + "-" + sendday.ToString());
                            }
                        }
                    }

                    // The scheme's ID string is passed to the job, and the job's ID is saved on
                    // the scheme so the scheme records which scheduled job belongs to it.
                    JobEntry job = new JobEntry(date, typeof(HRIndexMailScheduleJob), hms.ID.ToString());
                    SimpleSchedulerService.Instance.AddJob(job);
                    hms.ServiceJobID = job.JobID;
                    hms.Save();
                    break;
                case 2:          // 每周
                    // For weekly schemes SendTime is a weekday number from 1 for Monday to 7 for
                    // Sunday, the same numbering as thisday.
                    int day = hms.SendTime;
                    int thisday;
                    // .NET numbers Sunday as 0, so the default branch maps Sunday to 7 to keep it
                    // after Saturday.
                    switch (now.DayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            thisday = 1;
                            break;
                        case DayOfWeek.Tuesday:
                            thisday = 2;
                            break;
                        case DayOfWeek.Wednesday:
                            thisday = 3;
                            break;
                        case DayOfWeek.Thursday:
                            thisday = 4;
                            break;
                        case DayOfWeek.Friday:
                            thisday = 5;
                            break;
                        case DayOfWeek.Saturday:
                            thisday = 6;
                            break;
                        default:
                            thisday = 7;
                            break;
                    }

                    // A weekday already past this week moves to next week: today Friday (5) with
                    // send day Tuesday (2) adds 7 - 3 = 4 days; otherwise the gap is day -
                    // thisday, which is 0 when today is the send day.
                    if (thisday > day)
                    {
                        date = now.AddDays(7 - (thisday - day));
                    }
                    else
                    {
                        date = now.AddDays(day - thisday);
                    }

                    JobEntry jobWeek = new JobEntry(date, typeof(HRIndexMailScheduleJob), hms.ID.ToString());
                    SimpleSchedulerService.Instance.AddJob(jobWeek);
                    hms.ServiceJobID = jobWeek.JobID;
                    hms.Save();
                    break;
                case 3:          // 每天
                    // Daily schemes are scheduled for today at midnight.
                    DateTime scheday = now;
                    JobEntry jobNow = new JobEntry(scheday, typeof(HRIndexMailScheduleJob), hms.ID.ToString());
                    SimpleSchedulerService.Instance.AddJob(jobNow);
                    hms.ServiceJobID = jobNow.JobID;
                    hms.Save();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 停止服务
        /// </summary>
        /// <param name="hrm">邮件方案对象</param>
        private void StopService(HRIndexMailSetting hrm)
        {
            // The static overload works from the scheme's ID string, so only the ID of the loaded
            // scheme is needed.
            HRIndexMailSetting.StopService(hrm.ID.ToString());
        }

        /// <summary>
        /// 启动方案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LinkStart_Click(object sender, System.EventArgs e)
        {
            // 调用事务类
            RunInTransaction runInTransaction = new RunInTransaction();
            RunInTransactionDelegate deleCall = new RunInTransactionDelegate(Start);

            try
            {
                runInTransaction.Run(deleCall);
                runInTransaction.Dispose();

                KDGrid1.DataBind();
            }
            catch (Exception ex)
            {
                runInTransaction.Dispose();
                //显示错误信息
                this.Page.RegisterClientScriptBlock(Guid.NewGuid().ToString(), ShowMessage.ShowMsg("warn", "", Resources["1052056"], ex.Message));
            }
        }

        /// <summary>
        /// 执行开始操作
        /// </summary>
        private void Start()
        {
            string idvalue = id.Value;
            if (idvalue != "")
            {
                HRIndexMailSetting hms = new HRIndexMailSetting(new Guid(idvalue));
                // The started status is saved before scheduling, and StartService then saves the
                // scheme again with its new job ID.
                hms.Status = 1;
                hms.Save();
                StartService(hms);
            }
        }

        /// <summary>
        /// 立刻发送
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LinkSendNow_Click(object sender, EventArgs e)
        {
            // Sending now does not use a transaction or change the scheme's status; an empty id
            // does nothing and shows no message.
            string idvalue = id.Value;
            if (idvalue != "")
            {
                try
                {
                    HRIndexMailSetting hms = new HRIndexMailSetting(new Guid(idvalue));
                    HRIndexMailSetting.SentData(hms);
                    KDGrid1.DataBind();
                    // Both the title and the body of the message box use the same success text.
                    this.Page.RegisterClientScriptBlock(Guid.NewGuid().ToString(), ShowMessage.ShowMsg("warn", "", HRResource.GetResource("发送成功!", "009020035780"), HRResource.GetResource("发送成功!", "009020035780")));
                }
                catch (Exception ex)
                {
                    // The failure message shows the exception's stack trace rather than its
                    // message, unlike the other handlers.
                    this.Page.RegisterClientScriptBlock(Guid.NewGuid().ToString(), ShowMessage.ShowMsg("warn", "", HRResource.GetResource("操作失败!", "009020035778"), ex.StackTrace));
                }
            }

        }

        /// <summary>
        /// 停止方案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LinkStop_Click(object sender, System.EventArgs e)
        {
            // 调用事务类
            RunInTransaction runInTransaction = new RunInTransaction();
            RunInTransactionDelegate deleCall = new RunInTransactionDelegate(Stop);

            try
            {
                runInTransaction.Run(deleCall);
                runInTransaction.Dispose();

                KDGrid1.DataBind();
            }
            catch (Exception ex)
            {
                runInTransaction.Dispose();
                //显示错误信息
                this.Page.RegisterClientScriptBlock(Guid.NewGuid().ToString(), ShowMessage.ShowMsg("warn", "", Resources["1052056"], ex.Message));
            }
        }

        /// <summary>
        /// 执行停止操作
        /// </summary>
        private void Stop()
        {
            string idvalue = id.Value;
            if (idvalue != "")
            {
                HRIndexMailSetting hms = new HRIndexMailSetting(new Guid(idvalue));
                // The stopped status is saved first and the scheduled service is stopped
                // afterwards, both within the caller's transaction.
                hms.Status = 0;
                hms.Save();
                StopService(hms);
            }
        }

        #endregion

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void closewindow()
        {
            // The client script sets pagereturnvalue to true and then closes the browser window.
            ltscript.Text = "pagereturnvalue=true;window.close();";
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit so the grid, Load and link handlers are
        /// attached before the rest of the lifecycle begins.
        /// </summary>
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
            this.KDGrid1.GetDataSource += new System.EventHandler(this.KDGrid1_GetDataSource);
            this.Load += new System.EventHandler(this.Page_Load);
            this.LinkDelete.Click += new System.EventHandler(this.LinkDelete_Click);
            this.LinkStart.Click += new System.EventHandler(this.LinkStart_Click);
            this.LinkStop.Click += new System.EventHandler(this.LinkStop_Click);
            this.LinkSendNow.Click += new System.EventHandler(this.LinkSendNow_Click);
        }
        #endregion
    }
}
