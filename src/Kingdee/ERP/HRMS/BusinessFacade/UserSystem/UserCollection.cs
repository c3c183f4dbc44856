/*
 * Holds users in insertion order and offers count, index access and non-generic enumeration over
 * the list; only Contains treats users with the same ID as one user.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 用户的集合；同一ID的用户视为同一用户
    /// </summary>
    [Serializable]
    public class UserCollection : IEnumerable
    {
        private readonly List<User> items = new List<User>();

        public int Count
        {
            get { return items.Count; }
        }

        public User this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>
        /// Nothing is checked here, so adding two users with one ID keeps both entries, and Count
        /// and the indexer see both.
        /// </summary>
        public void Add(User user)
        {
            items.Add(user);
        }

        /// <summary>是否含有该用户（按ID）</summary>
        public bool Contains(User user)
        {
            return user != null && items.Exists(u => u.ID == user.ID);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
