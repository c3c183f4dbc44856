namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程实例的表单数据：表单项的值（存于业务表的列）和不属表单项的临时值（存为流程变量）
    /// </summary>
    public interface IProcessData
    {
        /// <summary>所属的流程实例（新数据提交前为null）</summary>
        ProcessInstance ProcessInstance { get; }

        /// <summary>表单项的值（文字）</summary>
        string GetString(ProcessFormKeyData key);

        /// <summary>设置表单项的值（文字）</summary>
        void SetValue(ProcessFormKeyData key, string value);

        /// <summary>设置表单项所选对象的ID</summary>
        void SetValueID(ProcessFormKeyData key, string id);

        /// <summary>设置临时值（提交时存为流程变量）</summary>
        void SetTempValue(string name, string value);
    }
}
