/*
 * Provides UI text in many languages from one embedded XML resource through a single shared
 * Language instance. InitLanguage parses the resource and indexes each "ns2:Raws" element by its
 * "IDS_CMS_" attribute. SetLanguage turns a CultureInfo name into the attribute name to read.
 * GetText looks up an ID, reads that attribute and falls back to the English attribute.
 * InitLanguage must run before GetText returns real text, and SetLanguage must run before GetText
 * returns the chosen language; nLanguageType exposes the enum value that SetLanguage picked.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using VideoOS.Platform.Search.FilterValues;
using CommonLibrary.Properties;
using System.Diagnostics;

namespace CommonLibrary
{
    #region -=INDEX=-

    #region [LANGUAGE TYPE]

    /// <summary>
    /// 지원 언어 유형
    /// </summary>
    public enum LANGUAGE_TYPE
    {
        /// <summary>
        /// ENGLISH is the first member and so has value 0, which nLanguageType reports until
        /// SetLanguage assigns another.
        /// </summary>
        ENGLISH,
        KOREAN,
        ARABIC,
        BULGARIAN,
        CHINESE,
        CROATIAN,
        CZECH,
        DANISH,
        DUTCH,
        FINNISH,
        FRENCH,
        GERMAN,
        HEBREW,
        HINDI,
        HUNGARIAN,
        ICELANDIC,
        ITALIAN,
        JAPANESE,
        NORWEGIAN,
        PERSIAN,
        POLISH,
        PORTUGUESE,
        RUSSIAN,
        SERBIAN,
        SLOVAK,
        SPANISH,
        SWEDISH,
        TAIWANESE,
        THAI,
        TURKISH,
    };
    #endregion

    #endregion

    /// <summary>
    /// 다국어 지원 컨트롤
    /// 전체 화면에 대한 다국어 텍스트 제공
    /// C# XmlDocument Class 사용
    /// </summary>
    public class Language
    {
        /// <summary>
        /// The static constructor creates this once, so GetInstance never returns null; the private
        /// constructor stops other code from making more instances.
        /// </summary>
        private static Language m_Instance;
        /// <summary>
        /// Attribute name read from each text element. It is empty until SetLanguage runs, then
        /// holds a name such as "Korean" that must match an attribute name in the resource.
        /// </summary>
        private string m_strLanguage = "";
        /// <summary>
        /// Text elements keyed by ID, filled by InitLanguage. It is null until then, which makes
        /// GetText and GetEnglishText return "No text".
        /// </summary>
        private SortedList<string, XmlElement> m_xmlNodeList;
        private LANGUAGE_TYPE m_nLangType;

        /// <summary>
        /// 싱글 톤 인스턴스 객체 리턴
        /// </summary>
        /// <returns>Language 인스턴스</returns>
        public static Language GetInstance()
        {
            return m_Instance;
        }
        
        /// <summary>
        /// 생성자
        /// </summary>
        private Language()
        {

        }

        /// <summary>
        /// 정적 생성자
        /// </summary>
        static Language()
        {
            m_Instance = new Language();
        }

        /// <summary>
        /// 소멸자
        /// </summary>
        ~Language()
        {

        }
        
        /// <summary>
        /// 언어 초기화
        /// </summary>
        /// <returns>(True : 성공, False : 실패)</returns>
        public bool InitLanguage()
        {
            try
            {
                // A fresh list replaces any earlier one, so calling InitLanguage again reloads
                // from the resource. If parsing throws later, the new list stays in place partly
                // filled and lookups use whatever was added.
                m_xmlNodeList = new SortedList<string, XmlElement>();
                XmlDataDocument objXml = new XmlDataDocument();

                //files load
                objXml.InnerXml = Resource1.AISearch_language;

                // Collects only elements with the literal tag name "ns2:Raws", at any depth below
                // the root.
                XmlNodeList rawList = objXml.DocumentElement.GetElementsByTagName("ns2:Raws");
                if (rawList == null)
                {
                    return false;
                }
                for (int i = 0; i < rawList.Count; i++)
                {
                    XmlElement node = (XmlElement)rawList.Item(i);

                    if(node != null)
                    {
                        // An element without this attribute yields an empty-string ID, so all such
                        // elements compete for one key.
                        string strID = node.GetAttribute("IDS_CMS_");
                        
                        // On duplicate IDs the first element in document order wins; later ones
                        // are skipped instead of making Add throw.
                        if (false == m_xmlNodeList.ContainsKey(strID))
                        {
                            m_xmlNodeList.Add(strID, node);
                        }
                    }
                }
            }
            catch(Exception e)
            {
                // Any failure, such as malformed XML in the resource, is traced and reported as
                // false rather than thrown.
                Trace.WriteLine("[LANGUAGE EXCEPTION] Language Setting Failed : " + e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 지원 언어 설정
        /// Config File에 CurrentUICulture 설정 값
        /// </summary>
        /// <param name="cultureInfo">지원 언어</param>
        /// <returns>(True : 성공, False : 실패)</returns>
        public bool SetLanguage(CultureInfo cultureInfo)
        {
            try
            {
                // Matching uses the exact culture name, so a neutral culture such as "ko", or a
                // region not listed here, falls to the default branch. A null cultureInfo throws
                // inside the try and returns false, which leaves the previous language in place.
                switch (cultureInfo.Name)
                {
                    case "en-US":
                        m_strLanguage = "English";
                        m_nLangType = LANGUAGE_TYPE.ENGLISH;
                        break;
                    case "ko-KR":
                        m_strLanguage = "Korean";
                        m_nLangType = LANGUAGE_TYPE.KOREAN;
                        break;
                    case "ar-SA":
                        m_strLanguage = "Arabic";
                        m_nLangType = LANGUAGE_TYPE.ARABIC;
                        break;
                    case "bg-BG":
                        m_strLanguage = "Bulgarian";
                        m_nLangType = LANGUAGE_TYPE.BULGARIAN;
                        break;
                    case "zh-CN":
                        m_strLanguage = "Chinese";
                        m_nLangType = LANGUAGE_TYPE.CHINESE;
                        break;
                    case "hr-HR":
                        m_strLanguage = "Croatian";
                        m_nLangType = LANGUAGE_TYPE.CROATIAN;
                        break;
                    case "cs-CZ":
                        m_strLanguage = "Czech";
                        m_nLangType = LANGUAGE_TYPE.CZECH;
                        break;
                    case "da-DK":
                        m_strLanguage = "Danish";
                        m_nLangType = LANGUAGE_TYPE.DANISH;
                        break;
                    case "nl-NL":
                        m_strLanguage = "Dutch";
                        m_nLangType = LANGUAGE_TYPE.DUTCH;
                        break;
                    case "fi-FI":
                        m_strLanguage = "Finnish";
                        m_nLangType = LANGUAGE_TYPE.FINNISH;
                        break;
                    case "fr-FR":
                        m_strLanguage = "French";
                        m_nLangType = LANGUAGE_TYPE.FRENCH;
                        break;
                    case "de-DE":
                        m_strLanguage = "German";
                        m_nLangType = LANGUAGE_TYPE.GERMAN;
                        break;
                    case "he-IL":
                        m_strLanguage = "Hebrew";
                        m_nLangType = LANGUAGE_TYPE.HEBREW;
                        break;
                    case "hi-IN":
                        m_strLanguage = "Hindi";
                        m_nLangType = LANGUAGE_TYPE.HINDI;
                        break;
                    case "hu-HU":
                        m_strLanguage = "Hungarian";
                        m_nLangType = LANGUAGE_TYPE.HUNGARIAN;
                        break;
                    case "is-IS":
                        m_strLanguage = "Icelandic";
                        m_nLangType = LANGUAGE_TYPE.ICELANDIC;
                        break;
                    case "it-IT":
                        m_strLanguage = "Italian";
                        m_nLangType = LANGUAGE_TYPE.ITALIAN;
                        break;
                    case "ja-JP":
                        m_strLanguage = "Japanese";
                        m_nLangType = LANGUAGE_TYPE.JAPANESE;
                        break;
                    case "nb-NO":
                        m_strLanguage = "Norwegian";
                        m_nLangType = LANGUAGE_TYPE.NORWEGIAN;
                        break;
                    case "fa-IR":
                        m_strLanguage = "Persian";
                        m_nLangType = LANGUAGE_TYPE.PERSIAN;
                        break;
                    case "pl-PL":
                        m_strLanguage = "Polish";
                        m_nLangType = LANGUAGE_TYPE.POLISH;
                        break;
                    case "pt-BR":
                        m_strLanguage = "Portuguese";
                        m_nLangType = LANGUAGE_TYPE.PORTUGUESE;
                        break;
                    case "ru-RU":
                        m_strLanguage = "Russian";
                        m_nLangType = LANGUAGE_TYPE.RUSSIAN;
                        break;
                    // Serbian matches only in its Latin-script form.
                    case "sr-Latn-RS":
                        m_strLanguage = "Serbian";
                        m_nLangType = LANGUAGE_TYPE.SERBIAN;
                        break;
                    case "sk-SK":
                        m_strLanguage = "Slovak";
                        m_nLangType = LANGUAGE_TYPE.SLOVAK;
                        break;
                    case "es-ES":
                        m_strLanguage = "Spanish";
                        m_nLangType = LANGUAGE_TYPE.SPANISH;
                        break;
                    case "sv-SE":
                        m_strLanguage = "Swedish";
                        m_nLangType = LANGUAGE_TYPE.SWEDISH;
                        break;
                    // zh-TW maps to its own TAIWANESE entry, separate from zh-CN.
                    case "zh-TW":
                        m_strLanguage = "Taiwanese";
                        m_nLangType = LANGUAGE_TYPE.TAIWANESE;
                        break;
                    case "th-TH":
                        m_strLanguage = "Thai";
                        m_nLangType = LANGUAGE_TYPE.THAI;
                        break;
                    case "tr-TR":
                        m_strLanguage = "Turkish";
                        m_nLangType = LANGUAGE_TYPE.TURKISH;
                        break;
                    // Unlisted cultures fall back to English and still return true, so the return
                    // value does not tell whether the culture was recognised.
                    default:
                        m_strLanguage = "English";
                        m_nLangType = LANGUAGE_TYPE.ENGLISH;
                        break;
                }
            }
            catch(Exception e)
            {
                Trace.WriteLine("[LANGUAGE EXCEPTION] Language Setting Failed : " + e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 화면 ID에 등록된 텍스트 리턴
        /// </summary>
        /// <param name="strID">ID</param>
        /// <returns>(string) 매칭된 ID 텍스트</returns>
        public string GetText(string strID)
        {
            // Declared outside the try so that the trace message in the catch can include any text
            // read before the failure.
            string strText = "";
            try
            {
                if (m_xmlNodeList != null)
                {
                    XmlElement objNode = null;
                    // The lock covers only the dictionary lookup; the attribute is read from the
                    // element after the lock is released.
                    lock (m_xmlNodeList)
                    {
                        if (m_xmlNodeList.ContainsKey(strID) == true)
                        {
                            objNode = m_xmlNodeList[strID];
                        }
                    }
                    if (objNode != null)
                    {
                        // GetAttribute returns an empty string when the element has no attribute
                        // for the current language, and that empty string triggers the English
                        // fallback below.
                        strText = objNode.GetAttribute(m_strLanguage);
                    }
                    else
                    {
                        strText = "No text";
                    }
                    // A missing translation and an unknown ID both go to GetEnglishText. For
                    // example, with Korean selected, an ID whose element has only an English
                    // attribute returns that English text, while an unknown ID returns "No text"
                    // from both steps.
                    if (strText == string.Empty || strText == "No text")
                    {
                        strText = GetEnglishText(strID);
                    }
                    return strText;
                }
                else
                {
                    // Reached when InitLanguage has never run.
                    return "No text";
                }
            }
            catch(Exception e)
            {
                Trace.WriteLine("[LANGUAGE EXCEPTION] Language Load Failed at " + strID + "and" + strText + " : " + e.Message);
                return "No text";
            }
        }

        /// <summary>
        /// Does the same lookup as GetText but always reads the "English" attribute, with no
        /// further fallback. An element without that attribute yields an empty string, not "No
        /// text".
        /// </summary>
        public string GetEnglishText(string strID)
        {
            string strText = "";
            try
            {
                if (m_xmlNodeList != null)
                {
                    XmlElement objNode = null;
                    lock (m_xmlNodeList)
                    {
                        if (m_xmlNodeList.ContainsKey(strID) == true)
                        {
                            objNode = m_xmlNodeList[strID];
                        }
                    }
                    if (objNode != null)
                    {
                        strText = objNode.GetAttribute("English");
                    }
                    else
                    {
                        strText = "No text";
                    }
                    return strText;
                }
                else
                {
                    return "No text";
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("[LANGUAGE EXCEPTION] Language Load Failed at " + strID + "and" + strText + " : " + e.Message);
                return "No text";
            }
        }

        /// <summary>
        /// Reflects only the last successful SetLanguage call; InitLanguage does not change it.
        /// </summary>
        public LANGUAGE_TYPE nLanguageType
        {
            get { return m_nLangType; }
        }
    }
}
