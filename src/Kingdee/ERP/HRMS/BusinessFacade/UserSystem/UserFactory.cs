/*
 * A single shared instance loads a user by ID; GetUser passes the ID straight to User.GetUser and
 * returns its result unchanged.
 */
using System;

namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 取用户
    /// </summary>
    public class UserFactory
    {
        private static readonly UserFactory instance = new UserFactory();

        public static UserFactory Instance
        {
            get { return instance; }
        }

        /// <summary>按ID取用户，没有时为null</summary>
        public User GetUser(Guid userId)
        {
            return User.GetUser(userId);
        }
    }
}
