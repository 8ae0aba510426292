/*
 * Holds user-interface strings for nine languages, each a LangStrings entry keyed by a Windows
 * locale ID, and returns the strings of the language chosen by SetLang. Until SetLang is called,
 * m_langIndex is 0, the first entry added, so the getters return English.
 */
using System.Collections.Generic;

namespace CyreVel
{
    class Languages
    {
        /// <summary>
        /// Index into m_LS of the active language; it starts at 0 by the int default.
        /// </summary>
        private int m_langIndex;
        List<LangStrings> m_LS;

        public Languages()
        {
            // Order matters: entry 0 is the fallback used before SetLang and by it.
            m_LS = new List<LangStrings>();


            LangStrings en_us = new LangStrings();
            en_us.LCID = 1033;
            en_us.Tag = "en-us";
            en_us.ClassifyPrompt = "Please classify the email before sending";
            en_us.ClassifyButtonOK = "Send";
            en_us.ClassifyButtonCancel = "Cancel";
            en_us.RibbonMenuButtonRemove = "Remove";

            m_LS.Add(en_us);

            LangStrings ru_ru = new LangStrings();
            ru_ru.LCID = 1049;
            ru_ru.Tag = "ru-ru";
            ru_ru.ClassifyPrompt = "Пожалуйста, классифицируйте сообщение перед отправкой";
            ru_ru.ClassifyButtonOK = "Отправить";
            ru_ru.ClassifyButtonCancel = "Отменить";
            ru_ru.RibbonMenuButtonRemove = "Удалить";

            m_LS.Add(ru_ru);
            

            LangStrings zh_tw = new LangStrings();
            zh_tw.LCID = 1028;
            zh_tw.Tag = "zh-tw";
            zh_tw.ClassifyPrompt = "發送前請將郵件分類";
            zh_tw.ClassifyButtonOK = "發送";
            zh_tw.ClassifyButtonCancel = "取消";
            zh_tw.RibbonMenuButtonRemove = "去掉";

            m_LS.Add(zh_tw);

            LangStrings zh_cn = new LangStrings();
            zh_cn.LCID = 2052;
            zh_cn.Tag = "zh-cn";
            zh_cn.ClassifyPrompt = "发送前请将邮件分类";
            zh_cn.ClassifyButtonOK = "发送";
            zh_cn.ClassifyButtonCancel = "取消";
            zh_cn.RibbonMenuButtonRemove = "去掉";

            m_LS.Add(zh_cn);

            LangStrings pl_pl = new LangStrings();
            pl_pl.LCID = 1045;
            pl_pl.Tag = "pl-pl";
            pl_pl.ClassifyPrompt = "Prosimy o sklasyfikowanie wiadomości e-mail przed wysłaniem";
            pl_pl.ClassifyButtonOK = "Wysłać";
            pl_pl.ClassifyButtonCancel = "Anuluj";
            pl_pl.RibbonMenuButtonRemove = "Usunąć";

            m_LS.Add(pl_pl);

            LangStrings ja_jp = new LangStrings();
            ja_jp.LCID = 1041;
            ja_jp.Tag = "ja-jp";
            ja_jp.ClassifyPrompt = "送信前にメールを分類してください";
            ja_jp.ClassifyButtonOK = "送信";
            ja_jp.ClassifyButtonCancel = "キャンセル";
            ja_jp.RibbonMenuButtonRemove = "削除する";

            m_LS.Add(ja_jp);

            LangStrings es_es = new LangStrings();
            es_es.LCID = 3082;
            es_es.Tag = "es-es";
            es_es.ClassifyPrompt = "Por favor, clasificar el correo electrónico antes de enviar";
            es_es.ClassifyButtonOK = "Enviar";
            es_es.ClassifyButtonCancel = "Cancelar";
            es_es.RibbonMenuButtonRemove = "Retirar";

            m_LS.Add(es_es);

            LangStrings de_de = new LangStrings();
            de_de.LCID = 1031;
            de_de.Tag = "de-de";
            de_de.ClassifyPrompt = "Bitte kategorisieren Sie die E-Mail vor dem Senden";
            de_de.ClassifyButtonOK = "Senden";
            de_de.ClassifyButtonCancel = "Stornieren";
            de_de.RibbonMenuButtonRemove = "Entfernen";

            m_LS.Add(de_de);

            LangStrings pt_pt = new LangStrings();
            pt_pt.LCID = 2070;
            pt_pt.Tag = "pt-pt";
            pt_pt.ClassifyPrompt = "Classifique o e-mail antes de enviar";
            pt_pt.ClassifyButtonOK = "Enviar";
            pt_pt.ClassifyButtonCancel = "Cancelar";
            pt_pt.RibbonMenuButtonRemove = "Remover";

            m_LS.Add(pt_pt);


        }

        /// <summary>
        /// Any locale ID not in the table falls back to entry 0. For example, 1049 selects the
        /// second entry, while 1036 is absent and leaves English. The loop does not stop at a
        /// match, so with duplicate IDs the last one wins; every ID added here is unique.
        /// </summary>
        public void SetLang(int lcid)
        {
            m_langIndex = 0; // English by deafult
            for(int i=0; i<m_LS.Count; i++)
            {
                if(lcid == m_LS[i].LCID)
                {
                    m_langIndex = i;
                }
            }
        }

        /// <summary>
        /// Each getter reads the active entry, so it returns English until SetLang picks another
        /// locale.
        /// </summary>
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
    /// Plain data for one language: its locale ID, a culture tag and four display strings.
    /// </summary>
    class LangStrings
    {
        public int LCID;
        public string Tag;
        public string ClassifyPrompt;
        public string ClassifyButtonOK;
        public string ClassifyButtonCancel;
        public string RibbonMenuButtonRemove;
    }
}
