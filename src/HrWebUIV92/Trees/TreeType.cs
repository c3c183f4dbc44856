/*
 * Two enums that list the same five tree kinds, from org units to employees.
 */
namespace HrWebUIV92.Trees
{
	public enum TreeType
	{
		OrgUnit,
        OrgUnit1_OrgUnit2,
		OrgUnit4,
		Position,
		Employee		
	}


    public enum TreeSelectType
    {
        OrgUnit,
        OrgUnit1_OrgUnit2,
        OrgUnit4,
        Position,
        Employee
    }
}
