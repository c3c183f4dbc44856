/*
 * Page for choosing recipients of the message whose ID arrives in the MessageID request parameter.
 * The constructor hooks Page_Init, which wires the button and Load handlers. On the first request
 * Page_Load fills the user list from the employee user list, and on every request it makes sure a
 * user is selected. The add and remove buttons build a Message for that ID and rebind the
 * recipient list. The confirm button returns to Send.aspx with the same MessageID.
 */
using System;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;


namespace HrWebUIV92.MessageCenter
{
    public class RecipientsList : Kingdee.HR.Base.KDBasePage
    {

        #region Web 窗体设计器生成的代码
 
        protected System.Web.UI.WebControls.ListBox lbxUserList;
        protected System.Web.UI.WebControls.ListBox lbxRecipientList;
        protected System.Web.UI.WebControls.ImageButton ImageDelete;
        protected System.Web.UI.WebControls.ImageButton ImageAdd;
        protected System.Web.UI.WebControls.ImageButton imgBtnSure;

        #endregion

        #region 页面事件
        //页面构造函数
        public RecipientsList()
        {
            // Subscribing in the constructor makes Page_Init, and with it the handler wiring in
            // InitializeComponent, run during the page's Init event.
            this.Page.Init += new System.EventHandler(Page_Init);
        }
        //初始化图片
        private void InitialServerImg()
        {
            // Button images are resolved one folder up, under the image folder given by
            // ImagePackURL.
            ImageAdd.ImageUrl = "../" + this.ImagePackURL + "/btn_allright_1.gif";
            ImageDelete.ImageUrl = "../" + this.ImagePackURL + "/btn_allleft_1.gif";
            imgBtnSure.ImageUrl = "../" + this.ImagePackURL + "/btn_sure_1.gif";
        }

        //页面加载事件
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.IsPostBack)
            {
                //使用公共控件，使界面风格一致。
                InitialServerImg();
                //把listbox 置为多选
                this.lbxRecipientList.SelectionMode = System.Web.UI.WebControls.ListSelectionMode.Multiple;
                this.lbxUserList.SelectionMode = System.Web.UI.WebControls.ListSelectionMode.Multiple;

                //构造UserList框并填充
                lbxUserList.DataValueField = "ID";                          //设置Value
                lbxUserList.DataTextField = "Name";                         //设置Text
                // Each list item takes its value from the ID field and its text from the Name
                // field of the user rows.
                lbxUserList.DataSource = Employee.UserList();      //调用业务层函数，获取UserList并和UserList绑定
                lbxUserList.DataBind();     //UserList绑定(显示到UserList框中)

                this.lbxRecipientList_Bind();   //调用函数，绑定消息接受者列表
            }
            //解决取得UserList.SelectedItem.Value属性时出错。
            if ((lbxUserList.Items.Count > 0) && (lbxUserList.SelectedItem == null))
            {
                lbxUserList.SelectedIndex = 0;
            }
        }
        //页面初始化
        private void Page_Init(object sender, System.EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
        }
        //
        // 设计器支持所需的方法 - 不要使用代码编辑器修改
        // 此方法的内容。
        //
        private void InitializeComponent()
        {
            this.ImageAdd.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton2_Click);
            this.ImageDelete.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton1_Click);
            this.imgBtnSure.Click += new System.Web.UI.ImageClickEventHandler(this.imgBtnSure_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 事件
        private void drdGroupList_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }
        #endregion

        #region 自定义方法
        //绑定消息接受者列表
        private void lbxRecipientList_Bind()
        {
            //取得消息ID
            Guid msgId = new Guid(Request.Params["MessageID"]);

            //构造消息对象
            Message rMess = new Message(msgId);
        }
        #endregion

        #region Button事件
        //移除按钮
        private void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Acts only when the recipient list has items and one of them is selected; otherwise
            // the click does nothing.
            if ((lbxRecipientList.Items.Count > 0) && (lbxRecipientList.SelectedItem != null))
            {
                Guid msgId = new Guid(Request.Params["MessageID"]);

                Message rMess = new Message(msgId);
                this.lbxRecipientList_Bind();//绑定
            }
        }
        //选择按钮
        private void ImageButton2_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            if ((this.lbxUserList.Items.Count > 0) && (this.lbxUserList.SelectedItem != null))
            {
                // new Guid throws when MessageID is missing or is not a valid GUID.
                Guid msgId = new Guid(Request.Params["MessageID"]);

                Message rMess = new Message(msgId);

                lbxRecipientList_Bind();
            }
        }
        //确定,返回到发送消息页面
        private void imgBtnSure_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // MessageID is passed on unchanged, so the send page reopens the same message.
            Response.Redirect("Send.aspx?MessageID=" + Request.Params["MessageID"]);  
            
        }
        #endregion
    }
}
