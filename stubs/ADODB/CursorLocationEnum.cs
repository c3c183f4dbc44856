// Stand-in for COM ADO's (ADODB) cursor location enumeration, with ADO's value.
namespace ADODB
{
    public enum CursorLocationEnum
    {
        adUseClient = 3
    }
}
