/*
 * Keeps a fixed table of nine translated prompt and button strings keyed by Windows language ID,
 * built once in the constructor. SetLang picks the entry whose ID matches, and the five getters
 * then read from that entry. The getters return English until a matching SetLang call, and
 * afterwards the language last chosen.
 */
using System.Collections.Generic;

namespace CalroZa
{
    class Languages
    {
        /// <summary>
        /// Index into m_LS of the active entry; it starts at 0 and SetLang only sets it to 0 or a
        /// valid loop index, so the getters cannot go out of range.
        /// </summary>
        int                                   m_langIndex;
        private List<LangStrings>       m_LS;

        public Languages()
        {
            m_LS              = new List<LangStrings>();
            LangStrings lang;

            // The first entry added sits at index 0, which SetLang falls back to, so English is
            // the default; inserting another entry ahead of it changes that default.
            lang              = new LangStrings();
            lang.LCID         = 1033;
            lang.Tag          = "en-us";
            lang.SavePrompt                  = "Do you want to save changes to ";
            lang.ClassifyPrompt              =  "Please classify the presentation before saving";
            lang.ClassifyButtonOK            =  "Continue";
            lang.ClassifyButtonCancel        =  "Cancel";
            lang.RibbonMenuButtonRemove      =  "Remove";
            m_LS.Add(lang);

            lang              = new LangStrings();
            lang.LCID         = 1049;
            lang.Tag          = "ru-ru";
            lang.SavePrompt                  =  "Хотите сохранить изменения в ";
            lang.ClassifyPrompt              =  "Пожалуйста, классифицируйте презентацию перед сохранением";
            lang.ClassifyButtonOK            =  "Продолжить";
            lang.ClassifyButtonCancel        =  "Отменить";
            lang.RibbonMenuButtonRemove      =  "Удалить";
            m_LS.Add(lang);

            lang              = new LangStrings();
            lang.LCID         = 1028;
            lang.Tag          = "zh-tw";
            lang.SavePrompt                  =  "是否要將更改保存到 ";
            lang.ClassifyPrompt              =  "保存之前請對演示進行分類";
            lang.ClassifyButtonOK            =  "繼續";
            lang.ClassifyButtonCancel        =  "取消";
            lang.RibbonMenuButtonRemove      =  "去掉";
            m_LS.Add(lang);

            lang              = new LangStrings();
            lang.LCID         = 2052;
            lang.Tag          = "zh-cn";
            lang.SavePrompt                  =  "是否要将更改保存到 ";
            lang.ClassifyPrompt              =  "保存之前请对演示进行分类";
            lang.ClassifyButtonOK            =  "继续";
            lang.ClassifyButtonCancel        =  "取消";
            lang.RibbonMenuButtonRemove      =  "去掉";
            m_LS.Add(lang);

            lang              = new LangStrings();
            lang.LCID         = 1045;
            lang.Tag          = "pl-pl";
            lang.SavePrompt                  =  "Czy chcesz zapisać zmiany w ";
            lang.ClassifyPrompt              =  "Proszę sklasyfikować prezentację przed zapisaniem";
            lang.ClassifyButtonOK            =  "Kontyntynuj";
            lang.ClassifyButtonCancel        =  "Anuluj";
            lang.RibbonMenuButtonRemove      =  "Usunąć";
            m_LS.Add(lang);

            lang              = new LangStrings();
            lang.LCID         = 1041;
            lang.Tag          = "ja-jp";
            // The Japanese prompt ends with a full-width colon where the others end with a space.
            lang.SavePrompt                  =  "変更を保存しますか："; 
            lang.ClassifyPrompt              =  "保存する前にプレゼンテーションを分類してください";
            lang.ClassifyButtonOK            =  "持続する";
            lang.ClassifyButtonCancel        =  "キャンセル";
            lang.RibbonMenuButtonRemove      =  "削除する";
            m_LS.Add(lang);

            lang              = new LangStrings();
            lang.LCID         = 3082;
            lang.Tag          = "es-es";
            lang.SavePrompt                  =  "¿Desea guardar los cambios en ";
            lang.ClassifyPrompt              =  "Clasifique la presentación antes de guardar";
            lang.ClassifyButtonOK            =  "Continuar";
            lang.ClassifyButtonCancel        =  "Cancelar";
            lang.RibbonMenuButtonRemove      =  "Retirar";
            m_LS.Add(lang);

            lang              = new LangStrings();
            lang.LCID         = 1031;
            lang.Tag          = "de-de";
            lang.SavePrompt                  =  "Möchten Sie die Änderungen speichern an ";
            lang.ClassifyPrompt              =  "Bitte kategorisieren Sie die Präsentation vor dem Speichern";
            lang.ClassifyButtonOK            =  "Fortsetzen";
            lang.ClassifyButtonCancel        =  "Stornieren";
            lang.RibbonMenuButtonRemove      =  "Entfernen";
            m_LS.Add(lang);

            lang              = new LangStrings();
            lang.LCID         = 2070;
            lang.Tag          = "pt-pt";
            lang.SavePrompt                  =  "Deseja salvar as alterações no arquivo ";
            lang.ClassifyPrompt              =  "Classifique a apresentação antes de salvar";
            lang.ClassifyButtonOK            =  "Continuar";
            lang.ClassifyButtonCancel        =  "Cancelar";
            lang.RibbonMenuButtonRemove      =  "Remover";
            m_LS.Add(lang);
        }

        /// <summary>
        /// Resets to index 0 and then scans the whole table, taking the index whose LCID equals
        /// lcid; only LCID is compared, not Tag. For example 1049 selects index 1 (Russian), while
        /// 1046 and 1034 match nothing, since only 2070 and 3082 are listed for Portuguese and
        /// Spanish, and so fall back to English. Without a break, a duplicate LCID would resolve to
        /// its last entry.
        /// </summary>
        public void SetLang(int lcid)
        {            
            m_langIndex = 0;
            for (int i = 0; i < m_LS.Count; i++)
            {
                if (lcid == m_LS[i].LCID)
                    m_langIndex = i;
            }
        }

        /// <summary>
        /// Each getter reads the current entry directly, so a SetLang call changes what every later
        /// call returns.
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
    /// Has no constructor, so any field left unset is null; every entry built by Languages sets all
    /// seven.
    /// </summary>
    class LangStrings
    {
        public int     LCID;          //language ID
        public string  Tag;
        public string  SavePrompt;
        public string  ClassifyPrompt;
        public string  ClassifyButtonOK;
        public string  ClassifyButtonCancel;
        public string  RibbonMenuButtonRemove;
    }
}
