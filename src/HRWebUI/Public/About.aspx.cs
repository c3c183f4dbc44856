/*
 * Supplies the strings the about page's markup reads: a product version tag, a system tag chosen
 * from the login system stored in session, a language code from the session language, and an image
 * subfolder derived from that code. Page_Load does nothing. Each value is computed when the markup
 * reads the property.
 */
namespace HRWebUI.Public
{
    using Kingdee.ERP.HRMS.Common;
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class about : Page
    {
        protected string K3VersionTag
        {
            get
            {
                // The tag is stored in ViewState on the first read, so later reads and postbacks
                // get the stored value back.
                if (this.ViewState["K3VersionTag"] == null)
                {
                    Server.MapPath("");
                    this.ViewState["K3VersionTag"] = "KSE";
                }
                return this.ViewState["K3VersionTag"].ToString();
            }
        }

        protected string SystemTag
        {
            get
            {
                if (Session["LoginSystemNumber"] != null)
                {
                    // The session value is unboxed as LoginSystemEnum, so any other type stored
                    // under this key throws InvalidCastException.
                    if (((LoginSystemEnum)Session["LoginSystemNumber"]) == LoginSystemEnum.CRMSystem)
                    {
                        return "crmabout";
                    }
                    if (((LoginSystemEnum)Session["LoginSystemNumber"]) == LoginSystemEnum.BOSSystem)
                    {
                        return "bosabout";
                    }
                    if (((LoginSystemEnum)Session["LoginSystemNumber"]) == LoginSystemEnum.SRMSystem)
                    {
                        return "srmabout";
                    }
                    // Any other login system falls back to hrwebabout, and so does a missing
                    // session value.
                    return "hrwebabout";
                }

                return "hrwebabout";
            }
        }

        protected string LanguageTag
        {
            get
            {
                string text1 = "chs";
                // Examples: "zh-CHT" becomes "cht", "EN" becomes "en", and with no session value
                // the default "chs" is kept.
                if (Session["CurrentLanguage"] != null)
                {
                    string text2 = Session["CurrentLanguage"].ToString().ToLower();
                    if (text2 == "zh-cht")
                    {
                        text1 = "cht";
                    }
                    else if (text2 == "zh-chs")
                    {
                        text1 = "chs";
                    }
                    else
                    {
                        text1 = text2;
                    }
                }

                return text1;
            }
        }

        protected string ImagePath
        {
            get
            {
                // Only en and cht map to a subfolder, and each ends with a slash. chs and any
                // other code, such as "fr", give an empty prefix.
                string text1 = "";
                string text2 = this.LanguageTag;
                if (text2 == "en")
                {
                    text1 = "en/";
                }
                else if (text2 == "cht")
                {
                    text1 = "zh-cht/";
                }
                return text1;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }


    }
}
