using System;

namespace HrWebUIV92
{
	/// <summary>
	/// 调用异步操作之后，异步操作的结束需要调用的工作接口
	/// </summary>
    public delegate void CallBackWhenProcessCompleteDelegate(string unitCode, Guid userID);
}
