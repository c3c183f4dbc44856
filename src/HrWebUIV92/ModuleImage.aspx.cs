/*
 * Renders a flow chart as a JPEG written straight to the response. The chart is taken from the
 * ASP.NET cache under ChartId when present; otherwise it is built through ModuleChart from the
 * type and ChartId request values. It is then encoded at quality 98 with the encoder whose MIME
 * type matches the response content type.
 */
using System;
using System.Collections;

using MindFusion.WebChart;

using Kingdee.ERP.HRMS.SystemFrameworks;
using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HrWebUIV92
{
	/// <summary>
	/// 小型报表生成图片
	/// </summary>
	public class ModuleImage : System.Web.UI.Page
	{
		public static Hashtable ChartContent = new Hashtable();
		private void Page_Load(object sender, System.EventArgs e)
		{
			int serial = SystemManager.K3Log.LogStart(this);
		
			System.Drawing.Bitmap image;

			Response.Clear();
			Response.ContentType = "image/jpeg";
			// Private caching lets the browser keep the image but not shared proxies.
			Response.Cache.SetCacheability(System.Web.HttpCacheability.Private); //缓存
			FlowChart chart = new FlowChart();
				   
			string chartId = Request["ChartId"];

			// A cached entry of another type becomes null through the as cast.
			if(Cache[chartId] != null)
				chart = Cache[chartId] as FlowChart;
			else
				chart = ModuleChart.InitalizeFlowChart(ModuleChart.GetChart(Request["type"], chartId));

			image = chart.CreateImage();

			System.Drawing.Imaging.EncoderParameters encoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
			// Quality is on the encoder's 0–100 scale.
			encoderParameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 98L);
			// The lookup uses "image/jpeg", set on the response above.
			System.Drawing.Imaging.ImageCodecInfo encoderInfo = GetEncoderInfo(Response.ContentType);

			image.Save(Response.OutputStream,encoderInfo,encoderParameters);
			image.Dispose();
			SystemManager.K3Log.LogEnd(serial,0);
			Response.OutputStream.Close();
			Response.End();
			Response.Close();
		}

		/// <summary>
		/// Linear search over the installed encoders; returns the first with a matching MIME type,
		/// or null if none matches.
		/// </summary>
		private static System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(String mimeType) 
		{
			System.Drawing.Imaging.ImageCodecInfo[] encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
			
			for (int i = 0; i < encoders.Length; i++)
			{
				if (encoders[i].MimeType == mimeType)
					return encoders[i];
			}
			return null;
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
