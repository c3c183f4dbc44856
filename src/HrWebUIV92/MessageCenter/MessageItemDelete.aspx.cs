/*
 * Shows a confirmation page for deleting messages and then deletes them. Both the first load and
 * the confirm button read the comma-separated IDs in the DeleteUsersID request parameter. An entry
 * of 36 characters is treated as a Guid and loaded through Message. Any other entry is parsed as
 * an integer and handled by a plug-in class that is loaded by reflection from the application's
 * bin folder. The first load lists the numbered subjects. The confirm click deletes each entry and
 * then writes script that closes the window. The constructor hooks Page_Init, whose
 * InitializeComponent call attaches both the Load and Click handlers.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.MessageCenter
{
    /// <summary>
    /// MessageItemDelete 的摘要说明。
    /// </summary>
    public class MessageItemDelete : Kingdee.HR.Base.KDBasePage
    {
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgHightLevel;
        protected System.Web.UI.WebControls.Literal ltDeleteItemInfo;
        protected System.Web.UI.WebControls.Label lbShowText;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnSave;
        protected System.Web.UI.WebControls.Literal ltscript;
        public MessageItemDelete()
        {
            // Without this hook InitializeComponent never runs, so neither Page_Load nor
            // btnSave_Click would be attached.
            this.Page.Init += new System.EventHandler(this.Page_Init);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            //加载资源文件中的语言资源
            base.PrepareResources(typeof(MessageItemDelete));

            // On postbacks the subject list is not rebuilt, so btnSave_Click only deletes.
            if (!IsPostBack)
            {
                string DeleteUsersID;
                string[] s;
                string items = string.Empty;
                this.lbShowText.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("你真的要删除下列消息吗？", "009020036272");
                DeleteUsersID = Request.Params["DeleteUsersID"];
                // For example, a Guid string followed by "17" gives two entries; an empty entry
                // from a trailing comma reaches int.Parse and throws.
                s = DeleteUsersID.Split(new char[] { ',' });
                int num = 1;
                for (int i = 0; i < s.Length; i++)
                {
                    try
                    {
                        // Thirty-six characters is the length of a hyphenated Guid string; every
                        // other length goes to the plug-in lookup by integer ID.
                        if (s[i].Length == 36)
                        {
                            Message msg = new Message(new Guid(s[i]));
                            if (msg != null)
                            {
                                items += num + ": " + HttpUtility.HtmlEncode(msg.Subject) + "<BR>";
                            }
                        }
                        else
                        {
                            items += num + ": " + GetMesSubject(int.Parse(s[i])) + "<BR>";
                        }
                        // The counter advances only after an entry succeeds, so the numbering
                        // stays consecutive when the empty catch skips a failing entry.
                        num++;
                    }
                    catch { }
                }
                this.ltDeleteItemInfo.Text = items;
            }
        }

        private void Page_Init(object sender, System.EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
        }
        private void WindowClose()
        {
            this.ltscript.Text = "m_dictReturn = true;window.close();";
        }
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.Load += new System.EventHandler(this.Page_Load);
            this.imgHightLevel.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("高级>>", "009020034986");
            this.btnSave.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");
        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            // The IDs are read again from the request. With no try/catch here, a malformed entry
            // throws, ends the loop and skips WindowClose, while earlier entries stay deleted.
            string DeleteUsersID = Request.Params["DeleteUsersID"];
            string[] s = DeleteUsersID.Split(new Char[] { ',' });
            foreach (string str in s)
            {
                if (str.Length == 36)
                {
                    Message msg = new Message(new Guid(str));
                    if (msg != null)
                    {
                        // Only messages addressed to the current user are dropped; any other Guid
                        // is passed over without notice.
                        if (msg.RecieverID == WebUtils.CurrentUser.ID)
                        {
                            msg.Drop();
                        }
                    }
                    else
                    {
                        throw new Exception(str);
                    }
                }
                else
                {
                    #region 反射删除数据中心的消息
                    // Each integer entry loads a fresh plug-in instance and calls its
                    // DeleteMessage with the parsed ID.
                    string sAssemblyDll = Request.PhysicalApplicationPath + "bin\\Kingdee.K3.CRM.OPP.PlugIn.dll";
                    string sClsName = "Kingdee.K3.CRM.OPP.PlugIn.MessagesPlugIn";
                    object oTarget = CreateInstance(sAssemblyDll, sClsName, null);
                    string methodName = "DeleteMessage";
                    object[] args = new object[1];
                    int id = int.Parse(str);
                    args[0] = id;
                    InvokeMethod(oTarget, methodName, args);
                    #endregion
                }
            }
            WindowClose();
        }

        /// <summary>
        /// Passes the assembly path and class name to the shared framework helper; both callers
        /// pass null constructor arguments.
        /// </summary>
        private object CreateInstance(string assemblyDll, string clsName, object[] args)
        {
            return Kingdee.ERP.HRMS.SystemFrameworks.KDEnvirment._CreateInstance(assemblyDll, clsName, args);
        }
        private object InvokeMethod(object target, string methodName, object[] args)
        {
            return Kingdee.ERP.HRMS.SystemFrameworks.KDEnvirment._InvokeMethod(target, methodName, args);
        }
        /// <summary>
        /// Loads the plug-in and casts the result of its GetMesSubject to string. A failure here is
        /// caught in Page_Load, which then skips the entry.
        /// </summary>
        private string GetMesSubject(int mesID)
        {
            string sAssemblyDll = Request.PhysicalApplicationPath + "bin\\Kingdee.K3.CRM.OPP.PlugIn.dll";
            string sClsName = "Kingdee.K3.CRM.OPP.PlugIn.MessagesPlugIn";
            object oTarget = CreateInstance(sAssemblyDll, sClsName, null);
            string methodName = "GetMesSubject";
            object[] args = new object[1];
            args[0] = mesID;
            return (string)InvokeMethod(oTarget, methodName, args);
        }
    }
}
