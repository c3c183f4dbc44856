/*
 * Holds one employee's training record as settable properties and inserts it into TR_EmpTrainNote
 * with Save. Nothing is read back from the database, and ID is not generated here, so the caller
 * fills every property, ID included, before calling Save.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.TRSystem
{
    /// <summary>
    /// 职员的培训记录（表TR_EmpTrainNote）
    /// </summary>
    public class EmpTrainNote
    {
        public Guid ID { get; set; }

        public Guid EmployeeID { get; set; }

        public Guid ActivityID { get; set; }

        public Guid ClassID { get; set; }

        public DateTime CreateDate { get; set; }

        /// <summary>1已参加</summary>
        public int HasAttended { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public int NoteStatus { get; set; }

        public string ClassType { get; set; }

        public string TrainType { get; set; }

        /// <summary>保存为一条新记录</summary>
        public void Save()
        {
            // Save only inserts and never updates, so calling it twice sends two inserts with the
            // same ID. An unset ID goes in as Guid.Empty. ClassType and TrainType are sent as
            // NVARCHAR parameters of size 100.
            DbUtils.RunCommand("INSERT INTO TR_EmpTrainNote (ID, EmployeeID, ActivityID, ClassID, CreateDate, HasAttended, StartDate, EndDate, NoteStatus, ClassType, TrainType)"
                + " VALUES (@id, @emp, @activity, @class, @create, @attended, @start, @end, @status, @classType, @trainType)",
                DbUtils.MakeGuidInParam("id", ID), DbUtils.MakeGuidInParam("emp", EmployeeID), DbUtils.MakeGuidInParam("activity", ActivityID),
                DbUtils.MakeGuidInParam("class", ClassID), DbUtils.MakeDateTimeInParam("create", CreateDate), DbUtils.MakeIntInParam("attended", HasAttended),
                DbUtils.MakeDateTimeInParam("start", StartDate), DbUtils.MakeDateTimeInParam("end", EndDate), DbUtils.MakeIntInParam("status", NoteStatus),
                DbUtils.MakeNVarCharInParam("classType", ClassType, 100), DbUtils.MakeNVarCharInParam("trainType", TrainType, 100));
        }
    }
}
