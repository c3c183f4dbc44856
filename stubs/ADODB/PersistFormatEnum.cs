// Stand-in for COM ADO's (ADODB) persistence format enumeration, with ADO's value.
namespace ADODB
{
    public enum PersistFormatEnum
    {
        adPersistXML = 1
    }
}
