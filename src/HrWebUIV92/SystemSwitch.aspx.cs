/*
 * Switches the signed-in user between subsystems. A "type" query value picks a subsystem key, a
 * chart image path and a banner caption. The user is then logged out of the key held in
 * Session["SystemKey"] and logged back in through LoginLib, and the new key is written back to the
 * session. When GetGrantEmployeeSum returns a positive count, the chosen key is set aside and the
 * session is moved to "hr" instead. Any exception becomes a script that opens an error dialog and
 * sends the browser to Logoff.aspx.
 */
namespace HrWebUIV92
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Kingdee.HR.Base;
	
	public class SystemSwitch : Kingdee.HR.Base.KDBasePage
	{
		protected HRMSUIV92.UserControls.framebase MyBanner1;
		/// <summary>
		/// Stays empty when the request has no "type" value or when the value matches no
		/// chart-bearing case.
		/// </summary>
		protected string ImagePath="";
		protected System.Web.UI.WebControls.Literal ltscript;
		/// <summary>
		/// Only read in the catch block, where it swaps in a different pair of error messages.
		/// </summary>
		protected bool NoPayUser       = false;
		private void Page_Load(object sender, System.EventArgs e)
		{	
			// Runs before every Resources lookup below. The caption set next is a default that the
			// switch may overwrite.
			this.PrepareResources(typeof(SystemSwitch));
			this.MyBanner1.text=Resources["453009"];
			this.MyBanner1.ImgPosition = "images";
                       
			try
			{
				string str_SwitchType = Request["type"];
				// Without a "type" value the page keeps its default caption and skips the session
				// switch entirely.
				if (str_SwitchType != null)
				{
					string str_SystemKey="gr";//when the System NotIn ("hr","sz","jx","rs","px","zp","fl","cx","jlr","epa","zfy","gwgx","ceo"),default to personal management.
					// Only surrounding spaces are removed, and matching stays case-sensitive, so
					// "szmx" falls through every case and keeps the "gr" key.
					str_SwitchType = str_SwitchType.Trim();
                    switch (str_SwitchType)
					{
						case "SZMX":	str_SystemKey ="sz";
							ImagePath=ImagePackURL+"/Chart_SZMX.gif";
							this.MyBanner1.text=this.Resources["497568"];
							break;

                        case "JXGL": str_SystemKey = "jx";
							ImagePath=ImagePackURL+"/Chart_JXGL.gif";
							this.MyBanner1.text=this.Resources["497569"];
							break;

						// ZZGH, ZYGL and KQGL all map to "rs". Moving between them while already
						// on "rs" and with a non-positive count returns early, so no re-login
						// happens.
						case "ZZGH":	str_SystemKey="rs";
							ImagePath=ImagePackURL+"/Chart_ZZGH.gif";
							this.MyBanner1.text=this.Resources["497570"];
							break;

                        case "ZYGL": str_SystemKey = "rs";
							ImagePath=ImagePackURL+"/Chart_ZYGL.gif";
							this.MyBanner1.text=this.Resources["497591"];
							break;

                        case "ZPXB": str_SystemKey = "zp";
							ImagePath=ImagePackURL+"/Chart_ZPXB.gif";
							this.MyBanner1.text=this.Resources["497571"];
							break;

						case "PXFZ":	str_SystemKey="px";
							ImagePath=ImagePackURL+"/Chart_PXFZ.gif";
							this.MyBanner1.text=this.Resources["497572"];
							break;

						case "KQGL": str_SystemKey = "rs";
							ImagePath=ImagePackURL+"/Chart_KQGL.gif";
							this.MyBanner1.text=this.Resources["497573"];
							break;

                        case "CXBB": str_SystemKey = "cx";
							ImagePath=ImagePackURL+"/Chart_CXBB.gif";
							this.MyBanner1.text=this.Resources["497574"];
							break;

                        case "XCSJ": str_SystemKey = "epa";
							ImagePath=ImagePackURL+"/Chart_XCSJ.gif";
							this.MyBanner1.text=this.Resources["497575"];
							break;

						// XCHS, CSHSZ, XTSZ and SYS set only the image and caption, so they keep
						// the default "gr" key.
						case "XCHS":
							ImagePath=ImagePackURL+"/Chart_XCHS.gif";
							this.MyBanner1.text=this.Resources["497592"];
							break;

                        case "SBFL": str_SystemKey = "fl";
                            ImagePath = ImagePackURL + "/Chart_SBFL.gif";
							this.MyBanner1.text=this.Resources["497576"];
							break;

						case "JLRPT": str_SystemKey="jlr";
							ImagePath=ImagePackURL+"/Chart_JLRPT.gif";
							this.MyBanner1.text=this.Resources["497577"];
							break;

						case "CEO": str_SystemKey="ceo";
							ImagePath=ImagePackURL+"/Chart_CEO.gif";
							this.MyBanner1.text=this.Resources["497590"];
							break;

						case "CSHSZ":
							ImagePath=ImagePackURL+"/Chart_CSHSZ.gif";
							this.MyBanner1.text=this.Resources["497578"];
							break;

						case "XTSZ":
							ImagePath=ImagePackURL+"/Chart_XTSZ.gif";
							this.MyBanner1.text=this.Resources["497579"];
							break;

						case "SYS":
							ImagePath=ImagePackURL+"/Chart_SYS.gif";
							this.MyBanner1.text=this.Resources["453009"];
							break;
                        case "WDGZT":
                            if (this.Session["UserGroupType"] != null)
                            {
                                // The group type is lowercased first, so "JLR" and "jlr" both pick
                                // the jlr chart. Any other value, or no value, falls back to "gr"
                                // with the GR chart.
                                string type = this.Session["UserGroupType"].ToString().ToLower();
                                if (type == "jlr")
                                {                                    
                                    str_SystemKey = "jlr";
                                    ImagePath = ImagePackURL + "/Chart_JLRPT.gif";
                                    this.MyBanner1.text = this.Resources["497577"];
                                }
                                else if (type == "ceo")
                                {                                    
                                    str_SystemKey = "ceo";
                                    ImagePath = ImagePackURL + "/Chart_CEO.gif";
                                    this.MyBanner1.text = this.Resources["497590"];
                                }
                                else
                                {                                    
                                    str_SystemKey = "gr";
                                    ImagePath = ImagePackURL + "/Chart_GR.gif";
                                    this.MyBanner1.text = this.Resources["497581"];
                                }
                            }
                            else
                            {                               
                                str_SystemKey = "gr";
                                ImagePath = ImagePackURL + "/Chart_GR.gif";
                                this.MyBanner1.text = this.Resources["497581"];
                            }  
                            break;
					}

                    // This may be null. A null key never equals the chosen key, so it always leads
                    // to a logout and login.
                    string CurrentUserSystemType = (string)(this.Session["SystemKey"]);
					int userCount = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib.GetGrantEmployeeSum();
					// Only this branch honours the key chosen by the switch; the positive-count
					// branches below always end on "hr".
					if (userCount <= 0)//NotInitial
					{
						if (CurrentUserSystemType == str_SystemKey)
						{
							return;
						}
						else
						{
							// Session values here are read without guards. A missing Workstation,
							// password or HrDbID throws, and the catch block below turns that into
							// the error dialog.
							string wstation    = Session["Workstation"].ToString();
							string userName	   = System.Web.HttpContext.Current.User.Identity.Name;
							string userPassWord= Session["HrUserPassWord"].ToString();
							Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib lib = new Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib();
							// The logout uses the old key before the login uses the new one.
							// Session["SystemKey"] is updated only after Login returns, so a
							// failed login leaves the old key stored.
							lib.Logout(wstation, CurrentUserSystemType);
							lib.Login(this.Session["HrDbID"].ToString(),wstation, userName, userPassWord, str_SystemKey);
							this.Session["SystemKey"]= str_SystemKey;
						}
					}
					else if (CurrentUserSystemType == "hr")
					{
						return;
					}
					else
					{
						// Unlike the branch above, a missing workstation or password is tolerated
						// and sent as an empty string.
						string wstation="";
						try
						{
							wstation = Session["Workstation"].ToString();
						}
						catch{}
						string userName	   = System.Web.HttpContext.Current.User.Identity.Name;
						string userPassWord= "";

						try
						{
							userPassWord= Session["HrUserPassWord"].ToString();
						}
						catch{}
						Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib lib = new Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib();
						lib.Logout(wstation, CurrentUserSystemType);
						lib.Login(this.Session["HrDbID"].ToString(),wstation, userName, userPassWord, "hr");
						this.Session["SystemKey"]= "hr";
					}
				}
			}
			catch(Exception ex)
			{
				// The two message parts are URL-encoded and later joined with "~" into a single
				// ErrMsg query value.
				string ssmg = Server.UrlEncode(Resources["497582"]);
				string ssmg1;
				// An exception whose message contains the resource 497583 text gets the fixed
				// 497589 text as its second part.
				if (ex.Message.IndexOf(Resources["497583"]) != -1)
				{
					ssmg1 = Server.UrlEncode(Resources["497589"]);
				}
				else
				{
					if (this.NoPayUser == true)
					{
						ssmg = Server.UrlEncode(Resources["497585"]);
						ssmg1 = Server.UrlEncode(Resources["497586"]);
					}
					else
					{
						// Otherwise both parts carry the exception message itself, so the dialog
						// shows it twice.
						ssmg1 = Server.UrlEncode(ex.Message);
						ssmg= ssmg1;
					}
				}            
				string script;
                // The error page is loaded through DialogBox.aspx as a modal dialog. Once the
                // dialog closes, the browser moves to Logoff.aspx.
                script = "<SCRIPT language=\"javascript\" > var opurl=\"DialogBox.aspx?DialogURL=" + "ErrHandle/HumanSystemError.aspx?ErrMsg=" + ssmg + "~" + ssmg1 + "\";";
				script += "window.showModalDialog(opurl, \"" + Resources["497584"] + "\",";
				script += "\"dialogWidth:425px;dialogHeight:106px;status:no;resizable: yes; scroll:no\");";
				script += "window.location.href='Logoff.aspx';";
				script += "</SCRIPT>";
				Response.Write(script);
				// Stops the response, so nothing else renders after the script.
				Response.End();
			}
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first, so Page_Load is attached to Load before base
			// initialisation.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
	}
}
