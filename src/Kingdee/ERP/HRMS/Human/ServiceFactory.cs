/*
 * Loads services from HRMS_Services by top class, ID or name, and finds which enabled process of a
 * service an employee or a position may use. Services are built with Service.SelectSql and
 * Service.FromRow. Every process lookup goes through FindProcess, which takes a subquery yielding
 * position IDs and matches it against each process's owner rows; ProcessFactory then resolves the
 * chosen process ID. GetProcessOwnerList turns one process's owner rows into employee, position,
 * job or unit objects. The single shared instance keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Human
{
    /// <summary>
    /// 取业务和业务的流程。业务按大类（HRMS_Services.FTopClassID）分：40员工自助，60自定义业务，70考勤流程。
    /// 一个职员可用业务的某个启用的流程，当该流程的使用者（HRMS_ProcessOwners）含有这个职员、他任的职位、
    /// 这些职位的职务或这些职位所在的组织单元（含上级）。
    /// </summary>
    public class ServiceFactory
    {
        public const int HumanAssistantClass = 40;
        public const int CustomClass = 60;
        public const int ATSFlowClass = 70;

        private static readonly ServiceFactory instance = new ServiceFactory();

        public static ServiceFactory Instance
        {
            get { return instance; }
        }

        /// <summary>人事业务（FTopClassID为40），按名称排列</summary>
        public ServiceCollection GetHumanServices()
        {
            DataTable dt;
            // Unlike GetServices, this orders by name only and ignores SortIndex.
            DbUtils.RunSelectCommand(Service.SelectSql + "WHERE FTopClassID = @class ORDER BY Name", out dt, DbUtils.MakeIntInParam("class", HumanAssistantClass));
            ServiceCollection services = new ServiceCollection();
            foreach (DataRow row in dt.Rows)
            {
                services.Add(Service.FromRow(row));
            }
            return services;
        }

        /// <summary>员工自助的业务</summary>
        public ServiceCollection GetHumanAssistantServices()
        {
            return GetServices(HumanAssistantClass);
        }

        /// <summary>自定义业务（含系统预置的）</summary>
        public ServiceCollection GetCustomServiceList()
        {
            return GetServices(CustomClass);
        }

        /// <summary>考勤流程的业务</summary>
        public ServiceCollection GetATSFlowServiceList()
        {
            return GetServices(ATSFlowClass);
        }

        /// <summary>按ID取业务，没有时为null</summary>
        public Service GetService(Guid serviceId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(Service.SelectSql + "WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", serviceId));
            return dt.Rows.Count == 0 ? null : Service.FromRow(dt.Rows[0]);
        }

        /// <summary>流程定义所属的业务，没有时为null</summary>
        public Service GetService(Process definition)
        {
            // A null definition returns null without running a query.
            return definition == null ? null : GetService(definition.ServiceID);
        }

        /// <summary>
        /// 职员可用的该业务的流程，没有时为null：primaryPositionOnly为true时只看职员本人和他的主要职位，否则看他任的所有职位
        /// </summary>
        public Process GetProcess(Service service, Employee employee, bool primaryPositionOnly)
        {
            // Builds the position subquery. With primaryPositionOnly, only the IsPrimary = 1 row
            // is kept, so an employee who holds a primary and a second position is matched through
            // the primary one alone. employee must not be null because its ID is read here; the
            // two-argument overload checks for null instead.
            string positions = "SELECT PositionID FROM ORG_Position_Employee WHERE EmID = @emp" + (primaryPositionOnly ? " AND IsPrimary = 1" : string.Empty);
            return FindProcess(service, employee.ID, positions, DbUtils.MakeGuidInParam("emp", employee.ID));
        }

        /// <summary>任该职位的人可用的该业务的流程，没有时为null</summary>
        public Process GetProcess(Service service, Position position)
        {
            // Passes Guid.Empty as the owner, so the result is decided by the position itself, its
            // job and its unit rather than by an employee.
            return FindProcess(service, Guid.Empty, "SELECT ID FROM ORG_Position WHERE ID = @pos", DbUtils.MakeGuidInParam("pos", position.ID));
        }

        /// <summary>流程的使用者：职员（Employee）、职位（Position）、职务（Job）或组织单元（OrganizationalUnit），已不存在的为null</summary>
        public object[] GetProcessOwnerList(Guid processId)
        {
            DataTable dt;
            // Sorted by OwnerType, so employees come first, then positions, jobs and units.
            DbUtils.RunSelectCommand("SELECT OwnerType, OwnerID FROM HRMS_ProcessOwners WHERE ProcessID = @process ORDER BY OwnerType",
                out dt, DbUtils.MakeGuidInParam("process", processId));
            List<object> owners = new List<object>();
            foreach (DataRow row in dt.Rows)
            {
                Guid id = DbUtils.GetGuidValue(row["OwnerID"]);
                // Types outside 1 to 4 add nothing, so the array can be shorter than the number of
                // owner rows.
                switch (DbUtils.GetIntValue(row["OwnerType"]))
                {
                    case 1:
                        owners.Add(Employee.GetEmployee(id));
                        break;
                    case 2:
                        owners.Add(Position.GetPosition(id));
                        break;
                    case 3:
                        owners.Add(Job.GetJob(id));
                        break;
                    case 4:
                        owners.Add(OrganizationalUnit.GetOrganizationalUnit(id));
                        break;
                }
            }
            return owners.ToArray();
        }

        private Process FindProcess(Service service, Guid employeeId, string positions, IDbDataParameter positionParameter)
        {
            // A process qualifies when it is enabled (FUseStatus = 1) and an owner row names the
            // employee, one of the positions, the job of one of those positions, or a unit whose
            // Code is a prefix of the position's unit Code. For example, owner unit 01 covers
            // positions in units 01 and 0103. Among the matches, the first by FName is taken.
            string sql = "SELECT d.FProcessID FROM T_WF_defprocess d JOIN HRMS_ProcessOwners o ON o.ProcessID = d.FProcessID"
                + " WHERE d.FServiceID = @service AND d.FUseStatus = 1 AND ("
                + "(o.OwnerType = 1 AND o.OwnerID = @owner)"
                + " OR (o.OwnerType = 2 AND o.OwnerID IN ({0}))"
                + " OR (o.OwnerType = 3 AND o.OwnerID IN (SELECT JobID FROM ORG_Position WHERE ID IN ({0})))"
                + " OR (o.OwnerType = 4 AND EXISTS (SELECT 1 FROM ORG_Unit ou, ORG_Position p JOIN ORG_Unit u ON u.ID = p.UnitID"
                + " WHERE ou.ID = o.OwnerID AND p.ID IN ({0}) AND u.Code LIKE ou.Code || '%')))"
                + " ORDER BY d.FName LIMIT 1";
            // string.Format inserts only the fixed subquery text; all values are passed as
            // parameters.
            object id = DbUtils.RunScalarCommand(string.Format(sql, positions),
                DbUtils.MakeGuidInParam("service", service.ID), DbUtils.MakeGuidInParam("owner", employeeId), positionParameter);
            // The null check covers the case where no process matched, and ProcessFactory is not
            // called then.
            return id == null ? null : ProcessFactory.Instance.GetProcess(DbUtils.GetGuidValue(id));
        }

        private static ServiceCollection GetServices(int topClass)
        {
            DataTable dt;
            // Orders by SortIndex first and breaks ties by Name.
            DbUtils.RunSelectCommand(Service.SelectSql + "WHERE FTopClassID = @class ORDER BY SortIndex, Name", out dt, DbUtils.MakeIntInParam("class", topClass));
            ServiceCollection services = new ServiceCollection();
            foreach (DataRow row in dt.Rows)
            {
                services.Add(Service.FromRow(row));
            }
            return services;
        }

        /// <summary>按ID（GUID形式）或名称取业务，没有时为null</summary>
        public Service GetService(string serviceIdOrName)
        {
            Guid id;
            // A GUID-shaped string is looked up only as an ID and is never tried as a name. A null
            // argument fails TryParse and is looked up as the empty name.
            if (Guid.TryParse(serviceIdOrName, out id))
            {
                return GetService(id);
            }
            DataTable dt;
            DbUtils.RunSelectCommand(Service.SelectSql + "WHERE Name = @name", out dt, DbUtils.MakeNVarCharInParam("name", serviceIdOrName ?? string.Empty, 200));
            // If more than one service has the name, the first row returned is used.
            return dt.Rows.Count == 0 ? null : Service.FromRow(dt.Rows[0]);
        }

        /// <summary>职员（按他任的所有职位）可用的该业务的流程，没有职员或流程时为null</summary>
        public Process GetProcess(Service service, Employee employee)
        {
            // The null-safe form of the three-argument overload; it searches all of the employee's
            // positions.
            return employee == null ? null : GetProcess(service, employee, false);
        }

        /// <summary>流程定义所属的业务，没有时为null</summary>
        public Service GetServiceByProcessId(string processId)
        {
            // processId must be GUID text. If ProcessFactory yields null, the result is null
            // through GetService(Process).
            return GetService(ProcessFactory.Instance.GetProcess(new Guid(processId)));
        }
    }
}
