namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 活动实例的状态（T_WF_RunObject.FState：open.running为Open，closed.*为Completed，其它为Initial）
    /// </summary>
    public enum ActivityInstanceState
    {
        Initial,
        /// <summary>打开：等待参与者处理</summary>
        Open,
        Completed,
        /// <summary>同Open</summary>
        Active = Open
    }
}
