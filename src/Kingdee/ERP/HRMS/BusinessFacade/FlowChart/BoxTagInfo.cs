/*
 * Parses a flow-chart box tag of semicolon-separated name=value pairs into a dictionary that
 * GetValue and FTarget read. Each LoadFromString call replaces whatever was loaded before.
 */
using System;
using System.Collections.Generic;

namespace Kingdee.ERP.HRMS.BusinessFacade.FlowChart
{
    /// <summary>
    /// 流程图框的标签：设计流程图时存于框的Tag，形如“FDetailFuncID=...;FSystem=0;FFlowChartID=...;FTarget=_blank”。
    /// FDetailFuncID为框对应的功能（菜单），FSystem为1时该功能属于其它系统，FFlowChartID为框打开的子流程图，FTarget为外部链接打开的窗口。
    /// </summary>
    public class BoxTagInfo
    {
        /// <summary>
        /// Keys ignore case, so "ftarget" and "FTarget" are the same entry.
        /// </summary>
        private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void LoadFromString(string tag)
        {
            values.Clear();
            foreach (string pair in (tag ?? string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int pos = pair.IndexOf('=');
                // pos > 0 skips pieces with no "=" or an empty name. Only the first "=" splits, so
                // a value may contain more, and a repeated name keeps its last value.
                if (pos > 0)
                {
                    values[pair.Substring(0, pos).Trim()] = pair.Substring(pos + 1).Trim();
                }
            }
        }

        /// <summary>标签中的值，没有时为null</summary>
        public string GetValue(string name)
        {
            string value;
            return values.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>外部链接打开的窗口，没有时为空</summary>
        public string FTarget
        {
            get { return GetValue("FTarget") ?? string.Empty; }
        }
    }
}
