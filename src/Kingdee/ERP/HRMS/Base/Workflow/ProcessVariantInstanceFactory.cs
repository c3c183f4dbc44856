/*
 * Finds the stored value of a process variable in one process instance, matching the variable by
 * name rather than by ID.
 */
using System.Collections.Generic;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 取流程变量在流程实例中的值
    /// </summary>
    public class ProcessVariantInstanceFactory
    {
        private static readonly ProcessVariantInstanceFactory instance = new ProcessVariantInstanceFactory();

        public static ProcessVariantInstanceFactory Instance
        {
            get { return instance; }
        }

        /// <summary>变量在流程实例中的值（还没有值时为空值，设置时保存）</summary>
        public VariantInstance GetProcessVariantInstance(ProcessInstance processInstance, ProcessVariant variant)
        {
            List<VariantInstance> found = VariantInstance.Load(processInstance.Id, variant.Name);
            // With no stored row, returns an unsaved instance with a null Value; nothing is
            // written until SetValue is called.
            return found.Count > 0 ? found[0] : new VariantInstance(processInstance.Id, variant.Name, null);
        }
    }
}
