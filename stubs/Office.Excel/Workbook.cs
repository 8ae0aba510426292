// Stand-in for Excel's Workbook, Sheets, Worksheet and Range (Microsoft.Office.Interop.Excel): a
// workbook keeps its properties, custom XML parts and sheets (cells and page setup) in memory and is
// saved to the file at its path, in the format its extension or SaveAs names (OfficeStandIn's plain
// XML container, the format recorded with it), and read back from it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Excel
{
    public partial class Workbook : DocumentStore
    {
        private readonly Application app;
        private readonly string newName;
        private readonly List<Worksheet> sheets = new List<Worksheet>();
        private bool final;

        internal Workbook(Application app, string newName) : base("xls", "Microsoft Excel")
        {
            this.app = app;
            this.newName = newName;
            FileFormat = XlFileFormat.xlOpenXMLWorkbook;
            Signatures = new SignatureSet();
            if (newName != null) sheets.Add(new Worksheet(this, "Sheet1"));
            Changed = false;
        }

        public Application Application { get { return app; } }

        public object Parent { get { return app; } }

        public string Name { get { return Path == null ? newName : System.IO.Path.GetFileName(Path); } }

        public string FullName { get { return Path ?? newName; } }

        public bool Saved
        {
            get { return !Changed; }
            set { Changed = !value; }
        }

        /// <summary>Marked as final (read-only for editing).</summary>
        public bool Final
        {
            get { return final; }
            set { final = value; }
        }

        public XlFileFormat FileFormat { get; private set; }

        /// <summary>True for a workbook protected by a password to open (the host sets it).</summary>
        public bool HasPassword { get; set; }

        public SignatureSet Signatures { get; private set; }

        public CustomXMLParts CustomXMLParts { get { return XmlParts; } }

        /// <summary>Late bound in the interop assembly: a DocumentProperties.</summary>
        public object BuiltinDocumentProperties { get { return BuiltInProperties; } }

        /// <summary>Late bound in the interop assembly: a DocumentProperties.</summary>
        public object CustomDocumentProperties { get { return CustomProperties; } }

        public Sheets Worksheets { get { return new Sheets(this, sheets); } }

        public Sheets Sheets { get { return Worksheets; } }

        /// <summary>The workbook's window (Excel gives each workbook one).</summary>
        public Window Window { get; internal set; }

        public void Activate() { app.Activate(Window); }

        /// <summary>Saves to its file; a workbook never saved goes to the current folder under its name, as in Excel.</summary>
        public void Save()
        {
            string path = Path ?? System.IO.Path.Combine(Environment.CurrentDirectory, newName + ".xlsx");
            app.SaveWorkbook(this, path, FileFormat, false);
        }

        public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange,
            object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            string path = Given(Filename) ? Convert.ToString(Filename) : FullName;
            XlFileFormat format = Given(FileFormat) ? (XlFileFormat)Convert.ToInt32(FileFormat) : FormatFor(path, this.FileFormat);
            app.SaveWorkbook(this, path, format, false);
        }

        /// <summary>Writes a copy of the workbook to another file; the workbook itself is unchanged (no events).</summary>
        public void SaveCopyAs(object Filename)
        {
            string path = System.IO.Path.GetFullPath(Convert.ToString(Filename));
            string keepPath = Path;
            bool keepChanged = Changed;
            WriteFile(path);
            Path = keepPath;
            Changed = keepChanged;
        }

        /// <summary>Closes the workbook; SaveChanges missing prompts the user when it is unsaved. False when cancelled.</summary>
        public bool Close(object SaveChanges = null)
        {
            if (Given(SaveChanges) && Convert.ToBoolean(SaveChanges) && !Saved) Save();
            if (Given(SaveChanges) && !Convert.ToBoolean(SaveChanges)) Saved = true;
            return app.CloseWorkbook(this, true);
        }

        /// <summary>Prints the workbook (WorkbookBeforePrint first). False when cancelled.</summary>
        public bool PrintOut() { return app.PrintWorkbook(this); }

        /// <summary>The format Excel picks for a file name's extension; other extensions keep the given one.</summary>
        public static XlFileFormat FormatFor(string path, XlFileFormat otherwise)
        {
            switch (System.IO.Path.GetExtension(path).ToLowerInvariant())
            {
                case ".xlsx": return XlFileFormat.xlOpenXMLWorkbook;
                case ".xlsm": return XlFileFormat.xlOpenXMLWorkbookMacroEnabled;
                case ".xls": return XlFileFormat.xlExcel8;
                case ".csv": return XlFileFormat.xlCSV;
                default: return otherwise;
            }
        }

        internal static bool Given(object o) { return o != null && o != Type.Missing && !(o is Missing); }

        internal Worksheet AddSheet(string name)
        {
            Worksheet ws = new Worksheet(this, name ?? "Sheet" + (sheets.Count + 1));
            sheets.Add(ws);
            MarkChanged();
            return ws;
        }

        // ------------------------------------------------------------ file
        internal void Write(string path, XlFileFormat format)
        {
            FileFormat = format;
            WriteFile(path);
            Path = System.IO.Path.GetFullPath(path);
            Changed = false;
        }

        internal void Load(string path)
        {
            FileFormat = FormatFor(path, XlFileFormat.xlOpenXMLWorkbook);
            ReadFile(path);
            if (sheets.Count == 0) sheets.Add(new Worksheet(this, "Sheet1"));
        }

        protected override void SaveContent(XElement content)
        {
            content.Add(new XAttribute("fileFormat", (int)FileFormat), new XAttribute("final", final), new XAttribute("hasPassword", HasPassword));
            foreach (Worksheet ws in sheets) content.Add(ws.Save());
        }

        protected override void LoadContent(XElement content)
        {
            if (content.Attribute("fileFormat") != null) FileFormat = (XlFileFormat)(int)content.Attribute("fileFormat");
            final = (bool?)content.Attribute("final") ?? false;
            HasPassword = (bool?)content.Attribute("hasPassword") ?? false;
            sheets.Clear();
            foreach (XElement e in content.Elements("sheet"))
            {
                Worksheet ws = new Worksheet(this, (string)e.Attribute("name"));
                ws.Load(e);
                sheets.Add(ws);
            }
        }
    }

    /// <summary>A workbook's sheets, or a group of them (a window's selected sheets, or the sheets named by an array).</summary>
    public partial class Sheets : IEnumerable
    {
        private readonly Workbook wb;
        private readonly List<Worksheet> items;

        internal Sheets(Workbook wb, List<Worksheet> items)
        {
            this.wb = wb;
            this.items = items;
        }

        public object Parent { get { return wb; } }

        public int Count { get { return items.Count; } }

        /// <summary>1-based index, a sheet's name, or an array of names (which gives a Sheets group).</summary>
        public object this[object Index]
        {
            get
            {
                string[] names = Index as string[];
                if (names != null)
                {
                    List<Worksheet> group = new List<Worksheet>();
                    foreach (string n in names) group.Add(Find(n));
                    return new Sheets(wb, group);
                }
                if (Index is int)
                {
                    int i = (int)Index;
                    if (i < 1 || i > items.Count) throw new COMException("Subscript out of range", unchecked((int)0x8002000B));
                    return items[i - 1];
                }
                return Find(Convert.ToString(Index));
            }
        }

        private Worksheet Find(string name)
        {
            foreach (Worksheet ws in items)
            {
                if (string.Equals(ws.Name, name, StringComparison.OrdinalIgnoreCase)) return ws;
            }
            throw new COMException("Subscript out of range", unchecked((int)0x8002000B));
        }

        /// <summary>Selects these sheets in the workbook's window (grouped when several); Replace false adds them.</summary>
        public void Select(object Replace = null)
        {
            List<Worksheet> group = new List<Worksheet>();
            if (Workbook.Given(Replace) && !Convert.ToBoolean(Replace)) group.AddRange(((Sheets)wb.Window.SelectedSheets).items);
            foreach (Worksheet ws in items)
            {
                if (!group.Contains(ws)) group.Add(ws);
            }
            wb.Window.Select(group);
        }

        /// <summary>Adds a sheet after the last one.</summary>
        public Worksheet Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            return wb.AddSheet(null);
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public partial class Worksheet
    {
        internal const int MaxRows = 1048576;
        internal const int MaxColumns = 16384;
        internal readonly SortedDictionary<long, object> cells = new SortedDictionary<long, object>();
        private string name;

        internal Worksheet(Workbook wb, string name)
        {
            Workbook = wb;
            this.name = name;
            PageSetup = new PageSetup(this);
        }

        internal Workbook Workbook { get; private set; }

        public object Parent { get { return Workbook; } }

        public string Name
        {
            get { return name; }
            set { name = value; Workbook.MarkChanged(); }
        }

        public PageSetup PageSetup { get; private set; }

        /// <summary>All cells of the sheet.</summary>
        public Range Cells { get { return new Range(this, 1, 1, MaxRows, MaxColumns); } }

        /// <summary>The smallest range holding every non-empty cell (A1 on an empty sheet).</summary>
        public Range UsedRange
        {
            get
            {
                if (cells.Count == 0) return new Range(this, 1, 1, 1, 1);
                int r1 = int.MaxValue, c1 = int.MaxValue, r2 = 0, c2 = 0;
                foreach (long key in cells.Keys)
                {
                    int r = (int)(key / (MaxColumns + 1)), c = (int)(key % (MaxColumns + 1));
                    r1 = Math.Min(r1, r); c1 = Math.Min(c1, c); r2 = Math.Max(r2, r); c2 = Math.Max(c2, c);
                }
                return new Range(this, r1, c1, r2, c2);
            }
        }

        /// <summary>Selects this sheet in the window (Replace false adds it to the selected group).</summary>
        public void Select(object Replace = null)
        {
            new Sheets(Workbook, new List<Worksheet> { this }).Select(Replace);
        }

        public void Activate() { Select(); }

        internal static long Key(int row, int col) { return (long)row * (MaxColumns + 1) + col; }

        internal object GetCell(int row, int col)
        {
            object v;
            return cells.TryGetValue(Key(row, col), out v) ? v : null;
        }

        internal void SetCell(int row, int col, object value)
        {
            if (value == null || (value is string && ((string)value).Length == 0)) cells.Remove(Key(row, col));
            else cells[Key(row, col)] = value;
            Workbook.MarkChanged();
        }

        internal XElement Save()
        {
            XElement e = new XElement("sheet", new XAttribute("name", name));
            foreach (KeyValuePair<long, object> kv in cells)
            {
                e.Add(new XElement("cell", new XAttribute("r", kv.Key / (MaxColumns + 1)), new XAttribute("c", kv.Key % (MaxColumns + 1)),
                    new XAttribute("number", kv.Value is double), Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            }
            e.Add(PageSetup.Save());
            return e;
        }

        internal void Load(XElement e)
        {
            foreach (XElement c in e.Elements("cell"))
            {
                object v = (bool)c.Attribute("number") ? (object)double.Parse(c.Value, CultureInfo.InvariantCulture) : c.Value;
                cells[Key((int)c.Attribute("r"), (int)c.Attribute("c"))] = v;
            }
            PageSetup.Load(e.Element("pageSetup"));
        }
    }

    /// <summary>A rectangle of cells; from Rows or Columns its Count counts rows or columns.</summary>
    public partial class Range : IEnumerable
    {
        private readonly int row1, col1, row2, col2;
        private readonly char countBy;

        internal Range(Worksheet ws, int row1, int col1, int row2, int col2, char countBy = 'c')
        {
            Worksheet = ws;
            this.row1 = row1; this.col1 = col1; this.row2 = row2; this.col2 = col2;
            this.countBy = countBy;
        }

        public Worksheet Worksheet { get; private set; }

        public object Parent { get { return Worksheet; } }

        public int Row { get { return row1; } }

        public int Column { get { return col1; } }

        public Range Cells { get { return new Range(Worksheet, row1, col1, row2, col2); } }

        public Range Rows { get { return new Range(Worksheet, row1, col1, row2, col2, 'r'); } }

        public Range Columns { get { return new Range(Worksheet, row1, col1, row2, col2, 'k'); } }

        public int Count
        {
            get
            {
                int rows = row2 - row1 + 1, cols = col2 - col1 + 1;
                return countBy == 'r' ? rows : countBy == 'k' ? cols : rows * cols;
            }
        }

        /// <summary>The cell at a row and column counted from this range's top left (1-based).</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int r = row1 + Convert.ToInt32(RowIndex) - 1, c = col1 + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(Worksheet, r, c, r, c);
            }
        }

        /// <summary>A single cell's value, or a 1-based two-dimensional array for several cells.</summary>
        public object Value
        {
            get
            {
                if (row1 == row2 && col1 == col2) return Worksheet.GetCell(row1, col1);
                object[,] values = (object[,])Array.CreateInstance(typeof(object), new[] { row2 - row1 + 1, col2 - col1 + 1 }, new[] { 1, 1 });
                for (int r = row1; r <= row2; r++)
                    for (int c = col1; c <= col2; c++) values[r - row1 + 1, c - col1 + 1] = Worksheet.GetCell(r, c);
                return values;
            }
            set
            {
                for (int r = row1; r <= row2; r++)
                    for (int c = col1; c <= col2; c++) Worksheet.SetCell(r, c, value);
            }
        }

        public object Value2 { get { return Value; } set { Value = value; } }

        /// <summary>Makes the range's top-left cell the active cell; as in Excel, only on the active sheet.</summary>
        public object Select()
        {
            Window w = Worksheet.Workbook.Window;
            if (w == null || w.ActiveSheet != Worksheet) throw new COMException("Select method of Range class failed", unchecked((int)0x800A03EC));
            w.ActiveCell = new Range(Worksheet, row1, col1, row1, col1);
            return true;
        }

        internal int CountNonEmpty()
        {
            int n = 0;
            foreach (long key in Worksheet.cells.Keys)
            {
                int r = (int)(key / (Worksheet.MaxColumns + 1)), c = (int)(key % (Worksheet.MaxColumns + 1));
                if (r >= row1 && r <= row2 && c >= col1 && c <= col2) n++;
            }
            return n;
        }

        /// <summary>The A1 address of the range.</summary>
        public string Address
        {
            get
            {
                string a = ColumnName(col1) + row1;
                return row1 == row2 && col1 == col2 ? a : a + ":" + ColumnName(col2) + row2;
            }
        }

        private static string ColumnName(int c)
        {
            string s = string.Empty;
            for (; c > 0; c = (c - 1) / 26) s = (char)('A' + (c - 1) % 26) + s;
            return s;
        }

        public IEnumerator GetEnumerator()
        {
            for (int r = row1; r <= row2; r++)
                for (int c = col1; c <= col2; c++) yield return new Range(Worksheet, r, c, r, c);
        }
    }
}
