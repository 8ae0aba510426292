/*
 * Holds the prompt and button texts in several languages and serves them for one chosen language.
 * The constructor fills a fixed list of LangStrings entries keyed by Windows locale ID, with en-US
 * first. SetLang picks the active entry by LCID, and every getter reads from that entry. Until
 * SetLang is called, or when it finds no match, the getters return the en-US strings.
 */
using System.Collections.Generic;

namespace EvvoTo
{
    /// <summary>
    /// Index 0 of the list is the fallback, so new languages must be appended after en-US rather
    /// than inserted before it.
    /// </summary>
    internal class Languages
    {
        public Languages()
        {
            m_LS = new List<LangStrings>();
            // the first one is default
            // en-US
            LangStrings lang = new LangStrings();
            lang.LCID = 0x409;
            lang.Tag = "en-us";
            // The save prompt ends with a space (a colon in Japanese) so that text added after it
            // follows on directly.
            lang.SavePrompt = "Do you want to save changes to ";
            lang.ClassifyPrompt = "Please classify the workbook before saving";
            lang.ClassifyButtonOK = "Continue";
            lang.ClassifyButtonCancel = "Cancel";
            lang.RibbonMenuButtonRemove = "Remove";
            m_LS.Add(lang);
            // ru-RU
            lang = new LangStrings();
            lang.LCID = 0x0419;
            lang.Tag = "ru-ru";
            lang.SavePrompt = "Хотите сохранить изменения в ";
            lang.ClassifyPrompt = "Пожалуйста, классифицируйте книгу перед сохранением";
            lang.ClassifyButtonOK = "Продолжить";
            lang.ClassifyButtonCancel = "Отменить";
            lang.RibbonMenuButtonRemove = "Удалить";
            m_LS.Add(lang);
            // zh-TW
            lang = new LangStrings();
            lang.LCID = 0x0404;
            lang.Tag = "zh-tw";
            lang.SavePrompt = "是否要將更改保存到 ";
            lang.ClassifyPrompt = "保存前請分類工作簿";
            lang.ClassifyButtonOK = "繼續";
            lang.ClassifyButtonCancel = "取消";
            lang.RibbonMenuButtonRemove = "去掉";
            m_LS.Add(lang);
            // zh-CN
            lang = new LangStrings();
            lang.LCID = 0x0804;
            lang.Tag = "zh-cn";
            lang.SavePrompt = "是否要将更改保存到 ";
            lang.ClassifyPrompt = "保存前请分类工作簿";
            lang.ClassifyButtonOK = "继续";
            lang.ClassifyButtonCancel = "取消";
            lang.RibbonMenuButtonRemove = "去掉";
            m_LS.Add(lang);
            // pl-PL
            lang = new LangStrings();
            lang.LCID = 0x0415;
            lang.Tag = "pl-pl";
            lang.SavePrompt = "Czy chcesz zapisać zmiany w ";
            lang.ClassifyPrompt = "Przed zapisaniem sklasyfikuj skoroszyt";
            lang.ClassifyButtonOK = "Kontyntynuj";
            lang.ClassifyButtonCancel = "Anuluj";
            lang.RibbonMenuButtonRemove = "Usunąć";
            m_LS.Add(lang);
            // ja-JP
            lang = new LangStrings();
            lang.LCID = 0x0411;
            lang.Tag = "ja-jp";
            lang.SavePrompt = "変更を保存しますか：";
            lang.ClassifyPrompt = "保存する前にワークブックを分類してください";
            lang.ClassifyButtonOK = "持続する";
            lang.ClassifyButtonCancel = "キャンセル";
            lang.RibbonMenuButtonRemove = "削除する";
            m_LS.Add(lang);
            // es-ES
            lang = new LangStrings();
            lang.LCID = 0x0C0A;
            lang.Tag = "es-es";
            lang.SavePrompt = "¿Desea guardar los cambios en ";
            lang.ClassifyPrompt = "Clasifique el libro antes de guardarlo";
            lang.ClassifyButtonOK = "Continuar";
            lang.ClassifyButtonCancel = "Cancelar";
            lang.RibbonMenuButtonRemove = "Retirar";
            m_LS.Add(lang);
            // de-DE
            lang = new LangStrings();
            lang.LCID = 0x0407;
            lang.Tag = "de-de";
            lang.SavePrompt = "Möchten Sie die Änderungen speichern an ";
            lang.ClassifyPrompt = "Bitte kategorisieren Sie die Arbeitsmappe vor dem Speichern";
            lang.ClassifyButtonOK = "Fortsetzen";
            lang.ClassifyButtonCancel = "Stornieren";
            lang.RibbonMenuButtonRemove = "Entfernen";
            m_LS.Add(lang);
            // pt-PT
            lang = new LangStrings();
            lang.LCID = 0x0816;
            lang.Tag = "pt-pt";
            lang.SavePrompt = "Deseja salvar as alterações no arquivo ";
            lang.ClassifyPrompt = "Classifique a pasta de trabalho antes de salvar";
            lang.ClassifyButtonOK = "Continuar";
            lang.ClassifyButtonCancel = "Cancelar";
            lang.RibbonMenuButtonRemove = "Remover";
            m_LS.Add(lang);
        }

        /// <summary>
        /// Resets to the en-US entry first and then scans the whole list. An unknown LCID such as
        /// 0x0410 therefore leaves index 0, and if two entries shared an LCID the later one would
        /// win. SetLang(0x0415) selects index 4, the pl-PL entry.
        /// </summary>
        public void SetLang(int lcid)
        {
            m_langIndex = 0;
            for (int i = 0; i < m_LS.Count; ++i)
            {
                if (lcid == m_LS[i].LCID)
                    m_langIndex = i;
            }
        }

        /// <summary>
        /// Every getter indexes the list with m_langIndex, which SetLang only ever sets to a valid
        /// position, and returns the stored string unchanged.
        /// </summary>
        public string GetSavePrompt()
        { return m_LS[m_langIndex].SavePrompt; }

        public string GetClassifyPrompt()
        { return m_LS[m_langIndex].ClassifyPrompt; }

        public string GetClassifyButtonOK()
        { return m_LS[m_langIndex].ClassifyButtonOK; }

        public string GetClassifyButtonCancel()
        { return m_LS[m_langIndex].ClassifyButtonCancel; }

        public string GetRibbonMenuButtonRemove()
        { return m_LS[m_langIndex].RibbonMenuButtonRemove; }

        /// <summary>
        /// Position in m_LS of the active language; as an int field it starts at 0 (en-US) before
        /// any SetLang call.
        /// </summary>
        private int m_langIndex;
        private List<LangStrings> m_LS;
    };

    /// <summary>
    /// Plain data record for one language. LCID is the numeric Windows locale ID that SetLang
    /// matches, Tag is the lowercase culture name, and the other fields are display texts. The
    /// lookup never reads Tag.
    /// </summary>
    internal class LangStrings
    {
        public int LCID;
        public string Tag;
        public string SavePrompt;
        public string ClassifyPrompt;
        public string ClassifyButtonOK;
        public string ClassifyButtonCancel;
        public string RibbonMenuButtonRemove;
    };
};
