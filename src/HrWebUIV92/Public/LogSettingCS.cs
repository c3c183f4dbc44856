/*
 * Supplies the event-log settings by loading Public/LogSetting.xml under the web application root
 * on every read, with a null XmlResolver so external resources are not resolved.
 */
using Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem;
using System.Xml;
using System.Web;

namespace HrWebUIV92.Public
{
	class LogSettingCS : Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem.ILogSetting
	{

		XmlDocument ILogSetting.LogSettingXmlDoc
		{
			get{
				XmlDocument xmldoc;
				string filepath = System.Web.HttpContext.Current.Server.MapPath(HttpContext.Current.Request.ApplicationPath + "/Public/LogSetting.xml");
				xmldoc = new XmlDocument();
				xmldoc.XmlResolver = null;
				xmldoc.Load(filepath); 
				return xmldoc;
			}
		}
	}
}
