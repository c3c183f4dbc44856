// Stand-in for COM ADO's (ADODB) cursor type enumeration, with ADO's value.
namespace ADODB
{
    public enum CursorTypeEnum
    {
        adOpenDynamic = 2
    }
}
