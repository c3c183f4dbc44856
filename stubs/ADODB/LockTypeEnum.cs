// Stand-in for COM ADO's (ADODB) lock type enumeration, with ADO's value.
namespace ADODB
{
    public enum LockTypeEnum
    {
        adLockBatchOptimistic = 4
    }
}
