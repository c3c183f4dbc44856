/*
 * Reads, adds and removes rows of HR_RPT_SchemaOwner keyed by schema ID and owner ID, through one
 * shared instance. Existence is decided by GetISchemaOwners, which also resolves the owner's name
 * from the employee, position or unit table according to OwnerType.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 方案的拥有者（表HR_RPT_SchemaOwner）：方案分配给的职员（OwnerType 0）、职位（1）或组织单元（2）
    /// </summary>
    public class SchemaOwnersManager
    {
        private static readonly SchemaOwnersManager instance = new SchemaOwnersManager();

        private SchemaOwnersManager()
        {
        }

        public static SchemaOwnersManager Instance
        {
            get { return instance; }
        }

        public bool IsExistOwner(FilterSchema schema, Guid ownerId)
        {
            // Existence is judged by GetISchemaOwners, so this runs the same join query and
            // discards the name.
            return GetISchemaOwners(schema, ownerId) != null;
        }

        public void Insert(FilterSchema schema, Guid ownerId, int ownerType)
        {
            // The owner type is stored as given. GetISchemaOwners later reads 0 as an employee, 1
            // as a position and any other value as a unit.
            DbUtils.RunCommand("INSERT INTO HR_RPT_SchemaOwner (SchemaID, OwnerID, OwnerType) VALUES (@schema, @owner, @type)",
                DbUtils.MakeGuidInParam("schema", schema.Id), DbUtils.MakeGuidInParam("owner", ownerId), DbUtils.MakeIntInParam("type", ownerType));
        }

        /// <summary>方案的该拥有者，不是拥有者时为null</summary>
        public ISchemaOwners GetISchemaOwners(FilterSchema schema, Guid ownerId)
        {
            DataTable dt;
            // All three name tables are left-joined on the same OwnerID, and the CASE picks one by
            // OwnerType. For example, type 1 takes ORG_Position.Name, while type 2 or any larger
            // value falls to ORG_Unit.Name.
            DbUtils.RunSelectCommand("SELECT o.OwnerType, CASE o.OwnerType WHEN 0 THEN e.Name WHEN 1 THEN p.Name ELSE u.Name END AS Name"
                + " FROM HR_RPT_SchemaOwner o LEFT JOIN HM_Employees e ON e.EM_ID = o.OwnerID LEFT JOIN ORG_Position p ON p.ID = o.OwnerID"
                + " LEFT JOIN ORG_Unit u ON u.ID = o.OwnerID WHERE o.SchemaID = @schema AND o.OwnerID = @owner",
                out dt, DbUtils.MakeGuidInParam("schema", schema.Id), DbUtils.MakeGuidInParam("owner", ownerId));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            // Only the first row is used, and the owner ID in the result is the one passed in.
            return new SchemaOwner(ownerId, DbUtils.GetIntValue(dt.Rows[0]["OwnerType"]), DbUtils.GetStringValue(dt.Rows[0]["Name"]));
        }

        public void Delete(FilterSchema schema, Guid ownerId)
        {
            DbUtils.RunCommand("DELETE FROM HR_RPT_SchemaOwner WHERE SchemaID = @schema AND OwnerID = @owner",
                DbUtils.MakeGuidInParam("schema", schema.Id), DbUtils.MakeGuidInParam("owner", ownerId));
        }
    }
}
