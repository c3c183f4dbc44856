/*
 * An ArgumentNullException subtype for data missing from the database, so callers can catch it
 * apart from ordinary null-argument errors.
 */
using System;

namespace Kingdee.ERP.HRMS.Common.Exceptions
{
    /// <summary>
    /// 数据库中缺少所要的数据（如还没有生成的数据字典）时抛出，ParamName为所缺的数据
    /// </summary>
    public class BaseDBArgumentNullException : ArgumentNullException
    {
        public BaseDBArgumentNullException(string paramName, string message)
            : base(paramName, message)
        {
        }
    }
}
