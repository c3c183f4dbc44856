/*
 * Produces a VBScript block on the first request and stores it in a protected field available to
 * the page markup. The script fills a grid object named ildg with a three-column title row, split
 * from a pipe-delimited string, and one fixed data row. The @@content and @@title placeholders in
 * the template are replaced with literal statements before the data-row lines and the closing text
 * are appended.
 */
namespace HrWebUIV92.TestCenter
{
    using System;
    using System.Data.OleDb;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class testReport1 : Page
    {
        protected string m_script;

        private void Page_Load(object sender, EventArgs e)
        {
            // On postback m_script is never assigned and stays null, so no script is produced.
            if (!this.Page.IsPostBack)
            {
                this.m_script = this.GetOutputScript();
            }
        }

        private string GetOutputScript()
        {
            string str = "\r\n\t<script LANGUAGE='vbscript'>\r\n\t\tdim i,row,col,allcontent\r\n\t\t@@content\r\n\t\t\r\n\t\twith ildg\t\t\t\t\r\n\t\t\t.Face.Rows =2\r\n\t\t\t.Face.Cols =3\r\n\t\t\t.Face.Switch(E_LDG_LdgFlag_VirtualMode) = True \r\n\t\t\t.Face.Switch(E_LDG_LdgFlag_EnableSort) = True\r\n\t\t\t.Face.FixedCols = 2\r\n\t\t\t.Face.FixedRows = 1\r\n\t\t\t.Font.Size=9 \r\n\t\t\t.Face.GridLineColor = RGB(51, 102, 51)\r\n\t\t\t.Face.GroundColor = RGB(255, 255, 255)\r\n\t\t\t.Sel.Style = 2\r\n\t\t\t.Face.DefaultRowHeight =18\r\n\r\n\t\t\t.Face.Switch(E_LDG_LdgFlag_EnableSort)=false    \r\n            .col(1).Width = 80\r\n            .col(1).Align = E_LDG_AlignLeft\r\n            .col(2).Width = 140\r\n            .col(2).Align = E_LDG_AlignCenter\r\n            .col(3).Width = 140\r\n            .col(3).Align = E_LDG_AlignCenter\r\n            \r\n\t\t\t'写标题\r\n\t\t\t@@title\r\n\t\t\tfor ii=0 to ubound(title_arry)\r\n\t\t\t\t.Cell (1,ii+1).Text =title_arry(ii)\r\n\t\t\tnext\r\n\t\t\t\t";
            string str2 = "\n";
            // Each line targets row 2 because row 1 holds the titles; columns 1 to 3 match the
            // three title fields and the column widths set in the template.
            str2 = (str2 + ".Cell (2,1).Text =\"KD1.007.003.002\"\n") + ".Cell (2,2).Text =\"渠道人力资源\"\n";
            str2 = (str2 + ".Cell (2,3).Text =\"王小明\"\n");
            str = str.Replace("@@content", "content=\"团队编号|团队名称|团队负责人\"");
            str = str.Replace("@@title", "title_arry=split(content,\"|\")");
            return ((str + str2) + "\r\n\t\t\t\t.Row(2).HideBaseLine = false\r\n\r\n\t\t\t\t.Face.ForceRefresh\r\n\t\t\tend with\r\n\t</script>\r\n\t\t\t");
        }

        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }
    }
}
