// Stands in for the Word editor of Outlook's inspectors (Inspector.WordEditor,
// Explorer.ActiveInlineResponseWordEditor): while an item is shown, its body is a Word document
// (the Word host stand-in's Document) that the add-ins edit; the item's Body is that document's text.
using Word = Microsoft.Office.Interop.Word;

namespace Microsoft.Office.Interop.Outlook
{
    public abstract partial class OutlookItem
    {
        private static Word.Application sWord;
        private Word.Document mEditor;

        /// <summary>The Word document that edits the body (made from the body when first asked for).</summary>
        internal Word.Document Editor
        {
            get
            {
                if (mEditor == null)
                {
                    if (sWord == null)
                        sWord = new Word.Application();
                    string text = mBody;
                    mEditor = sWord.Documents.Add();
                    if (text.Length > 0)
                        mEditor.Range(0, 0).InsertBefore(text.Replace("\r\n", "\r").Replace('\n', '\r'));
                    mEditor.Saved = true;
                }
                return mEditor;
            }
        }

        private string EditorText()
        {
            if (mEditor == null)
                return null;
            string text = mEditor.Content.Text;
            return text.EndsWith("\r") ? text.Substring(0, text.Length - 1) : text;
        }

        private void ResetEditor()
        {
            if (mEditor != null)
            {
                mEditor.Close(false);
                mEditor = null;
            }
        }

        /// <summary>The inspector closes: the body keeps the editor's text.</summary>
        internal void CloseEditor()
        {
            string text = EditorText();
            if (text != null)
            {
                mBody = text;
                mEditor.Close(false);
                mEditor = null;
            }
        }
    }
}
