namespace HrWebUIV92.MessageCenter
{
	/// <summary>
	/// 参数类。
	/// </summary>
	public class paramClass
	{
		/// <summary>
		/// 存放SQL参数的Stirng,对Href带上的参数用“-”分开。
		/// </summary>
		public static string myparam;
		/// <summary>
		/// 参数类构造版
		/// </summary>
		public paramClass()
		{
		}
	}
}
