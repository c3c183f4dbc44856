/*
 * Draws the chart for the current session as a PNG. Page_Load reads the XML settings file written
 * by the default page, converts each value, builds a Chart from the data string and applies fonts,
 * background, captions, legend and shape settings before writing the image to the response. Each
 * group of settings is applied before its matching InitLegend, InitCoordinate or InitSharp call,
 * and the per-entity offset and label flags only after InitSharp.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Xml;
using Kingdee.Web.UI.WebControls.Chart;

namespace TestChart
{
	/// <summary>
	/// Image 的摘要说明。
	/// </summary>
	public class Image : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			XmlDocument xmlDoc = new XmlDocument();
			// This is the same path the default page writes to; if this session has no file yet,
			// Load throws.
			xmlDoc.Load(Server.MapPath(".") + "\\..\\XmlDocuments\\" + Session.SessionID.ToString() + ".xml");
			XmlElement root = xmlDoc.DocumentElement;

			// SelectSingleNode returns null for a missing element, so every path here must exist
			// in the file or the InnerText access throws.
			string sOrign = root.SelectSingleNode("ChartType/Orign").InnerText;
			string sExten = root.SelectSingleNode("ChartType/Exten").InnerText;
			// int.Parse and float.Parse throw on empty or non-numeric text, so an empty Width,
			// font box or row count stops the page; only Zoom has a default for empty text.
			int iWidth = int.Parse(root.SelectSingleNode("Width").InnerText);
			int iHeight = int.Parse(root.SelectSingleNode("Height").InnerText);
			string sBrushType = root.SelectSingleNode("Background/BrushType").InnerText;
			string sStyle = root.SelectSingleNode("Background/Style").InnerText;
			string sTopCaption = root.SelectSingleNode("TopCaption/Info").InnerText;
			int iTopCaptionFont = int.Parse(root.SelectSingleNode("TopCaption/Font").InnerText);
			string sAlign = root.SelectSingleNode("Legend/Align").InnerText;
			int iLegendFont = int.Parse(root.SelectSingleNode("Legend/Font").InnerText);
			float fStartAngle = float.Parse(root.SelectSingleNode("Sharp/StartAngle").InnerText);
			float fOffset = float.Parse(root.SelectSingleNode("Sharp/Offset").InnerText);
			string sZoom = root.SelectSingleNode("Sharp/Zoom").InnerText;
			float fZoom = 1f;
			if(sZoom != "")
			{
				fZoom = float.Parse(sZoom);
			}
			string sShowFlag = root.SelectSingleNode("Sharp/ShowFlag").InnerText;
			string sXCaption = root.SelectSingleNode("Coordinate/XCaption/Info").InnerText;
			string sYCaption = root.SelectSingleNode("Coordinate/YCaption/Info").InnerText;
			int iXCaptionFont = int.Parse(root.SelectSingleNode("Coordinate/XCaption/Font").InnerText);
			int iYCaptionFont = int.Parse(root.SelectSingleNode("Coordinate/YCaption/Font").InnerText);
			int iFontX = int.Parse(root.SelectSingleNode("Coordinate/Font/X").InnerText);
			int iFontY = int.Parse(root.SelectSingleNode("Coordinate/Font/Y").InnerText);
			int iFontZ = int.Parse(root.SelectSingleNode("Coordinate/Font/Z").InnerText);
			string sData = root.SelectSingleNode("DataArea/Data").InnerText;
			int iRow = int.Parse(root.SelectSingleNode("DataArea/Row").InnerText);
			int iCol = int.Parse(root.SelectSingleNode("DataArea/Column").InnerText);

			object[,] data = GetObjFromString(iRow, iCol, sData);
			ChartType chartType = KDSConvert.ToChartType(sOrign);
			Chart chart = new Chart(iWidth, iHeight, chartType, ref data);
			Sharp2D sharp = chart.Sharp;

			// The base font is 宋体 12. The axis, top caption and legend fonts replace their
			// defaults only for sizes above zero, e.g. an X font of 0 keeps the chart's own XFont.
			chart.FontStyle = new Font("宋体", 12f);
			if(iFontX > 0)
			{
				chart.XFont = new Font("宋体", (float)iFontX);
			}
			if(iFontY > 0)
			{
				chart.YFont = new Font("宋体", (float)iFontY);
			}
			if(iFontZ > 0)
			{
				chart.ZFont = new Font("宋体", (float)iFontZ);
			}
			if(iTopCaptionFont > 0)
			{
				chart.TopCaptionFont = new Font("宋体", (float)iTopCaptionFont);
			}
			if(iLegendFont > 0)
			{
				chart.LegendFont = new Font("宋体", (float)iLegendFont);
			}

			// An empty Exten means no extended type; otherwise only the first series gets it.
			if(sExten != null && sExten != "")
			{
				sharp.MSeries[0].CType = KDSConvert.ToChartType(sExten);
			}

			// Gradient backgrounds start from green and hatch backgrounds from yellow, with the
			// style text converted by KDSConvert; any other brush type leaves BackBrush unset.
			if(sBrushType == "LinearGradientBrush")
			{
				KDBrush changeBrush = new KDBrush(BrushType.LinearGradientBrush, Color.Green);
				changeBrush.CMode = KDSConvert.ToChangeMode(sStyle);
				chart.BackBrush = changeBrush;
			}
			else if(sBrushType == "HatchBrush")
			{
				KDBrush hatchBrush = new KDBrush(BrushType.HatchBrush, Color.Yellow);
				hatchBrush.HStyle = KDSConvert.ToHatchStyle(sStyle);
				chart.BackBrush = hatchBrush;
			}

			chart.TopCaption.Info = sTopCaption;
			chart.Legend.Align = KDSConvert.ToPosition(sAlign);
			chart.InitLegend();

			// Case-sensitive substring test: any base type containing "Pie" skips the axis
			// captions and InitCoordinate. The caption fonts are set without the > 0 check, and a
			// Font of size 0 or less throws ArgumentException.
			if(sOrign.IndexOf("Pie") == -1)
			{
				Coordinate coord = chart.Coordinate;
				coord.XCaption.Info = sXCaption;
				coord.XCaption.FontStyle = new Font("宋体", (float)iXCaptionFont);
				coord.YCaption.Info = sYCaption;
				coord.YCaption.FontStyle = new Font("宋体", (float)iYCaptionFont);
				chart.InitCoordinate();
			}

			// A negative start angle keeps the chart's own value; Zoom is set only when its text
			// was non-empty.
			if(fStartAngle >= 0f)
			{
				sharp.StartAngle = fStartAngle;
			}
			if(sZoom != "")
			{
				sharp.Zoom = fZoom;
			}
			chart.InitSharp();

			if(fOffset > 0f)
			{
				sharp.Entities[0, 0].Offset += fOffset;
			}

			if(sShowFlag == "True")
			{
				// Walks the second dimension of Entities for row 0 only, turning on info and all
				// three name flags.
				for(int i = 0; i < sharp.Entities.GetLength(1); i++)
				{
					Entity entity = sharp.Entities[0, i];
					entity.ShowInfo = true;
					entity.DFlag.ShowCName = true;
					entity.DFlag.ShowSName = true;
					entity.DFlag.ShowVName = true;
				}
			}

			MemoryStream ms = chart.SaveToMemory(ImageFormat.Png);
			Response.ContentType = "image/png";
			Response.BinaryWrite(ms.ToArray());
			Response.Flush();
		}

		/// <summary>
		/// Splits rows on '|' and cells on ','. For example, 2, 3, "a,b,c|d,e" gives [a,b,c] and
		/// [d,e,null], and the exception for the missing cell is caught and printed. Rows beyond
		/// iRow are caught the same way, cells beyond iCol are ignored, and values stay strings.
		/// </summary>
		private object[,] GetObjFromString(int iRow, int iCol, string strData)
		{
			object[,] result = new object[iRow, iCol];
			string[] rows = strData.Split(new char[] { '|' });
			for(int i = 0; i < rows.Length; i++)
			{
				string[] cells = rows[i].Split(new char[] { ',' });
				for(int j = 0; j < iCol; j++)
				{
					try
					{
						result[i, j] = cells[j];
					}
					catch(Exception ex)
					{
						Console.WriteLine(ex.ToString());
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Reads data.txt beside the page in the system default encoding: the first line is the row
		/// count, the second the column count, then one comma-separated line per row. A file with
		/// too few lines makes line null, and Split then throws outside the try.
		/// </summary>
		private object[,] GetObjFromFile()
		{
			FileStream fs = new FileStream(Server.MapPath(".") + "\\data.txt", FileMode.Open, FileAccess.Read);
			StreamReader reader = new StreamReader(fs, Encoding.Default);
			int iRow = int.Parse(reader.ReadLine());
			int iCol = int.Parse(reader.ReadLine());
			object[,] result = new object[iRow, iCol];
			for(int i = 0; i < iRow; i++)
			{
				string line = reader.ReadLine();
				object[] cells = line.Split(",".ToCharArray());
				for(int j = 0; j < iCol; j++)
				{
					try
					{
						result[i, j] = cells[j];
					}
					catch(Exception ex)
					{
						Console.WriteLine(ex.ToString());
					}
				}
			}
			return result;
		}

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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
