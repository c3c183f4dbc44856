/*
 * Edits one scheme for mailing HR index data, loading it by a query-string id and saving it back.
 * On first load Page_Load copies isstart and schemeid from the query string into hidden fields. It
 * then fills the day-of-month and weekday lists, builds the recipient grid and, when schemeid is
 * set, fills the controls from the stored HRIndexMailSetting. On OK, save runs inside a
 * RunInTransaction, writing the setting, its detail send dates from KDXGrid1 and its recipients
 * from Kdxgrid2. The schemeid hidden field is the shared switch: empty means create a new scheme,
 * otherwise update that one.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.HR.Base;
using System.Xml;

namespace HrWebUIV92.Public
{
	public class HRIndex_MainSettingEdit : KDBasePage
    {
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgCancel;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnOK;
        protected Kingdee.ERP.Web.UI.WebControls.KDXGrid KDXGrid1;
        protected Kingdee.ERP.Web.UI.WebControls.KDXGrid Kdxgrid2;
        protected System.Web.UI.WebControls.RadioButton rbhr;
        protected System.Web.UI.WebControls.RadioButton rbname;
        protected System.Web.UI.WebControls.TextBox txtsendername;
        protected System.Web.UI.WebControls.TextBox txtcontact;
        protected System.Web.UI.WebControls.TextBox txtmailremark;
        protected System.Web.UI.WebControls.RadioButton rbontime;
        protected System.Web.UI.WebControls.RadioButton rbmonth;
        protected System.Web.UI.WebControls.DropDownList drpmonth;
        protected System.Web.UI.WebControls.RadioButton rbweek;
        protected System.Web.UI.WebControls.DropDownList drpweek;
        protected System.Web.UI.WebControls.TextBox txtSchemeName;
        protected System.Web.UI.WebControls.TextBox txtMailTitle;
        protected System.Web.UI.WebControls.RadioButton rbdetailtime;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid;
        /// <summary>
        /// Filled from the query string on first load; nothing else in this page reads it.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden isstart;
        /// <summary>
        /// Its text is rendered into the page; closewindow writes script into it only after the
        /// transaction succeeds.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltscript;
        /// <summary>
        /// Holds the scheme Guid as text across postbacks. Empty selects the create path in save
        /// and skips loading in init_scheme; init_kdxgrid and init_kdxgrid2 also treat null as
        /// absent.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden schemeid;

		/// <summary>
		/// All setup runs only on the first request. On postbacks the controls keep their state,
		/// and re-running init_drpmonth or init_drpweek would add a second copy of every item.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            base.PrepareResources(typeof(HRIndex_MainSettingEdit));
            if (!this.IsPostBack)
            {
                rbhr.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("人力资源系统", "009020035736");
                rbname.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("发件人名称", "009020035739");
                rbmonth.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("每月", "009020035743");
                rbweek.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("每周", "009020035744");
                rbontime.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("设置具体发送日期", "009020035746");
                this.rbdetailtime.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("设置具体发送日期", "009020035746");
                KDXGrid1.Headers[0].Columns[0].Caption = Kingdee.ERP.HRMS.Common.HRResource.GetResource("序号", "009020035747");
                KDXGrid1.Headers[0].Columns[1].Caption = Kingdee.ERP.HRMS.Common.HRResource.GetResource("发送日期", "009020035748");

                // The hidden fields must be set before the calls below, because init_kdxgrid2 and
                // init_scheme both read schemeid.Value.
                isstart.Value = Request["isstart"];
                schemeid.Value = Request["schemeid"];
                // The dropdowns are filled before init_scheme because it selects items by
                // comparing their values with the stored SendTime.
                init_drpmonth();
                init_drpweek();

                init_kdxgrid2();

                init_scheme();
            }
		}

        /// <summary>
        /// Does nothing for a new scheme. Otherwise it loads the record by Guid; a schemeid that is
        /// not a valid Guid makes new Guid throw FormatException. SenderType 0 checks the HR system
        /// option; any other value checks the named-sender option and shows the stored sender.
        /// SendType picks one schedule radio, and values outside 0–3 leave every schedule radio
        /// unchecked.
        /// </summary>
        private void init_scheme()
        {
            if (schemeid.Value != "")
            {
                HRIndexMailSetting hms = new HRIndexMailSetting(new Guid(schemeid.Value));
                this.txtSchemeName.Text = hms.SchemeName;

                if (hms.SenderType == 0)
                {
                    rbhr.Checked = true;
                }
                else
                {
                    rbname.Checked = true;
                    txtsendername.Text = hms.Sender;
                }
                txtcontact.Text = hms.SenderContact;
                txtmailremark.Text = hms.MailRemark;
                txtMailTitle.Text = hms.MailTitle;

                switch (hms.SendType)
                {
                    case 0:
                        rbontime.Checked = true;
                        break;
                    case 1:
                        rbmonth.Checked = true;
                        // Matches on the string form of SendTime. For example, SendTime 15 selects
                        // the item valued "15", at index 14. With no match the list keeps its
                        // first item selected.
                        for (int i = 0; i < drpmonth.Items.Count; i++)
                        {
                            if (drpmonth.Items[i].Value == hms.SendTime.ToString())
                            {
                                drpmonth.SelectedIndex = i;
                                break;
                            }
                        }
                        break;
                    case 2:
                        rbweek.Checked = true;
                        for (int i = 0; i < drpweek.Items.Count; i++)
                        {
                            if (drpweek.Items[i].Value == hms.SendTime.ToString())
                            {
                                drpweek.SelectedIndex = i;
                                break;
                            }
                        }
                        break;
                    case 3:
                        this.rbdetailtime.Checked = true;
                        // Only this send type fills KDXGrid1 from stored dates; for the other
                        // types the grid keeps the content it was given in markup.
                        this.init_kdxgrid();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// save is passed as a delegate so all its writes share one transaction. Any exception it
        /// throws is caught here and shown as a localized warning with the exception message, and
        /// the window stays open. The transaction object is disposed on both paths.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Kingdee.ERP.HRMS.Common.RunInTransaction trans = new Kingdee.ERP.HRMS.Common.RunInTransaction();
            Kingdee.ERP.HRMS.Common.RunInTransactionDelegate transaction = new Kingdee.ERP.HRMS.Common.RunInTransactionDelegate(save);
            try
            {
                trans.Run(transaction);
                trans.Dispose();
                this.closewindow();
            }
            catch (Exception ex)
            {
                trans.Dispose();
                this.Page.RegisterClientScriptBlock(Guid.NewGuid().ToString(), Kingdee.ERP.HRMS.SystemFrameworks.ShowMessage.ShowMsg("warn", "", Kingdee.ERP.HRMS.Common.HRResource.GetResource("操作失败", "009020035735"), ex.Message));
            }
        }

        /// <summary>
        /// Reads every input control, then either creates a record with a fresh Guid or updates the
        /// one named by schemeid. It replaces that scheme's detail dates and recipients, and for
        /// send type 0 it sends at once. Any exception propagates to btnOK_Click.
        /// </summary>
        private void save()
        {
            string schemename = this.txtSchemeName.Text;
            string maintitle = this.txtMailTitle.Text;
            int sendertype = 0;
            // The default sender is the localized HR system name. It is replaced by the typed name
            // only when the named-sender option is chosen.
            string sender = Kingdee.ERP.HRMS.Common.HRResource.GetResource("人力资源系统", "009020035736");
            if (rbhr.Checked)
            {
                sendertype = 0;
            }
            else
            {
                sendertype = 1;
                sender = this.txtsendername.Text;
            }
            string senderc = this.txtcontact.Text;
            string remark = this.txtmailremark.Text;
            int sendType = 0;
            string sendTime = "";
            // The four checks run in sequence, so if more than one radio were checked the last one
            // would win. If none is checked, sendType stays 0 and sendTime stays empty, so
            // int.Parse below throws.
            if (rbontime.Checked)
            {
                sendType = 0;
                sendTime = "0";
            }
            if (rbmonth.Checked)
            {
                sendType = 1;
                sendTime = this.drpmonth.SelectedItem.Value.ToString();
            }
            if (rbweek.Checked)
            {
                sendType = 2;
                sendTime = this.drpweek.SelectedItem.Value.ToString();
            }
            // The detail-dates type leaves sendTime empty; both branches below skip int.Parse when
            // sendType is 3.
            if (rbdetailtime.Checked)
            {
                sendType = 3;
            }

            HRIndexMailSetting hms;
            if (schemeid.Value == "")
            {
                // This id is used both for the setting and as MailSettingID for every date and
                // recipient row created in this branch.
                Guid id = Guid.NewGuid();
                hms = new HRIndexMailSetting();
                hms.ID = id;
                hms.SchemeName = schemename;
                hms.MailTitle = maintitle;
                hms.Sender = sender;
                hms.SenderType = sendertype;
                hms.SenderContact = senderc;
                if (sendType != 3)
                {
                    hms.SendTime = int.Parse(sendTime);
                }
                hms.SendType = sendType;
                hms.MailRemark = remark;
                // Only the date part is kept. The update branch never assigns CreateDate, so the
                // original value stays.
                hms.CreateDate = DateTime.Now.Date;
                hms.Save();

                if (sendType == 3)//明细日期
                {
                    // Each ROW under DATA/ROWGROUP carries the date as the text of its second
                    // CELL, the layout init_kdxgrid writes. Rows with an empty date are skipped.
                    // DateTime.Parse uses the current culture and throws on unparseable text,
                    // which aborts the whole save.
                    string xml = KDXGrid1.DataXml;
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(xml);
                    XmlNode root = xmlDoc.SelectSingleNode("DATA/ROWGROUP");
                    XmlNodeList list = root.ChildNodes;
                    foreach (XmlNode node in list)
                    {
                        XmlNodeList nodelist = node.ChildNodes;
                        string senddatestr = nodelist[1].Attributes["text"].Value;
                        if (senddatestr != "")
                        {
                            HRIndexSendDate senddate = new HRIndexSendDate();
                            senddate.ID = Guid.NewGuid();
                            senddate.MailSettingID = id;
                            senddate.SendDate = DateTime.Parse(senddatestr);
                            senddate.Save();
                        }
                    }
                }

                this.SaveRecipients(hms);
            }
            else
            {
                // Loads the stored record and overwrites its editable fields in place.
                hms = new HRIndexMailSetting(new Guid(schemeid.Value));
                hms.SchemeName = schemename;
                hms.MailTitle = maintitle;
                hms.Sender = sender;
                hms.SenderType = sendertype;
                hms.SenderContact = senderc;
                // Leaving the detail-dates type removes any stored dates for this scheme, so a
                // schedule that has changed type does not keep them.
                if (sendType != 3)
                {
                    HRIndexSendDate.DeleteDateList(hms.ID);
                    hms.SendTime = int.Parse(sendTime);
                    
                }
                hms.SendType = sendType;
                hms.MailRemark = remark;
                hms.Save();

                //明细日期
                if (sendType == 3)
                {
                    string xml = KDXGrid1.DataXml;
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(xml);
                    XmlNode root = xmlDoc.SelectSingleNode("DATA/ROWGROUP");
                    XmlNodeList list = root.ChildNodes;
                    // Old dates are cleared before the grid rows are inserted, so saving twice
                    // does not duplicate them. SendTime is not touched for type 3 and keeps its
                    // previous value.
                    HRIndexMailSetting.RemoveSendDate(hms.ID);
                    foreach (XmlNode node in list)
                    {
                        XmlNodeList nodelist = node.ChildNodes;
                        string senddatestr = nodelist[1].Attributes["text"].Value;
                        if (senddatestr != "")
                        {
                            HRIndexSendDate senddate = new HRIndexSendDate();
                            senddate.ID = Guid.NewGuid();
                            senddate.MailSettingID = hms.ID;
                            senddate.SendDate = DateTime.Parse(senddatestr);
                            senddate.Save();
                        }
                    }
                }
                

                // Recipients are replaced wholesale: every existing row for the scheme is removed
                // and the grid contents are written again.
                HRIndexMailSetting.RemoveRecipients(hms.ID);
                this.SaveRecipients(hms);
            }
            // An immediate-send scheme is sent right after saving, still inside the transaction.
            if (sendType == 0)
            {
                this.SendOnTime(hms);
            }
        }

        /// <summary>
        /// Reads Kdxgrid2 using the column layout that init_kdxgrid2 writes. The first cell's tag
        /// holds the employee Guid and the sixth cell's text holds the mail salutation. Rows with
        /// an empty tag are skipped. A tag that is not a Guid throws FormatException, and that
        /// aborts the save.
        /// </summary>
        private void SaveRecipients(HRIndexMailSetting hms)
        {
            string xml = Kdxgrid2.DataXml;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);
            XmlNode root = xmlDoc.SelectSingleNode("DATA/ROWGROUP");
            XmlNodeList list = root.ChildNodes;
            foreach (XmlNode node in list)
            {
                XmlNodeList nodelist = node.ChildNodes;
                string empid = nodelist[0].Attributes["tag"].Value;
                string title = nodelist[5].Attributes["text"].Value;
                if (empid != "")
                {
                    HRIndexRecipient re = new HRIndexRecipient();
                    re.ID = Guid.NewGuid();
                    re.MailSettingID = hms.ID;
                    re.RecipientID = new System.Guid(empid);
                    re.Title = title;
                    re.Save();
                }
            }
        }

        /// <summary>
        /// Send errors are caught here and never reach trans.Run, so the setting still commits.
        /// closewindow still runs after it, so the response carries both the warning script and the
        /// close script.
        /// </summary>
        private void SendOnTime(HRIndexMailSetting hms)
        {
            try
            {
                HRIndexMailSetting.SentData(hms);
            }
            catch (Exception ex)
            {
                this.Page.RegisterClientScriptBlock(Guid.NewGuid().ToString(), Kingdee.ERP.HRMS.SystemFrameworks.ShowMessage.ShowMsg("warn", "", Kingdee.ERP.HRMS.Common.HRResource.GetResource("操作失败", "009020035735"), ex.Message));
            }
        }

        private void closewindow()
        {
            // Sets pagereturnvalue to true and then closes the browser window.
            ltscript.Text = "pagereturnvalue=true;window.close();";
        }

        /// <summary>
        /// Values "1" to "31" are the SendTime numbers stored for the monthly type, and init_scheme
        /// matches on them. Each label is the number followed by a localized suffix. All 31 days
        /// are offered whatever the month.
        /// </summary>
        private void init_drpmonth()
        {
            drpmonth.Items.Add(new ListItem("1" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "1"));
            drpmonth.Items.Add(new ListItem("2" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "2"));
            drpmonth.Items.Add(new ListItem("3" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "3"));
            drpmonth.Items.Add(new ListItem("4" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "4"));
            drpmonth.Items.Add(new ListItem("5" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "5"));
            drpmonth.Items.Add(new ListItem("6" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "6"));
            drpmonth.Items.Add(new ListItem("7" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "7"));
            drpmonth.Items.Add(new ListItem("8" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "8"));
            drpmonth.Items.Add(new ListItem("9" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "9"));
            drpmonth.Items.Add(new ListItem("10" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "10"));
            drpmonth.Items.Add(new ListItem("11" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "11"));
            drpmonth.Items.Add(new ListItem("12" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "12"));
            drpmonth.Items.Add(new ListItem("13" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "13"));
            drpmonth.Items.Add(new ListItem("14" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "14"));
            drpmonth.Items.Add(new ListItem("15" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "15"));
            drpmonth.Items.Add(new ListItem("16" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "16"));
            drpmonth.Items.Add(new ListItem("17" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "17"));
            drpmonth.Items.Add(new ListItem("18" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "18"));
            drpmonth.Items.Add(new ListItem("19" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "19"));
            drpmonth.Items.Add(new ListItem("20" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "20"));
            drpmonth.Items.Add(new ListItem("21" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "21"));
            drpmonth.Items.Add(new ListItem("22" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "22"));
            drpmonth.Items.Add(new ListItem("23" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "23"));
            drpmonth.Items.Add(new ListItem("24" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "24"));
            drpmonth.Items.Add(new ListItem("25" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "25"));
            drpmonth.Items.Add(new ListItem("26" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "26"));
            drpmonth.Items.Add(new ListItem("27" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "27"));
            drpmonth.Items.Add(new ListItem("28" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "28"));
            drpmonth.Items.Add(new ListItem("29" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "29"));
            drpmonth.Items.Add(new ListItem("30" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "30"));
            drpmonth.Items.Add(new ListItem("31" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("号", "009020035768"), "31"));
        }

        /// <summary>
        /// Values "1" to "7" are the SendTime numbers stored for the weekly type, in the order of
        /// the seven localized day labels.
        /// </summary>
        private void init_drpweek()
        {
            drpweek.Items.Add(new ListItem(Kingdee.ERP.HRMS.Common.HRResource.GetResource("一", "009020035761"), "1"));
            drpweek.Items.Add(new ListItem(Kingdee.ERP.HRMS.Common.HRResource.GetResource("二", "009020035762"), "2"));
            drpweek.Items.Add(new ListItem(Kingdee.ERP.HRMS.Common.HRResource.GetResource("三", "009020035763"), "3"));
            drpweek.Items.Add(new ListItem(Kingdee.ERP.HRMS.Common.HRResource.GetResource("四", "009020035764"), "4"));
            drpweek.Items.Add(new ListItem(Kingdee.ERP.HRMS.Common.HRResource.GetResource("五", "009020035765"), "5"));
            drpweek.Items.Add(new ListItem(Kingdee.ERP.HRMS.Common.HRResource.GetResource("六", "009020035766"), "6"));
            drpweek.Items.Add(new ListItem(Kingdee.ERP.HRMS.Common.HRResource.GetResource("日", "009020035767"), "7"));
        }

        private void init_kdxgrid()
        {
            string xmldata = "<DATA>\r\n\t\t\t\t<ROWGROUP>\r\n\t\t\t\t\t@@rows\r\n   \t\t\t\t</ROWGROUP>\r\n\t\t\t\t<FUNCGROUP>\t\t\r\n\t\t\t\t</FUNCGROUP>\r\n\t\t\t</DATA>\r\n\t\t\t";
            DataTable dtdest;
            // Without a scheme id an empty DataTable is used, so the grid gets the template with
            // no rows.
            if (this.schemeid.Value != null && this.schemeid.Value != "")
            {
                dtdest = HRIndexMailSetting.GetDetailSendTime(this.schemeid.Value);
            }
            else
            {
                dtdest = new DataTable();
            }
            System.Text.StringBuilder rows = new System.Text.StringBuilder();
            for (int i = 0; i < dtdest.Rows.Count; i++)
            {
                int num = i + 1;
                // SecurityElement.Escape encodes quotes and angle brackets, so the value cannot
                // break out of the single-quoted attribute.
                rows.Append("<ROW><CELL text='" + num + "' value='" + i + "' tag='" + System.Security.SecurityElement.Escape(dtdest.Rows[i]["id"].ToString()) + "'></CELL>");
                rows.Append("<CELL text='" + (DateTime.Parse(dtdest.Rows[i]["senddate"].ToString())).ToShortDateString() + "' value='' tag=''></CELL>");
                rows.Append("</ROW>");
            }
            xmldata = xmldata.Replace("@@rows", rows.ToString()); ; 
            this.KDXGrid1.Headers[0].Columns[0].Caption = Kingdee.ERP.HRMS.Common.HRResource.GetResource("序号", "009020035747");
            this.KDXGrid1.Headers[0].Columns[1].Caption = Kingdee.ERP.HRMS.Common.HRResource.GetResource("发送日期", "009020035748");
            this.KDXGrid1.DataXml = xmldata;
        }

        /// <summary>
        /// Builds six-cell recipient rows. Cell 0 has the 0-based index as text (unlike KDXGrid1,
        /// which counts from 1) and the employee id as tag. Cells 1 to 3 hold name, unit and
        /// position. Cell 4 holds the gender name as text and the raw sex code as tag. Cell 5 holds
        /// the salutation. SaveRecipients reads cells 0 and 5, so this order must not change.
        /// </summary>
        protected void init_kdxgrid2()
        {
            string xmldata = "<DATA>\r\n\t\t\t\t<ROWGROUP>\r\n\t\t\t\t\t@@rows\r\n   \t\t\t\t</ROWGROUP>\r\n\t\t\t\t<FUNCGROUP>\t\t\r\n\t\t\t\t</FUNCGROUP>\r\n\t\t\t</DATA>\r\n\t\t\t";
            DataTable dtdest;
            if (this.schemeid.Value != null && this.schemeid.Value != "")
            {
                dtdest = HRIndexMailSetting.GetSchemeRecipient(this.schemeid.Value);
            }
            else
            {
                dtdest = new DataTable();
            }
            System.Text.StringBuilder rows = new System.Text.StringBuilder();
            string gender = "";
            for (int i = 0; i < dtdest.Rows.Count; i++)
            {
                // The stored sex code is turned into a display name. The code itself is kept
                // separately in cell 4's tag.
                gender = Kingdee.ERP.HRMS.BusinessFacade.RCSystem.CodeConvert.GetSexName(dtdest.Rows[i]["sex"].ToString());
                rows.Append("<ROW><CELL text='" + i + "' value='' tag='" + System.Security.SecurityElement.Escape(dtdest.Rows[i]["employeid"].ToString()) + "'></CELL>");
                rows.Append("<CELL text='" + System.Security.SecurityElement.Escape(dtdest.Rows[i]["employeename"].ToString()) + "' value='' tag=''></CELL>");
                rows.Append("<CELL text='" + System.Security.SecurityElement.Escape(dtdest.Rows[i]["unitname"].ToString()) + "' value='' tag=''></CELL>");
                rows.Append("<CELL text='" + System.Security.SecurityElement.Escape(dtdest.Rows[i]["positionname"].ToString()) + "' value='' tag=''></CELL>");
                rows.Append("<CELL text='" + System.Security.SecurityElement.Escape(gender) + "' value='' tag='" + System.Security.SecurityElement.Escape(dtdest.Rows[i]["sex"].ToString()) + "'></CELL>");
                rows.Append("<CELL text='" + System.Security.SecurityElement.Escape(dtdest.Rows[i]["title"].ToString()) + "' value='' tag=''></CELL>");
                rows.Append("</ROW>");
            }
            xmldata = xmldata.Replace("@@rows", rows.ToString()); ;
            // Captions are reassigned here, in the same column order as the cells built above.
            this.Kdxgrid2.Headers[0].Columns[0].Caption = Kingdee.ERP.HRMS.Common.HRResource.GetResource("序号", "009020035747");
            this.Kdxgrid2.Headers[0].Columns[1].Caption = Kingdee.ERP.HRMS.Common.HRResource.GetResource("姓名", "009020033823");
            this.Kdxgrid2.Headers[0].Columns[2].Caption = Kingdee.ERP.HRMS.Common.HRResource.GetResource("组织单元", "009020035750");
            this.Kdxgrid2.Headers[0].Columns[3].Caption = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职位", "009020034042");
            this.Kdxgrid2.Headers[0].Columns[4].Caption = Kingdee.ERP.HRMS.Common.HRResource.GetResource("性别", "009020035546");
            this.Kdxgrid2.Headers[0].Columns[5].Caption = Kingdee.ERP.HRMS.Common.HRResource.GetResource("邮件称呼", "009020035751");
            this.Kdxgrid2.DataXml = xmldata;
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Load and Click handlers are attached
        /// before the page reaches its load phase.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.imgCancel.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("取消", "009020033877");
            this.btnOK.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");
        }
		#endregion
	}
}
