/*
 * Immutable holder for one schema owner's ID, owner type and display name, as built by
 * SchemaOwnersManager.GetISchemaOwners; its values are set only through the constructor.
 */
using System;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 方案的一个拥有者：职员、职位或组织单元与其名称
    /// </summary>
    public class SchemaOwner : ISchemaOwners
    {
        public SchemaOwner(Guid ownerId, int ownerType, string name)
        {
            OwnerID = ownerId;
            OwnerType = ownerType;
            Name = name;
        }

        public Guid OwnerID { get; private set; }

        public int OwnerType { get; private set; }

        public string Name { get; private set; }
    }
}
