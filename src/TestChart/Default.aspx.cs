/*
 * Collects chart settings from the form and writes them as an XML file that the Image page reads
 * to draw the chart. Every handler goes through GenerateXML, which reads all controls, builds a
 * KDChart document and saves it as the session ID's file in an XmlDocuments folder one level above
 * the page, overwriting that session's previous file. Only btnComplex passes true, which records
 * the extended chart type; every other path writes it empty. The first request writes a file from
 * the controls' initial values.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;

namespace TestChart
{
	/// <summary>
	/// _Default 的摘要说明。
	/// </summary>
	public class _Default : System.Web.UI.Page
    {
        /// <summary>
        /// Base chart type (written as Orign) and extended chart type (written as Exten, only by
        /// the complex button).
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList dCT;
        protected System.Web.UI.WebControls.DropDownList dECT;

        /// <summary>
        /// The image page parses width and height with int.Parse, so they must hold whole numbers.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox tbWidth;
        protected System.Web.UI.WebControls.TextBox tbHeight;

        protected System.Web.UI.WebControls.Button btnComplex;
        /// <summary>
        /// Font sizes for the X, Y and Z axes, top caption, X and Y captions and legend. The image
        /// page parses each as an int and applies it only when above zero, except the two caption
        /// sizes, which it always applies.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox tbFX;
        protected System.Web.UI.WebControls.TextBox tbFY;
        protected System.Web.UI.WebControls.TextBox tbFZ;
        protected System.Web.UI.WebControls.TextBox tbFTC;
        protected System.Web.UI.WebControls.TextBox tbFXC;
        protected System.Web.UI.WebControls.TextBox tbFYC;
        protected System.Web.UI.WebControls.TextBox tbFLeg;
        protected System.Web.UI.WebControls.TextBox tbTCT;
        protected System.Web.UI.WebControls.TextBox tbYCT;
        protected System.Web.UI.WebControls.DropDownList dAlign;
        protected System.Web.UI.WebControls.Button btnGen;
        /// <summary>
        /// Start angle and zoom for the Sharp section; the image page ignores a negative angle and
        /// treats an empty zoom as 1.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox tbAngle;
        protected System.Web.UI.WebControls.TextBox tbZoom;
        protected System.Web.UI.WebControls.TextBox tbXCT;
        /// <summary>
        /// Background choice: none, LinearGradientBrush with a style from dlstChange, or HatchBrush
        /// with a style from dlstShadow.
        /// </summary>
        protected System.Web.UI.WebControls.RadioButton rbtnNone;
        protected System.Web.UI.WebControls.RadioButton rbtnShadow;
        protected System.Web.UI.WebControls.RadioButton rbtnChange;
        protected System.Web.UI.WebControls.CheckBox cboxShowFlag;
        protected System.Web.UI.WebControls.TextBox tbOffset;
        protected System.Web.UI.WebControls.DropDownList dlstChange;
        protected System.Web.UI.WebControls.DropDownList dlstShadow;

		/// <summary>
		/// Data grid size and contents; tbData holds rows separated by '|' and cells by ',', and
		/// the image page fills a Row by Column array from it.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox tbRow;
		protected System.Web.UI.WebControls.TextBox tbColumn;
		protected System.Web.UI.WebControls.TextBox tbData;

		protected System.Web.UI.WebControls.Image Image1;

		#region Web 窗体设计器生成的代码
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
			this.dCT.SelectedIndexChanged += new System.EventHandler(this.dCT_SelectedIndexChanged);
			this.btnComplex.Click += new System.EventHandler(this.btnComplex_Click);
			this.rbtnNone.CheckedChanged += new System.EventHandler(this.rbtnNone_CheckedChanged);
			this.rbtnChange.CheckedChanged += new System.EventHandler(this.rbtnChange_CheckedChanged);
			this.dlstChange.SelectedIndexChanged += new System.EventHandler(this.dlstChange_SelectedIndexChanged);
			this.rbtnShadow.CheckedChanged += new System.EventHandler(this.rbtnShadow_CheckedChanged);
			this.dlstShadow.SelectedIndexChanged += new System.EventHandler(this.dlstShadow_SelectedIndexChanged);
			this.dAlign.SelectedIndexChanged += new System.EventHandler(this.dAlign_SelectedIndexChanged);
			this.cboxShowFlag.CheckedChanged += new System.EventHandler(this.cboxShowFlag_CheckedChanged);
			this.btnGen.Click += new System.EventHandler(this.btnGen_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Writing the file on the first request gives the image page a settings file before any
		/// postback.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{	
				GenerateXML(false);
			}
		}

		private void dCT_SelectedIndexChanged(object sender, System.EventArgs e)
		{	
			GenerateXML(false);
		}

		/// <summary>
		/// The only caller that passes true, so the extended chart type is written only from here.
		/// </summary>
		private void btnComplex_Click(object sender, System.EventArgs e)
		{
			GenerateXML(true);
		}

		/// <summary>
		/// Reads every setting control, builds the XML tree in fixed sections and saves it. The
		/// flag decides whether ChartType/Exten gets the extended type or stays empty.
		/// </summary>
		private void GenerateXML(bool flag)
		{
			// SelectedItem is null when a list has no items, so an empty dCT, dECT or dAlign list
			// makes this method throw a NullReferenceException.
			string sOrign = dCT.SelectedItem.Value;
			string sExten = dECT.SelectedItem.Value; 

			string sWidth = tbWidth.Text;
			string sHeight = tbHeight.Text;
			string sTCT = tbTCT.Text;
			string sXCT = tbXCT.Text;
			string sYCT = tbYCT.Text;
			string sAlign = dAlign.SelectedItem.Value;

			// bool.ToString gives "True" or "False", and the image page shows entity labels only
			// when it reads exactly "True".
			string sShowFlag = cboxShowFlag.Checked.ToString();
			string sAngle = tbAngle.Text;
			string sZoom = tbZoom.Text;
			string sFX = tbFX.Text;
			string sFY = tbFY.Text;
			string sFZ = tbFZ.Text;
			string sFTC = tbFTC.Text;
			string sFXC = tbFXC.Text;
			string sFYC = tbFYC.Text;
			string sFLeg = tbFLeg.Text;
			string sOffset = tbOffset.Text;

			string sRow = tbRow.Text;
			string sCol = tbColumn.Text;
			string sData = tbData.Text;

			// Only the first checked radio button counts. With none checked, both values stay
			// empty and the image page keeps its default background.
			string sBrushType = "";
			string sStyle = "";
			if(rbtnNone.Checked)
			{
				sBrushType = "None";
			}
			else if(rbtnChange.Checked)
			{
				sBrushType = "LinearGradientBrush";
				sStyle = dlstChange.SelectedItem.Value;
			}
			else if(rbtnShadow.Checked)
			{
				sBrushType = "HatchBrush";
				sStyle = dlstShadow.SelectedItem.Value;
			}

			XmlDocument xmlDoc = new XmlDocument();
			
			XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
			xmlDoc.AppendChild(xmldecl);
			
			XmlElement xmlElem = xmlDoc.CreateElement("KDChart");

			XmlElement xmlWidth = xmlDoc.CreateElement("Width");			
			XmlElement xmlHeight = xmlDoc.CreateElement("Height");

			xmlWidth.InnerText = sWidth;
			xmlHeight.InnerText = sHeight;

			xmlElem.AppendChild(xmlWidth);		
			xmlElem.AppendChild(xmlHeight);

			XmlElement xmlCT = xmlDoc.CreateElement("ChartType");

			XmlElement xmlOrign = xmlDoc.CreateElement("Orign");
			XmlElement xmlExten = xmlDoc.CreateElement("Exten");

			xmlOrign.InnerText = sOrign;

			// Without the flag the Exten element is still written but empty, and the image page
			// treats an empty Exten as no extended type.
			if(flag)
			{
				xmlExten.InnerText = sExten;
			}
	
			xmlCT.AppendChild(xmlOrign);
			xmlCT.AppendChild(xmlExten);

			xmlElem.AppendChild(xmlCT);

			XmlElement xmlBack = xmlDoc.CreateElement("Background");

			XmlElement xmlType = xmlDoc.CreateElement("BrushType");
			XmlElement xmlStyle = xmlDoc.CreateElement("Style");

			xmlType.InnerText = sBrushType;
			xmlStyle.InnerText = sStyle;

			xmlBack.AppendChild(xmlType);
			xmlBack.AppendChild(xmlStyle);

			xmlElem.AppendChild(xmlBack);


			XmlElement xmlTCapt = xmlDoc.CreateElement("TopCaption");

			XmlElement xmlTCapFont = xmlDoc.CreateElement("Font");
			XmlElement xmlTCapInfo = xmlDoc.CreateElement("Info");

			xmlTCapFont.InnerText = sFTC;
			xmlTCapInfo.InnerText = sTCT;

			xmlTCapt.AppendChild(xmlTCapFont);
			xmlTCapt.AppendChild(xmlTCapInfo);

			xmlElem.AppendChild(xmlTCapt);

			XmlElement xmlLeg = xmlDoc.CreateElement("Legend");

			XmlElement xmlLegFont = xmlDoc.CreateElement("Font");
			XmlElement xmlLegAlign = xmlDoc.CreateElement("Align");

			xmlLegFont.InnerText = sFLeg;
			xmlLegAlign.InnerText = sAlign;

			xmlLeg.AppendChild(xmlLegFont);
			xmlLeg.AppendChild(xmlLegAlign);

			xmlElem.AppendChild(xmlLeg);

			// Sharp children are appended as ShowFlag, StartAngle, Zoom, Offset; the image page
			// looks each one up by path, so their order does not matter there.
			XmlElement xmlSharp = xmlDoc.CreateElement("Sharp");

			XmlElement xmlSSAngle = xmlDoc.CreateElement("StartAngle");
			XmlElement xmlSSZoom = xmlDoc.CreateElement("Zoom");
			XmlElement xmlSSFlag = xmlDoc.CreateElement("ShowFlag");
			XmlElement xmlSSOffset = xmlDoc.CreateElement("Offset");

			xmlSSAngle.InnerText = sAngle;
			xmlSSZoom.InnerText = sZoom;
			xmlSSFlag.InnerText = sShowFlag;
			xmlSSOffset.InnerText = sOffset;

			xmlSharp.AppendChild(xmlSSFlag);
			xmlSharp.AppendChild(xmlSSAngle);
			xmlSharp.AppendChild(xmlSSZoom);
			xmlSharp.AppendChild(xmlSSOffset);

			xmlElem.AppendChild(xmlSharp);
			

			// Coordinate nests XCaption and YCaption, each with Font and Info, and a Font element
			// with X, Y and Z sizes.
			XmlElement xmlCoord = xmlDoc.CreateElement("Coordinate");

			XmlElement xmlCoordX = xmlDoc.CreateElement("XCaption");
			XmlElement xmlXFont = xmlDoc.CreateElement("Font");
			XmlElement xmlXInfo = xmlDoc.CreateElement("Info");

			xmlXFont.InnerText = sFXC;
			xmlXInfo.InnerText = sXCT;

			xmlCoordX.AppendChild(xmlXFont);
			xmlCoordX.AppendChild(xmlXInfo);


			XmlElement xmlCoordY = xmlDoc.CreateElement("YCaption");
			XmlElement xmlYFont = xmlDoc.CreateElement("Font");
			XmlElement xmlYInfo = xmlDoc.CreateElement("Info");

			xmlYFont.InnerText = sFYC;
			xmlYInfo.InnerText = sYCT;

			xmlCoordY.AppendChild(xmlYFont);
			xmlCoordY.AppendChild(xmlYInfo);

			XmlElement xmlCFont = xmlDoc.CreateElement("Font");
			XmlElement xmlFX = xmlDoc.CreateElement("X");
			XmlElement xmlFY = xmlDoc.CreateElement("Y");
			XmlElement xmlFZ = xmlDoc.CreateElement("Z");

			xmlFX.InnerText = sFX;
			xmlFY.InnerText = sFY;
			xmlFZ.InnerText = sFZ;

			xmlCFont.AppendChild(xmlFX);
			xmlCFont.AppendChild(xmlFY);
			xmlCFont.AppendChild(xmlFZ);

			xmlCoord.AppendChild(xmlCoordX);
			xmlCoord.AppendChild(xmlCoordY);
			xmlCoord.AppendChild(xmlCFont);

			xmlElem.AppendChild(xmlCoord);

			XmlElement xmlData = xmlDoc.CreateElement("DataArea");

			XmlElement xmlRow = xmlDoc.CreateElement("Row");
			XmlElement xmlCol = xmlDoc.CreateElement("Column");
            XmlElement xmlSingleData = xmlDoc.CreateElement("Data");

			xmlRow.InnerText = sRow;
			xmlCol.InnerText = sCol;
            xmlSingleData.InnerText = sData;

			xmlData.AppendChild(xmlRow);
			xmlData.AppendChild(xmlCol);
            xmlData.AppendChild(xmlSingleData);

			xmlElem.AppendChild(xmlData);

			xmlDoc.AppendChild(xmlElem);

			// MapPath(".") is the page's folder, so the file lands in a sibling XmlDocuments
			// folder as <SessionID>.xml. Save throws if that folder does not exist.
			xmlDoc.Save(Server.MapPath(".") + "\\..\\XmlDocuments\\" + Session.SessionID.ToString() + ".xml");
		}

		/// <summary>
		/// This handler and every one below it regenerate the file with the flag off, so a later
		/// change drops an extended type written by btnComplex.
		/// </summary>
		private void btnGen_Click(object sender, System.EventArgs e)
		{
			GenerateXML(false);
		}

		private void cboxShowFlag_CheckedChanged(object sender, System.EventArgs e)
		{
			GenerateXML(false);
		}

		private void dlstChange_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			GenerateXML(false);
		}

		private void dlstShadow_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			GenerateXML(false);
		}

		private void dAlign_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			GenerateXML(false);
		}

		private void rbtnNone_CheckedChanged(object sender, System.EventArgs e)
		{
			GenerateXML(false);
		}

		private void rbtnChange_CheckedChanged(object sender, System.EventArgs e)
		{
			GenerateXML(false);
		}

		private void rbtnShadow_CheckedChanged(object sender, System.EventArgs e)
		{
			GenerateXML(false);
		}
	}
}
