// Stand-in for COM ADO's (ADODB) record set interface; RecordsetClass implements it.
namespace ADODB
{
    public interface Recordset
    {
        CursorLocationEnum CursorLocation { get; set; }

        int RecordCount { get; }

        void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options);

        void Save(object Destination, PersistFormatEnum PersistFormat);

        void Close();
    }
}
