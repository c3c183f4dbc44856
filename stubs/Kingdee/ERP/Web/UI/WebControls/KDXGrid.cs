// Stand-in for the outside UI control library's editable XML grid
// (Kingdee.ERP.Web.UI.WebControls.KDXGrid): header rows of columns (caption, choice list Param,
// cell and header style) declared in markup, and rows given as XML
// (<DATA><ROWGROUP><ROW><CELL text=".." value=".." tag=".."/>...</ROW></ROWGROUP></DATA>),
// rendered as an HTML table whose cells carry their value and tag as attributes; the cells of an
// editable column are text boxes holding the cell's value. The rows also travel in a hidden field
// named as the grid, which the page's script rewrites as the rows are edited; on post-back DataXml
// is what that field holds.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace Kingdee.ERP.Web.UI.WebControls
{
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class KDXGrid : WebControl, IPostBackDataHandler
    {
        private readonly List<KDXGridHeader> headers = new List<KDXGridHeader>();

        public KDXGrid() : base(HtmlTextWriterTag.Table)
        {
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<KDXGridHeader> Headers
        {
            get { return headers; }
        }

        /// <summary>The rows, as XML; kept across post-backs.</summary>
        public string DataXml
        {
            get { return (string)ViewState["DataXml"] ?? string.Empty; }
            set { ViewState["DataXml"] = value; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (KDXGridHeader header in headers)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                foreach (KDXGridColumn column in header.Columns)
                {
                    if (!string.IsNullOrEmpty(column.HeadStyle))
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Style, column.HeadStyle);
                    }
                    if (!string.IsNullOrEmpty(column.Param))
                    {
                        writer.AddAttribute("param", column.Param);
                    }
                    writer.RenderBeginTag(HtmlTextWriterTag.Th);
                    writer.WriteEncodedText(column.Caption ?? string.Empty);
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
            if (DataXml.Length == 0)
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(DataXml);
            List<KDXGridColumn> columns = headers.Count == 0 ? new List<KDXGridColumn>() : headers[headers.Count - 1].Columns;
            foreach (XmlElement row in doc.SelectNodes("/DATA/ROWGROUP/ROW"))
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                int i = 0;
                foreach (XmlElement cell in row.SelectNodes("CELL"))
                {
                    if (i < columns.Count && !string.IsNullOrEmpty(columns[i].CellStyle))
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Style, columns[i].CellStyle);
                    }
                    writer.AddAttribute("value", cell.GetAttribute("value"));
                    writer.AddAttribute("tag", cell.GetAttribute("tag"));
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    if (i < columns.Count && columns[i].Editable)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
                        writer.AddAttribute(HtmlTextWriterAttribute.Value, cell.GetAttribute("value"));
                        writer.AddAttribute(HtmlTextWriterAttribute.Title, cell.GetAttribute("text"));
                        writer.RenderBeginTag(HtmlTextWriterTag.Input);
                        writer.RenderEndTag();
                    }
                    else
                    {
                        writer.WriteEncodedText(cell.GetAttribute("text"));
                    }
                    writer.RenderEndTag();
                    i++;
                }
                writer.RenderEndTag();
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, DataXml);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }

        public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == DataXml)
            {
                return false;
            }
            DataXml = posted;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }
}
