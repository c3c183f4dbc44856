/*
 * Shows one message and its attachments. On the first request it reads msgID from the query
 * string. A 36-character ID loads the message from the message store and marks it read. Any other
 * ID is parsed as an integer and sent to a plug-in assembly through reflection. Page_Load scans
 * the body for marker strings and checks the human services to set ViewState flags for contract,
 * transfer, retire and workflow handling. Page_Load binds the attachment grid last on every
 * request. The grid's GetDataSource handler re-reads the message from the stored MessageID and
 * also sets Url, which GetDownLoadUrl and ShowDownloadLink format download links from.
 */
namespace HrWebUIV92.MessageCenter
{
    using Kingdee.Erp.Base.Workflow;
    using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
    using Kingdee.ERP.HRMS.Common;
    using Kingdee.ERP.HRMS.Data;
    using Kingdee.ERP.HRMS.Human;
    using Kingdee.ERP.HRMS.SystemFrameworks;
    using Kingdee.ERP.HRMS.WebUI;
    using Kingdee.HR.Base;
    using Kingdee.Web.UI.WebControls;
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

    /// <summary>
    /// Page state lives in ViewState-backed properties, so values set on the first load are still
    /// there on postbacks.
    /// </summary>
    public class MyMessage : KDBasePage
    {
        protected System.Web.UI.WebControls.TextBox txtPageSize;
        protected System.Web.UI.WebControls.Label lbSender;
        protected System.Web.UI.WebControls.Label lbDate;
        protected System.Web.UI.WebControls.Label lbSubject;
        protected System.Web.UI.WebControls.TextBox txtPageIndex;
        protected System.Web.UI.WebControls.Literal messageBody;
        /// <summary>
        /// Reset to an empty string on first load, and set to "1" only when the body is recognised
        /// as a contract preview table.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdFlag;
        protected KDGrid dgItemList;
        /// <summary>
        /// Keeps the enum default unless the session holds the Human, SysManage or Recruit login
        /// system.
        /// </summary>
        protected LoginSystemEnum LoginSystem;

        protected bool IsInWorkFlow
        {
            get
            {
                // A missing or empty ViewState entry reads as false; any other stored value goes
                // through bool.Parse. The other flag properties below read their entries the same
                // way.
                return (((this.ViewState["IsInWorkFlow"] != null) && (this.ViewState["IsInWorkFlow"].ToString() != string.Empty)) && bool.Parse(this.ViewState["IsInWorkFlow"].ToString()));
            }
            set
            {
                this.ViewState["IsInWorkFlow"] = value;
            }
        }

        /// <summary>
        /// Set instead of IsInWorkFlow when the matching human service has IsUseWorkflow equal to
        /// 2.
        /// </summary>
        protected bool IsInBoth
        {
            get
            {
                return (((this.ViewState["IsInBoth"] != null) && (this.ViewState["IsInBoth"].ToString() != string.Empty)) && bool.Parse(this.ViewState["IsInBoth"].ToString()));
            }
            set
            {
                this.ViewState["IsInBoth"] = value;
            }
        }

        /// <summary>
        /// Unlike the other flags this is a plain auto-property, so it is false again on every
        /// postback and only holds a value during the first load.
        /// </summary>
        protected bool IsPreWarn { get; set; }

        protected bool IsContractPrevise
        {
            get
            {
                return (((this.ViewState["IsContractPrevise"] != null) && (this.ViewState["IsContractPrevise"].ToString() != string.Empty)) && bool.Parse(this.ViewState["IsContractPrevise"].ToString()));
            }
            set
            {
                this.ViewState["IsContractPrevise"] = value;
            }
        }

        protected bool IsContractRight
        {
            get
            {
                return (((this.ViewState["IsContractRight"] != null) && (this.ViewState["IsContractRight"].ToString() != string.Empty)) && bool.Parse(this.ViewState["IsContractRight"].ToString()));
            }
            set
            {
                this.ViewState["IsContractRight"] = value;
            }
        }

        protected bool IsTransferIn
        {
            get
            {
                return (((this.ViewState["IsTransferIn"] != null) && (this.ViewState["IsTransferIn"].ToString() != string.Empty)) && bool.Parse(this.ViewState["IsTransferIn"].ToString()));
            }
            set
            {
                this.ViewState["IsTransferIn"] = value;
            }
        }

        protected bool IsRetire
        {
            get
            {
                return (((this.ViewState["IsRetire"] != null) && (this.ViewState["IsRetire"].ToString() != string.Empty)) && bool.Parse(this.ViewState["IsRetire"].ToString()));
            }
            set
            {
                this.ViewState["IsRetire"] = value;
            }
        }

        /// <summary>
        /// Holds the permission code string for the transfer or retire permission; an empty value
        /// means the user has no such code.
        /// </summary>
        protected string RangeCode
        {
            get
            {
                if ((this.ViewState["RangeCode"] != null) && (this.ViewState["RangeCode"].ToString() != string.Empty))
                {
                    return this.ViewState["RangeCode"].ToString();
                }
                return string.Empty;
            }
            set
            {
                this.ViewState["RangeCode"] = value;
            }
        }

        /// <summary>
        /// Holds the raw msgID query value so the grid data source can reload the message on
        /// postbacks.
        /// </summary>
        protected string MessageID
        {
            get
            {
                return (this.ViewState["MessageID"] ?? string.Empty).ToString();
            }
            set
            {
                this.ViewState["MessageID"] = value;
            }
        }

        protected Guid AttachmentID
        {
            get
            {
                // The stored value is a boxed Guid, so it is unboxed directly, and Guid.Empty is
                // returned before anything is set.
                return (Guid)(this.ViewState["AttachmentID"] ?? Guid.Empty);
            }
            set
            {
                this.ViewState["AttachmentID"] = value;
            }
        }

        /// <summary>
        /// Composite format string with a {0} placeholder for the file ID, chosen by
        /// dgItemList_GetDatasource.
        /// </summary>
        protected string Url
        {
            get
            {
                return (this.ViewState["Url"] ?? string.Empty).ToString();
            }
            set
            {
                this.ViewState["Url"] = value;
            }
        }

        /// <summary>
        /// True when RangeCode is non-empty; it is computed only when the message is not
        /// workflow-only.
        /// </summary>
        protected bool IsHumanAffairRight
        {
            get
            {
                return (((this.ViewState["IsHumanAffairRight"] != null) && (this.ViewState["IsHumanAffairRight"].ToString() != string.Empty)) && bool.Parse(this.ViewState["IsHumanAffairRight"].ToString()));
            }
            set
            {
                this.ViewState["IsHumanAffairRight"] = value;
            }
        }

        /// <summary>
        /// Result of ProcessManage.ExistProcess for the current employee and the matched service.
        /// </summary>
        protected bool IsWorkflowRight
        {
            get
            {
                return (((this.ViewState["IsWorkflowRight"] != null) && (this.ViewState["IsWorkflowRight"].ToString() != string.Empty)) && bool.Parse(this.ViewState["IsWorkflowRight"].ToString()));
            }
            set
            {
                this.ViewState["IsWorkflowRight"] = value;
            }
        }

        /// <summary>
        /// Thin wrapper over the environment's reflection helper; it is used only for the plug-in
        /// message path.
        /// </summary>
        private object CreateInstance(string assemblyDll, string clsName, object[] args)
        {
            return KDEnvirment._CreateInstance(assemblyDll, clsName, args);
        }

        /// <summary>
        /// Builds the attachment rows for the grid and sets Url to match the source the rows came
        /// from.
        /// </summary>
        protected DataTable dgItemList_GetDatasource()
        {
            // Only 36-character IDs refer to stored messages, so plug-in messages get an empty
            // table with no columns.
            if (this.MessageID.Length != 0x24)
            {
                return new DataTable();
            }
            // The message is reloaded on every call instead of being cached.
            Message m = new Message(new Guid(this.MessageID));
            if (!string.IsNullOrEmpty(m.Attach) && m.Attach.Equals("HR_Pub_AttachmentFile", StringComparison.OrdinalIgnoreCase))
            {
                this.Url = "../Public/AttachmentFileDownload.aspx?FileID={0}";
                // This branch lists files by the AttachmentID saved in ViewState on first load,
                // not by the freshly loaded message.
                return PubAttachmentFile.GetListBySourceId("ALL", this.AttachmentID.ToString());
            }
            this.Url = "../HumanManage/AsscessoryDownload.aspx?AccessoryID={0}";
            // Otherwise the single accessory referenced by the message becomes at most one row.
            Accessory instance = Accessory.GetInstance(m.AttachmentID);
            // If no accessory is found, the returned table has no columns and no rows.
            DataTable table2 = new DataTable();
            if (instance != null)
            {
                table2.Columns.Add("FID", typeof(Guid));
                table2.Columns.Add("FFileName");
                // FFileSize is never filled here, so ShowFileSize receives DBNull for this row and
                // shows "--".
                table2.Columns.Add("FFileSize");
                table2.Columns.Add("FUploadDate", typeof(DateTime));
                DataRow row = table2.NewRow();
                row["FID"] = instance.ID;
                row["FFileName"] = instance.Filename;
                row["FUploadDate"] = instance.CreateDate;
                table2.Rows.Add(row);
            }
            return table2;
        }

        protected string GetDownLoadUrl(string fileID)
        {
            // For example, with the accessory Url and file ID "abc", the result is
            // "../HumanManage/AsscessoryDownload.aspx?AccessoryID=abc".
            return string.Format(this.Url, fileID);
        }

        private void GetDataSource(object sender, EventArgs e)
        {
            this.dgItemList.DataSource = this.dgItemList_GetDatasource();
            // FID is the key column that the accessory branch creates.
            this.dgItemList.DataKeyField = "FID";
        }

        private object InvokeMethod(object target, string methodName, object[] args)
        {
            return KDEnvirment._InvokeMethod(target, methodName, args);
        }

        /// <summary>
        /// Turns off paging and footers and sets localized header text for grid columns 1 to 4.
        /// Column 0 is left as declared.
        /// </summary>
        private void InitGrid()
        {
            this.dgItemList.AllowPaging = false;
            this.dgItemList.ShowFooter = false;
            this.dgItemList.ShowKDGridFooter = false;
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("管理", "009020035422");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("文件名", "009020035423");
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("大小(KB)", "009020035424");
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("上传时间", "009020035425");
        }

        protected override void OnInit(EventArgs e)
        {
            // Handlers must be attached before base.OnInit runs, so that Load and the grid's
            // data-source event are wired for this request.
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
            this.dgItemList.GetDataSource += new EventHandler(this.GetDataSource);
        }

        /// <summary>
        /// Resolves the login system on every request. On the first request only, it loads and
        /// displays the message and sets the flags. It always binds the grid at the end.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            base.PrepareResources(typeof(MyMessage));
            if ((this.Session["LoginSystemNumber"] != null) && ((LoginSystemEnum)this.Session["LoginSystemNumber"] == LoginSystemEnum.Human))
            {
                this.LoginSystem = LoginSystemEnum.Human;
            }
            else if ((this.Session["LoginSystemNumber"] != null) && ((LoginSystemEnum)this.Session["LoginSystemNumber"] == LoginSystemEnum.SysManage))
            {
                this.LoginSystem = LoginSystemEnum.SysManage;
            }
            else if ((this.Session["LoginSystemNumber"] != null) && ((LoginSystemEnum)this.Session["LoginSystemNumber"] == LoginSystemEnum.Recruit))
            {
                this.LoginSystem = LoginSystemEnum.Recruit;
            }
            // All message loading, read marking and flag setting happen once. Postbacks rely on
            // ViewState and only rebind the grid.
            if (!base.IsPostBack)
            {
                this.InitGrid();
                this.dgItemList.RegisteRequireGenerateAttribute("fileName", "FFileName");
                this.hdFlag.Value = "";
                string senderName = "";
                string subject = "";
                DateTime recDate = DateTime.MinValue;
                // Starts a log entry; the matching LogEnd call comes after the labels are filled.
                int logId = SystemManager.K3Log.LogStart(this);
                string strID = base.Request["msgID"];
                this.MessageID = strID;
                // 36 is the length of a hyphenated GUID string such as
                // xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx; any other ID takes the plug-in branch.
                if (strID.Length == 0x24)
                {
                    Guid msgId = new Guid(strID);
                    Message message = new Message(msgId);
                    senderName = message.Name;
                    subject = message.Subject;
                    recDate = message.RecDate;
                    this.AttachmentID = message.AttachmentID;
                    // Puts the message's own ID in place of each "@@@ID" placeholder in the body.
                    this.messageBody.Text = message.Body.Replace("@@@ID", msgId.ToString());
                    // Gives the report table an id, so the later search for "ContractTable" can
                    // find it. The class text is kept, so the IsPreWarn check still matches it.
                    this.messageBody.Text = this.messageBody.Text.Replace("class='solidborder reportTable'", "class='solidborder reportTable' id = 'ContractTable' ");
                    if (this.messageBody.Text.IndexOf("class='solidborder reportTable'") != -1)
                    {
                        this.IsPreWarn = true;
                    }
                    else
                    {
                        this.IsPreWarn = false;
                    }
                    // The contract case needs both the tagged table and "DataList". Because it is
                    // checked first, a contract body never sets the transfer or retire flags.
                    if ((this.messageBody.Text.IndexOf("ContractTable") != -1) && (this.messageBody.Text.IndexOf("DataList") != -1))
                    {
                        // Any non-empty permission code string for this fixed permission GUID
                        // grants contract rights; IsContractPrevise is set either way.
                        if (WebUtils.GetPermissionCodeString(new Guid("539FA153-B9FD-4270-9939-E9E13F5E347A")) != string.Empty)
                        {
                            this.IsContractRight = true;
                        }
                        this.IsContractPrevise = true;
                        this.hdFlag.Value = "1";
                    }
                    else if (this.messageBody.Text.IndexOf("f_TempTransfer_tableClick") != -1)
                    {
                        this.IsTransferIn = true;
                    }
                    else if (this.messageBody.Text.IndexOf("f_retire_tableClick") != -1)
                    {
                        this.IsRetire = true;
                    }
                    Message.UpdateReadStatus(msgId);
                    // Searches the human services for the one matching the body's retire or
                    // transfer marker. A service using workflow mode 1 sets IsInWorkFlow and mode
                    // 2 sets IsInBoth. The loop stops at the first match.
                    foreach (Service service in ServiceFactory.Instance.GetHumanServices())
                    {
                        if (service.IsUseWorkflow == 1)
                        {
                            if ((this.messageBody.Text.IndexOf("f_retire_tableClick") != -1) && service.ID.ToString().ToUpper().Equals("01BE7EE3-81FA-4542-BB1C-82C2477F428C"))
                            {
                                this.IsInWorkFlow = true;
                                this.IsWorkflowRight = ProcessManage.ExistProcess("01BE7EE3-81FA-4542-BB1C-82C2477F428C", WebUtils.CurrentEmployee);
                                break;
                            }
                            if ((this.messageBody.Text.IndexOf("f_TempTransfer_tableClick") != -1) && service.ID.ToString().ToUpper().Equals("3DA11C5D-F378-45DA-B27A-7FD587DFA266"))
                            {
                                this.IsInWorkFlow = true;
                                this.IsWorkflowRight = ProcessManage.ExistProcess("3DA11C5D-F378-45DA-B27A-7FD587DFA266", WebUtils.CurrentEmployee);
                                break;
                            }
                        }
                        if (service.IsUseWorkflow == 2)
                        {
                            if ((this.messageBody.Text.IndexOf("f_retire_tableClick") != -1) && service.ID.ToString().ToUpper().Equals("01BE7EE3-81FA-4542-BB1C-82C2477F428C"))
                            {
                                this.IsInBoth = true;
                                this.IsWorkflowRight = ProcessManage.ExistProcess("01BE7EE3-81FA-4542-BB1C-82C2477F428C", WebUtils.CurrentEmployee);
                                break;
                            }
                            if ((this.messageBody.Text.IndexOf("f_TempTransfer_tableClick") != -1) && service.ID.ToString().ToUpper().Equals("3DA11C5D-F378-45DA-B27A-7FD587DFA266"))
                            {
                                this.IsInBoth = true;
                                this.IsWorkflowRight = ProcessManage.ExistProcess("3DA11C5D-F378-45DA-B27A-7FD587DFA266", WebUtils.CurrentEmployee);
                                break;
                            }
                        }
                    }
                    // Also runs when IsInBoth is set, so a both-mode message gets its
                    // human-affairs permission checked as well.
                    if (!this.IsInWorkFlow)
                    {
                        if (this.messageBody.Text.IndexOf("f_TempTransfer_tableClick") != -1)
                        {
                            this.RangeCode = WebUtils.GetPermissionCodeString(new Guid("8239C77E-1C2D-4114-A5C0-25199428F072"));
                        }
                        else if (this.messageBody.Text.IndexOf("f_retire_tableClick") != -1)
                        {
                            this.RangeCode = WebUtils.GetPermissionCodeString(new Guid("05002E0B-9163-4D45-A65D-F571648D010F"));
                        }
                        // A body with neither marker leaves RangeCode empty, so IsHumanAffairRight
                        // ends up false.
                        if (this.RangeCode == string.Empty)
                        {
                            this.IsHumanAffairRight = false;
                        }
                        else
                        {
                            this.IsHumanAffairRight = true;
                        }
                    }
                }
                else
                {
                    // The plug-in assembly is loaded from the application's physical bin folder by
                    // file path, and its class is created by name.
                    string assemblyDll = base.Request.PhysicalApplicationPath + @"bin\Kingdee.K3.CRM.OPP.PlugIn.dll";
                    string clsName = "Kingdee.K3.CRM.OPP.PlugIn.MessagesPlugIn";
                    object target = this.CreateInstance(assemblyDll, clsName, null);
                    string methodName = "GetK3MessageBody";
                    // The non-GUID msgID is parsed as an integer ID for the plug-in.
                    object[] args = new object[] { int.Parse(base.Request["msgID"]) };
                    DataTable table = (DataTable)this.InvokeMethod(target, methodName, args);
                    // Only the first returned row is used, and the status update with value 1 is
                    // called only when such a row exists.
                    if ((table != null) && (table.Rows.Count > 0))
                    {
                        senderName = DbUtils.GetStringValue(table.Rows[0]["senderName"], "");
                        subject = DbUtils.GetStringValue(table.Rows[0]["Subject"], "");
                        recDate = DbUtils.GetDateTimeValue(table.Rows[0]["RecDate"], DateTime.MinValue);
                        this.messageBody.Text = DbUtils.GetStringValue(table.Rows[0]["MesContent"], "");
                        methodName = "UpdateMessageStatus";
                        object[] objArray2 = new object[] { args[0], 1 };
                        this.InvokeMethod(target, methodName, objArray2);
                    }
                }
                // If nothing was found, the date label shows DateTime.MinValue.
                this.lbDate.Text = recDate.ToString();
                // With a recognised login system, the sender shown comes from the senderName query
                // parameter. Otherwise it is the message's sender, or a localized default when
                // that is empty.
                if (this.LoginSystem != default(LoginSystemEnum))
                {
                    this.lbSender.Text = HttpUtility.HtmlEncode(base.Request["senderName"]);
                }
                else if (senderName != string.Empty)
                {
                    this.lbSender.Text = HttpUtility.HtmlEncode(senderName);
                }
                else
                {
                    this.lbSender.Text = HRResource.GetResource("人力资源系统", "009020033522");
                }
                this.lbSubject.Text = HttpUtility.HtmlEncode(subject);
                SystemManager.K3Log.LogEnd(logId, 0);
            }
            // Runs on every request, so the grid's data source is rebuilt from ViewState on
            // postbacks too.
            this.dgItemList.DataBind();
        }

        protected string ShowDownloadLink(object fid)
        {
            // Builds an anchor whose click sends the frmDownload frame to the URI-encoded download
            // URL for this file ID.
            return ("<a style=\"COLOR: blue;cursor:hand; TEXT-DECORATION: underline\" onclick=\"javascript:frmDownload.navigate(encodeURI('" + this.GetDownLoadUrl(fid.ToString()) + "'))\">" + HRResource.GetResource("下载", "009020035427") + "</a>&nbsp;");
        }

        protected string ShowFileSize(object fileSize)
        {
            // A missing size shows as "--" instead of a number.
            if (fileSize == DBNull.Value)
            {
                return "--";
            }
            // Converts bytes to kilobytes with up to two decimals, for example 1536 becomes 1.5
            // and 2048 becomes 2.
            return ((Convert.ToInt32(fileSize) / 1024d)).ToString("0.##");
        }
    }
}
