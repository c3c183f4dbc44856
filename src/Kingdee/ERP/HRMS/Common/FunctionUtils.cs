/*
 * Intersects comma-separated selected organization codes with a set of range codes, treating a
 * code as inside a range when it begins with the range code.
 */
using System;
using System.Collections.Generic;

namespace Kingdee.ERP.HRMS.Common
{
    /// <summary>
    /// 报表用的公共函数
    /// </summary>
    public class FunctionUtils
    {
        /// <summary>
        /// 所选组织单元编码（逗号分隔）与数据范围（组织单元编码，含下级）的交集，逗号分隔：
        /// 在某个范围之内的所选编码保留；所选编码包含的范围（所选单元的下级）取范围的编码。没有交集时为空串。
        /// 编码比较不区分大小写。
        /// </summary>
        public static string getRangesIntesection(string codes, string[] ranges)
        {
            List<string> result = new List<string>();
            if (codes == null || ranges == null)
            {
                return string.Empty;
            }
            // Example: codes "0101, 02" with ranges {"01", "0203"}. 0101 starts with 01 and is
            // kept. 02 is in no range, but range 0203 starts with 02, so 0203 is added. The result
            // is "0101,0203".
            foreach (string item in codes.Split(','))
            {
                string code = item.Trim();
                if (code.Length == 0)
                {
                    continue;
                }
                bool inRange = false;
                foreach (string range in ranges)
                {
                    if (range.Trim().Length > 0 && code.StartsWith(range.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        inRange = true;
                        break;
                    }
                }
                if (inRange)
                {
                    Add(result, code);
                    continue;
                }
                // Reached only for a code under no range: every range below that code is added,
                // and a code matching nothing adds nothing.
                foreach (string range in ranges)
                {
                    if (range.Trim().Length > 0 && range.Trim().StartsWith(code, StringComparison.OrdinalIgnoreCase))
                    {
                        Add(result, range.Trim());
                    }
                }
            }
            return string.Join(",", result.ToArray());
        }

        /// <summary>同上，数据范围为逗号分隔的编码</summary>
        public static string getRangesIntesection(string codes, string ranges)
        {
            // A null range string becomes one empty range, which every check skips, so the result
            // is then empty.
            return getRangesIntesection(codes, (ranges ?? string.Empty).Split(','));
        }

        /// <summary>
        /// Keeps the first spelling of a code and drops later entries equal to it ignoring case.
        /// </summary>
        private static void Add(List<string> list, string code)
        {
            if (!list.Exists(c => string.Equals(c, code, StringComparison.OrdinalIgnoreCase)))
            {
                list.Add(code);
            }
        }
    }
}
