namespace HrWebUIV92.MessageCenter_Msg
{
	/// <summary>
	/// 参数类为消息模板储存数据。
	/// </summary>
	public class paramMsgClass
	{
		/// <summary>
		/// 存放SQL参数的Stirng,对Href带上的参数用“-”分开。
		/// </summary>
		public static string myparam;
		/// <summary>
		/// 参数Class构造版
		/// </summary>
		public paramMsgClass()
		{
		}
	}
}
