/*
 * Page code-behind that sets the banner text from a localized resource and stores a culture folder
 * code (CHT, EN or CHS) in DownloadPath.
 */
using System;

namespace HrWebUIV92.Public
{
	public class SVGDownloadPage : Kingdee.HR.Base.KDBasePage
	{
		protected string DownloadPath;
		protected HRMSUIV92.UserControls.framebase MyBanner1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareResources(typeof(SVGDownloadPage));

			MyBanner1.text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("组件下载", "009020035938");

			// Matching ignores case, so "ZH-CHT" also selects CHT; any culture other than zh-cht
			// or en falls back to CHS.
			if (CultureName.ToLower() == "zh-cht")
			{
				DownloadPath = "CHT";
			}else if(CultureName.ToLower() == "en")
			{
				DownloadPath = "EN";
			}
			else
			{
				DownloadPath = "CHS";
			}
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
	
		private void InitializeComponent()
		{    
			this.Load += new EventHandler(Page_Load);
		}
		#endregion
	}
}
