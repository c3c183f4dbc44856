// Stand-in for COM ADO's (ADODB) record set class, which can't be had here: Open runs the SQL on
// PostgreSQL through Npgsql with the connection string given as the active connection and keeps
// the rows (a client-side cursor); Save writes them in ADO's XML persistence format (adPersistXML:
// the row schema in s:Schema, one z:row per row with a column's value as an attribute, none when
// it is null).
using System;
using System.Data;
using System.Globalization;
using System.Text;
using System.Xml;
using Npgsql;

namespace ADODB
{
    public class RecordsetClass : Recordset
    {
        private const string SchemaNs = "uuid:BDC6E3F0-6DA3-11d1-A2A3-00AA00C14882";
        private const string DataTypeNs = "uuid:C2F41010-65B3-11d1-A29F-00AA00C14882";
        private const string RowsetNs = "urn:schemas-microsoft-com:rowset";
        private const string RowNs = "#RowsetSchema";

        private DataTable rows;

        public CursorLocationEnum CursorLocation { get; set; }

        public int RecordCount
        {
            get
            {
                if (rows == null)
                {
                    throw new InvalidOperationException("Operation is not allowed when the object is closed.");
                }
                return rows.Rows.Count;
            }
        }

        /// <summary>
        /// Unlike ADO, which opens through the provider named in the connection string and honours
        /// CursorType, LockType and Options, this stub always runs Source on PostgreSQL via Npgsql.
        /// It ignores those three arguments and CursorLocation, and closes the connection once the
        /// rows are read.
        /// </summary>
        public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options)
        {
            DataTable table = new DataTable();
            using (NpgsqlConnection conn = new NpgsqlConnection(Convert.ToString(ActiveConnection)))
            using (NpgsqlCommand cmd = new NpgsqlCommand(Convert.ToString(Source), conn))
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(cmd))
            {
                adapter.Fill(table);
            }
            rows = table;
        }

        /// <summary>
        /// PersistFormat is ignored, so the output is always XML. XmlWriter.Create replaces an
        /// existing file at Destination, whereas ADO raises an error when the file already exists.
        /// </summary>
        public void Save(object Destination, PersistFormatEnum PersistFormat)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (XmlWriter w = XmlWriter.Create(Convert.ToString(Destination), settings))
            {
                w.WriteStartElement("xml");
                w.WriteAttributeString("xmlns", "s", null, SchemaNs);
                w.WriteAttributeString("xmlns", "dt", null, DataTypeNs);
                w.WriteAttributeString("xmlns", "rs", null, RowsetNs);
                w.WriteAttributeString("xmlns", "z", null, RowNs);

                string[] names = new string[rows.Columns.Count];
                w.WriteStartElement("s", "Schema", SchemaNs);
                w.WriteAttributeString("id", "RowsetSchema");
                w.WriteStartElement("s", "ElementType", SchemaNs);
                w.WriteAttributeString("name", "row");
                w.WriteAttributeString("content", "eltOnly");
                for (int i = 0; i < rows.Columns.Count; i++)
                {
                    DataColumn column = rows.Columns[i];
                    // A column name that can't be an attribute name is written as c<n> with the name in rs:name, as ADO does.
                    bool plain = IsName(column.ColumnName);
                    names[i] = plain ? column.ColumnName : "c" + i;
                    w.WriteStartElement("s", "AttributeType", SchemaNs);
                    w.WriteAttributeString("name", names[i]);
                    if (!plain)
                    {
                        w.WriteAttributeString("rs", "name", RowsetNs, column.ColumnName);
                    }
                    w.WriteAttributeString("rs", "number", RowsetNs, (i + 1).ToString(CultureInfo.InvariantCulture));
                    w.WriteAttributeString("rs", "nullable", RowsetNs, "true");
                    w.WriteStartElement("s", "datatype", SchemaNs);
                    w.WriteAttributeString("dt", "type", DataTypeNs, DataType(column.DataType));
                    if (column.DataType == typeof(string))
                    {
                        w.WriteAttributeString("dt", "maxLength", DataTypeNs, column.MaxLength > 0 ? column.MaxLength.ToString(CultureInfo.InvariantCulture) : "1073741823");
                    }
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteStartElement("s", "extends", SchemaNs);
                w.WriteAttributeString("type", "rs:rowbase");
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();

                w.WriteStartElement("rs", "data", RowsetNs);
                foreach (DataRow row in rows.Rows)
                {
                    w.WriteStartElement("z", "row", RowNs);
                    for (int i = 0; i < rows.Columns.Count; i++)
                    {
                        if (row[i] != DBNull.Value)
                        {
                            w.WriteAttributeString(names[i], Value(row[i]));
                        }
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            }
        }

        /// <summary>
        /// Closing an already closed record set just sets rows to null again, whereas ADO raises an
        /// error.
        /// </summary>
        public void Close()
        {
            rows = null;
        }

        private static bool IsName(string name)
        {
            try
            {
                XmlConvert.VerifyNCName(name);
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }

        private static string DataType(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return "boolean";
                case TypeCode.Int16: return "i2";
                case TypeCode.Int32: return "int";
                case TypeCode.Int64: return "i8";
                case TypeCode.Single: return "r4";
                case TypeCode.Double: return "float";
                case TypeCode.Decimal: return "number";
                case TypeCode.DateTime: return "dateTime";
            }
            if (type == typeof(Guid))
            {
                return "uuid";
            }
            if (type == typeof(byte[]))
            {
                return "bin.hex";
            }
            return "string";
        }

        private static string Value(object value)
        {
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
            }
            if (value is Guid)
            {
                return ((Guid)value).ToString("B").ToUpperInvariant();
            }
            if (value is byte[])
            {
                return BitConverter.ToString((byte[])value).Replace("-", string.Empty);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
