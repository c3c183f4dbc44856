/*
 * Web service method that works within the caller's session. SetUserPassword does nothing unless
 * both the user-name and password entries exist in session. It then wraps the session's
 * ConnectionString in a connection descriptor and passes the descriptor, the user name and the
 * password to UserInfo.SetHRUserInfo, but only when HasSet reports the user as set.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.Services;

using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

namespace HrWebUIV92.WebServices
{
	/// <summary>
	/// 供K3调用，使登录人在K3里的密码是HR里的密码形成双向加密
	/// </summary>
	public class K3DataEngineService : System.Web.Services.WebService
	{
		public K3DataEngineService()
		{
			//CODEGEN: 该调用是 ASP.NET Web 服务设计器所必需的
			InitializeComponent();
		}

		#region 组件设计器生成的代码
        private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);		
		}
		
		#endregion

		/// <summary>
		/// EnableSession is needed for this.Session to be available; without it the session entries
		/// could not be read.
		/// </summary>
		[WebMethod(EnableSession=true)]
		public void SetUserPassword()
		{
			if(this.Session.Contents["UserNameForK3"]==null || this.Session.Contents["UserPwdForK3"]==null)
				return;
			string mUserName=(string)Session.Contents["UserNameForK3"];
			string mUserPassword=(string)Session.Contents["UserPwdForK3"];
			// ConnectionString must be in session, because ToString on a missing entry throws
			// NullReferenceException.
			string mConnection=Session.Contents["ConnectionString"].ToString();
			string strK3 = "ConnectString={"+mConnection+"};UserName=Administrator;UserID=16394;DBMS Name=Microsoft SQL Server;DBMS Version=7.0/2000;SubID=super;AcctType=sm;Setuptype=commerce";
			UserInfo uif=new UserInfo();
			//如果用户不存在即未SetUser，则不进行操作
			if (uif.HasSet(mUserName))
			{
				uif.SetHRUserInfo(strK3,mUserName,"",mUserPassword);
			}
		}
	}
}
