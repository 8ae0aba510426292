// Stand-in for PowerPoint's Presentation, PageSetup, Slides, Slide and Master (Microsoft.Office.
// Interop.PowerPoint): a presentation keeps its properties, custom XML parts, slides and masters
// with their shapes in memory, and saves to / reopens from a file at its path (OfficeStandIn.
// DocumentStore's container; the slides go under <content>).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class Presentation : DocumentStore
    {
        private static int untitled = 0;
        private readonly Application app;
        private readonly string untitledName;

        internal Presentation(Application app, string path) : base("ppt", "Microsoft Office PowerPoint")
        {
            this.app = app;
            PageSetup = new PageSetup(this);
            Slides = new Slides(this);
            SlideMaster = new Master(this, "Slide Master");
            NotesMaster = new Master(this, "Notes Master");
            HandoutMaster = new Master(this, "Handout Master");
            Windows = new DocumentWindows();
            if (path == null)
            {
                untitledName = "Presentation" + (++untitled);
                Slides.Add(1, PpSlideLayout.ppLayoutTitle);
                Changed = false;
            }
            else
            {
                ReadFile(path);
            }
        }

        public Application Application { get { return app; } }
        public object Parent { get { return app; } }

        /// <summary>The path and name once saved; just the name ("Presentation1") before.</summary>
        public string FullName { get { return base.Path ?? untitledName; } }

        public string Name { get { return base.Path == null ? untitledName : System.IO.Path.GetFileName(base.Path); } }

        /// <summary>The folder of the file; empty before the first save.</summary>
        public new string Path { get { return base.Path == null ? string.Empty : System.IO.Path.GetDirectoryName(base.Path); } }

        public MsoTriState Saved
        {
            get { return Changed ? MsoTriState.msoFalse : MsoTriState.msoTrue; }
            set { Changed = value == MsoTriState.msoFalse; }
        }

        public bool Final { get; set; }

        public MsoTriState ReadOnly { get; internal set; }

        public PageSetup PageSetup { get; private set; }
        public Slides Slides { get; private set; }
        public Master SlideMaster { get; private set; }
        public Master NotesMaster { get; private set; }
        public Master HandoutMaster { get; private set; }
        public DocumentWindows Windows { get; private set; }
        public CustomXMLParts CustomXMLParts { get { return XmlParts; } }
        public object BuiltInDocumentProperties { get { return BuiltInProperties; } }
        public object CustomDocumentProperties { get { return CustomProperties; } }
        public SignatureSet Signatures { get; } = new SignatureSet();

        /// <summary>Saves to its path through PowerPoint (PresentationBeforeSave may cancel it). Never saved: as Save As.</summary>
        public void Save()
        {
            app.SavePresentation(this, base.Path, false);
        }

        /// <summary>
        /// FileFormat and EmbedTrueTypeFonts are ignored in this stub, which always writes its own
        /// container; PowerPoint writes the chosen format, such as PDF.
        /// </summary>
        public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            app.SavePresentation(this, FileName, false);
        }

        /// <summary>Writes a copy; the presentation keeps its path and state, and no event is raised.</summary>
        public void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            bool changed = Changed;
            WriteFile(FileName);
            Changed = changed;
        }

        public void Close() { app.ClosePresentation(this, false); }

        /// <summary>
        /// From, To, PrintToFile, Copies and Collate are ignored in this stub; PowerPoint prints
        /// just the slides and copies asked for.
        /// </summary>
        public void PrintOut(int From = -1, int To = -1, string PrintToFile = "", int Copies = 1, MsoTriState Collate = MsoTriState.msoTrue)
        {
            app.PrintPresentation(this);
        }

        protected override void SaveContent(XElement content)
        {
            content.Add(new XAttribute("slideWidth", PageSetup.slideWidth.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("slideHeight", PageSetup.slideHeight.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("final", Final));
            content.Add(SlideMaster.Shapes.Save("slideMaster"));
            content.Add(NotesMaster.Shapes.Save("notesMaster"));
            content.Add(HandoutMaster.Shapes.Save("handoutMaster"));
            foreach (Slide s in Slides) content.Add(s.Shapes.Save("slide"));
        }

        protected override void LoadContent(XElement content)
        {
            if (content.Attribute("slideWidth") != null)
            {
                PageSetup.slideWidth = float.Parse((string)content.Attribute("slideWidth"), CultureInfo.InvariantCulture);
                PageSetup.slideHeight = float.Parse((string)content.Attribute("slideHeight"), CultureInfo.InvariantCulture);
                Final = (bool)content.Attribute("final");
            }
            SlideMaster.Shapes.Load(content.Element("slideMaster"));
            NotesMaster.Shapes.Load(content.Element("notesMaster"));
            HandoutMaster.Shapes.Load(content.Element("handoutMaster"));
            Slides.items.Clear();
            foreach (XElement e in content.Elements("slide"))
            {
                Slide s = new Slide(this, Slides.items.Count + 1);
                s.Shapes.Load(e);
                Slides.items.Add(s);
            }
        }
    }

    public partial class PageSetup
    {
        private readonly Presentation pres;
        internal float slideWidth = 960, slideHeight = 540;

        internal PageSetup(Presentation pres) { this.pres = pres; }

        public float SlideWidth { get { return slideWidth; } set { slideWidth = value; pres.MarkChanged(); } }
        public float SlideHeight { get { return slideHeight; } set { slideHeight = value; pres.MarkChanged(); } }
    }

    public partial class Slides : IEnumerable
    {
        internal readonly List<Slide> items = new List<Slide>();
        private readonly Presentation pres;

        internal Slides(Presentation pres) { this.pres = pres; }

        public int Count { get { return items.Count; } }

        /// <summary>1-based.</summary>
        public Slide this[object Index] { get { return items[Convert.ToInt32(Index) - 1]; } }

        public Slide Add(int Index, PpSlideLayout Layout)
        {
            Slide s = new Slide(pres, Index);
            // Layout is ignored and an Index outside 1 to Count+1 is clamped in this stub;
            // PowerPoint adds the layout's placeholders and rejects such an Index.
            items.Insert(Math.Min(Math.Max(Index - 1, 0), items.Count), s);
            pres.MarkChanged();
            return s;
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public partial class Slide
    {
        /// <summary>
        /// Shared by every presentation in this stub; PowerPoint numbers slide IDs within each
        /// presentation.
        /// </summary>
        private static int nextId = 256;

        internal Slide(Presentation pres, int index)
        {
            Parent = pres;
            SlideID = nextId++;
            Name = "Slide" + SlideID;
            Shapes = new Shapes(pres);
        }

        public object Parent { get; private set; }
        public int SlideID { get; private set; }
        public int SlideIndex { get { Presentation p = (Presentation)Parent; return p.Slides.items.IndexOf(this) + 1; } }
        public string Name { get; set; }
        public Shapes Shapes { get; private set; }
    }

    public partial class Master
    {
        internal Master(Presentation pres, string name)
        {
            Parent = pres;
            Name = name;
            Shapes = new Shapes(pres);
        }

        public object Parent { get; private set; }
        public string Name { get; set; }
        public Shapes Shapes { get; private set; }
        public float Width { get { return ((Presentation)Parent).PageSetup.SlideWidth; } }
        public float Height { get { return ((Presentation)Parent).PageSetup.SlideHeight; } }
    }
}
