/*
 * Holds a fixed table of UI strings for nine Word locales, keyed by LCID, and hands out the
 * strings of one selected locale. The constructor fills the table with English first. SetLang
 * picks the entry whose LCID matches, or falls back to index 0, the English entry. Each getter
 * then reads that entry. Until SetLang is called the index is 0, so every getter returns English.
 */
using System.Collections.Generic;

namespace LorreRex
{
    internal class Languages
    {
        /// <summary>
        /// Position in m_LS of the active language. It is always 0 or an index that SetLang found,
        /// so the getters never go out of range.
        /// </summary>
        int m_langIndex;
        /// <summary>
        /// Language entries in insertion order. Only the first position matters, because it is the
        /// fallback.
        /// </summary>
        List<LangStrings> m_LS;

        public Languages()
        {
            m_LS = new List<LangStrings>();
            LangStrings ls;

            ls = new LangStrings();
            ls.LCID = 1033;    // English - United States
            ls.Tag = "en-us";
            // The save prompts are prefixes that end in a space (the Japanese one ends in a
            // colon), so any text appended to them follows directly.
            ls.SavePrompt = "Do you want to save changes to ";
            ls.ClassifyPrompt = "Please classify the document before saving";
            ls.ClassifyButtonOK = "Continue";
            ls.ClassifyButtonCancel = "Cancel";
            ls.RibbonMenuButtonRemove = "Remove";
            m_LS.Add(ls);

            ls = new LangStrings();
            ls.LCID = 1049;    // Russian (Russia)
            ls.Tag = "ru-ru";
            ls.SavePrompt = "Хотите сохранить изменения в ";
            ls.ClassifyPrompt = "Пожалуйста, классифицируйте документ перед сохранением";
            ls.ClassifyButtonOK = "Продолжить";
            ls.ClassifyButtonCancel = "Отменить";
            ls.RibbonMenuButtonRemove = "Удалить";
            m_LS.Add(ls);

            ls = new LangStrings();
            ls.LCID = 1028;    // Chinese (Traditional) - Taiwan
            ls.Tag = "zh-tw";
            ls.SavePrompt = "是否要將更改保存到 ";
            ls.ClassifyPrompt = "請保存前對文件進行分類";
            ls.ClassifyButtonOK = "繼續";
            ls.ClassifyButtonCancel = "取消";
            ls.RibbonMenuButtonRemove = "去掉";
            m_LS.Add(ls);

            ls = new LangStrings();
            ls.LCID = 2052;    // Chinese (Simplified) - People's Republic of China
            ls.Tag = "zh-cn";
            ls.SavePrompt = "是否要将更改保存到 ";
            ls.ClassifyPrompt = "请保存前对文件进行分类";
            ls.ClassifyButtonOK = "继续";
            ls.ClassifyButtonCancel = "取消";
            ls.RibbonMenuButtonRemove = "去掉";
            m_LS.Add(ls);

            ls = new LangStrings();
            ls.LCID = 1045;    // Polish
            ls.Tag = "pl-pl";
            ls.SavePrompt = "Czy chcesz zapisać zmiany w ";
            ls.ClassifyPrompt = "Przed zapisaniem sklasyfikuj dokument";
            ls.ClassifyButtonOK = "Kontyntynuj";
            ls.ClassifyButtonCancel = "Anuluj";
            ls.RibbonMenuButtonRemove = "Usunąć";
            m_LS.Add(ls);

            ls = new LangStrings();
            ls.LCID = 1041;    // Japanese - Japan
            ls.Tag = "ja-jp";
            ls.SavePrompt = "変更を保存しますか：";
            ls.ClassifyPrompt = "保存する前に文書を分類してください";
            ls.ClassifyButtonOK = "持続する";
            ls.ClassifyButtonCancel = "キャンセル";
            ls.RibbonMenuButtonRemove = "削除する";
            m_LS.Add(ls);

            ls = new LangStrings();
            ls.LCID = 3082;    // Spanish - Spain (Modern Sort)
            ls.Tag = "es-es";
            ls.SavePrompt = "¿Desea guardar los cambios en ";
            ls.ClassifyPrompt = "Clasifique el documento antes de guardarlo";
            ls.ClassifyButtonOK = "Continuar";
            ls.ClassifyButtonCancel = "Cancelar";
            ls.RibbonMenuButtonRemove = "Retirar";
            m_LS.Add(ls);

            ls = new LangStrings();
            ls.LCID = 1031;    // German - Germany
            ls.Tag = "de-de";
            ls.SavePrompt = "Möchten Sie die Änderungen speichern an ";
            ls.ClassifyPrompt = "Bitte kategorisieren Sie das Dokument vor dem Speichern";
            ls.ClassifyButtonOK = "Fortsetzen";
            ls.ClassifyButtonCancel = "Stornieren";
            ls.RibbonMenuButtonRemove = "Entfernen";
            m_LS.Add(ls);

            ls = new LangStrings();
            ls.LCID = 2070;    // Portuguese - Portugal
            ls.Tag = "pt-pt";
            ls.SavePrompt = "Deseja salvar as alterações no arquivo ";
            ls.ClassifyPrompt = "Classifique o documento antes de salvar";
            ls.ClassifyButtonOK = "Continuar";
            ls.ClassifyButtonCancel = "Cancelar";
            ls.RibbonMenuButtonRemove = "Remover";
            m_LS.Add(ls);

        }
        /// <summary>
        /// Resets to 0 first and then scans every entry, so an LCID not in the table (e.g. 1036)
        /// leaves English selected. If two entries shared an LCID the later one would win; the
        /// LCIDs in the table are distinct.
        /// </summary>
        public void SetLang(int lcid)
        {
            m_langIndex = 0;
            for (int i = 0; i < m_LS.Count; i++)
            {
                if (lcid == m_LS[i].LCID)
                {
                    m_langIndex = i;
                }
            }
        }

        /// <summary>
        /// Each getter reads one field of the entry chosen by SetLang and does no lookup of its
        /// own.
        /// </summary>
        public string GetSavePrompt()
        { 
            return m_LS[m_langIndex].SavePrompt;
        }

        public string GetClassifyPrompt()
        {
            return m_LS[m_langIndex].ClassifyPrompt;
        }
        public string GetClassifyButtonOK()
        {
            return m_LS[m_langIndex].ClassifyButtonOK;
        }
        public string GetClassifyButtonCancel()
        {
            return m_LS[m_langIndex].ClassifyButtonCancel;
        }
        public string GetRibbonMenuButtonRemove()
        {
            return m_LS[m_langIndex].RibbonMenuButtonRemove;
        }

    }
    /// <summary>
    /// Plain holder for one language's strings. Languages matches entries on LCID and does not read
    /// Tag.
    /// </summary>
    internal class LangStrings
    {
        /// <summary>
        /// Windows locale identifier compared against the argument of SetLang.
        /// </summary>
        public int LCID;
        public string Tag;
        public string SavePrompt;
        public string ClassifyPrompt;
        public string ClassifyButtonOK;
        public string ClassifyButtonCancel;
        public string RibbonMenuButtonRemove;
    }
}
