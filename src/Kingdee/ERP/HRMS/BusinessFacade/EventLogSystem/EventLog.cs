/*
 * Maps a named event log to a row in HR_EventLog and appends entries to HR_EventLogEntry. A caller
 * first gets a log by name, which creates the row on first use, or by ID, which throws if the row
 * is missing. It then calls WriteEntry, which inserts one row tied to the log's ID.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem
{
    /// <summary>
    /// 事件日志（表HR_EventLog，条目在HR_EventLogEntry）
    /// </summary>
    public class EventLog
    {
        private EventLog(Guid id, string name)
        {
            ID = id;
            Name = name;
        }

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>按名称取日志，没有时新建</summary>
        public static EventLog GetEventLog(string name)
        {
            object id = DbUtils.RunScalarCommand("SELECT ID FROM HR_EventLog WHERE Name = @name", DbUtils.MakeNVarCharInParam("name", name, 100));
            // A null scalar means no log has this name, so a row with a new GUID is inserted and
            // later calls with the same name find it.
            if (id == null)
            {
                id = Guid.NewGuid();
                DbUtils.RunCommand("INSERT INTO HR_EventLog (ID, Name) VALUES (@id, @name)",
                    DbUtils.MakeGuidInParam("id", (Guid)id), DbUtils.MakeNVarCharInParam("name", name, 100));
            }
            // id is either the scalar read from the table or the new Guid; both pass through
            // GetGuidValue to give the ID.
            return new EventLog(DbUtils.GetGuidValue(id), name);
        }

        /// <summary>按ID取日志，没有时出错</summary>
        public static EventLog GetEventLog(Guid id)
        {
            object name = DbUtils.RunScalarCommand("SELECT Name FROM HR_EventLog WHERE ID = @id", DbUtils.MakeGuidInParam("id", id));
            if (name == null)
            {
                throw new ArgumentException("EventLog " + id + " does not exist.");
            }
            return new EventLog(id, name.ToString());
        }

        public void WriteEntry(string message, string source, EventLogEntryType type, string userAccount)
        {
            // Each entry gets a fresh ID, the type is stored as its integer value (1, 2 or 4), and
            // the creation time comes from the database's now().
            DbUtils.RunCommand("INSERT INTO HR_EventLogEntry (ID, LogID, Message, Source, EntryType, UserAccount, CreateTime) VALUES (@id, @log, @msg, @src, @type, @user, now())",
                DbUtils.MakeGuidInParam("id", Guid.NewGuid()),
                DbUtils.MakeGuidInParam("log", ID),
                DbUtils.MakeNVarCharInParam("msg", message, 4000),
                DbUtils.MakeNVarCharInParam("src", source, 400),
                DbUtils.MakeIntInParam("type", (int)type),
                DbUtils.MakeNVarCharInParam("user", userAccount, 80));
        }
    }
}
