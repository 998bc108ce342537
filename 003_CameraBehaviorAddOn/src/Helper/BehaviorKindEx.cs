/*
 * Turns BehaviorKind values into display text from the shared Language service, in two forms: one
 * with an On/Off word appended, and one without it for context-menu children whose parent already
 * shows the state. Each form is cached per kind in its own dictionary, so the Language lookup runs
 * once per kind. Kinds outside the switches return an empty string and are not cached.
 */
using CameraBehaviorAddOn.Models;
using CommonLibrary.Utility;
using System;
using System.Collections.Generic;

namespace CameraBehaviorAddOn.Helper
{
    public static class BehaviorKindEx
    {
        /// <summary>
        /// Holds only results that passed CheckFoundLang; 16 is just the starting capacity, not a
        /// limit on kinds.
        /// </summary>
        private static Dictionary<BehaviorKind, string> m_multiLangCache = new Dictionary<Models.BehaviorKind, string>(16);
        private static Dictionary<BehaviorKind, string> m_multiLangWithoutOnOffCache = new Dictionary<Models.BehaviorKind, string>(16);

        /// <summary>
        /// For paired kinds the result is the base text, a space, then the On or Off text.
        /// Single-action kinds such as WiperOn or SimpleFocus get the base text alone.
        /// </summary>
        public static string GetMultiLangText(this BehaviorKind kind)
        {
            if(m_multiLangCache.ContainsKey(kind))
            {
                return m_multiLangCache[kind];
            }

            string transTextKey = string.Empty;
            string transOnOffKey = string.Empty;
            switch (kind)
            {
                case BehaviorKind.HeaterOn: transTextKey = "IDS_CMS_HEATER"; transOnOffKey = "IDS_CMS_ON"; break;
                case BehaviorKind.HeaterOff: transTextKey = "IDS_CMS_HEATER"; transOnOffKey = "IDS_CMS_OFF"; break;
                case BehaviorKind.WiperOn: transTextKey = "IDS_CMS_WIPER"; break;
                case BehaviorKind.SpinningDryOn: transTextKey = "IDS_CMS_SPINNING_DRY"; break;
                case BehaviorKind.AutoTrackingOn: transTextKey = "IDS_CMS_AUTOTRACKING"; transOnOffKey = "IDS_CMS_ON"; break;
                case BehaviorKind.AutoTrackingOff: transTextKey = "IDS_CMS_AUTOTRACKING"; transOnOffKey = "IDS_CMS_OFF"; break;
                case BehaviorKind.SimpleFocus: transTextKey = "IDS_CMS_AUTO_FOCUS"; break;
                case BehaviorKind.MetadataShareOn: transTextKey = "IDS_CMS_META_SHARE"; transOnOffKey = "IDS_CMS_ON"; break;
                case BehaviorKind.MetadataShareOff: transTextKey = "IDS_CMS_META_SHARE"; transOnOffKey = "IDS_CMS_OFF"; break;
                case BehaviorKind.TemperatureOverlayOn: transTextKey = "IDS_CMS_BODY_TEMPERATURE_DETECTION"; transOnOffKey = "IDS_CMS_ON"; break;
                case BehaviorKind.TemperatureOverlayOff: transTextKey = "IDS_CMS_BODY_TEMPERATURE_DETECTION"; transOnOffKey = "IDS_CMS_OFF"; break;
            }

            // Kinds not named in the switch leave the key empty and return empty text without
            // caching, so each call for them repeats the switch.
            if (transTextKey == string.Empty) return string.Empty;

            string transText = CommonLibrary.Language.GetInstance().GetText(transTextKey);
            // A missing translation returns empty and is not cached, so a later call asks the
            // Language service again.
            if (!CheckFoundLang(transText)) return string.Empty;

            string result = string.Empty;
            if (transOnOffKey != string.Empty)
            {
                // For example, HeaterOff joins the IDS_CMS_HEATER text, a space, and the
                // IDS_CMS_OFF text.
                string transOnOff = CommonLibrary.Language.GetInstance().GetText(transOnOffKey);
                result = transText + " " + transOnOff;
            }
            else
            {
                result = transText??"";
            }

            m_multiLangCache[kind] = result;

            return result;
        }

        /// <summary>
        /// Context Menu에서 사용. 부모 메뉴(예:자동추적)에 on/off가 표시되므로, 자식 메뉴에는 on/off 없이 보여준다.
        /// </summary>
        /// <param name="kind"></param>
        /// <returns></returns>
        public static string GetMultiLangTextWithoutOnOff(this BehaviorKind kind)
        {
            if (m_multiLangWithoutOnOffCache.ContainsKey(kind))
            {
                return m_multiLangWithoutOnOffCache[kind];
            }

            // On and Off kinds map to the same key here, so HeaterOn and HeaterOff, for instance,
            // give identical text.
            string transTextKey = string.Empty;
            switch (kind)
            {
                case BehaviorKind.HeaterOn: transTextKey = "IDS_CMS_HEATER"; break;
                case BehaviorKind.HeaterOff: transTextKey = "IDS_CMS_HEATER"; break;
                case BehaviorKind.WiperOn: transTextKey = "IDS_CMS_WIPER"; break;
                case BehaviorKind.SpinningDryOn: transTextKey = "IDS_CMS_SPINNING_DRY"; break;
                case BehaviorKind.AutoTrackingOn: transTextKey = "IDS_CMS_AUTOTRACKING"; break;
                case BehaviorKind.AutoTrackingOff: transTextKey = "IDS_CMS_AUTOTRACKING"; break;
                case BehaviorKind.SimpleFocus: transTextKey = "IDS_CMS_AUTO_FOCUS"; break;
                case BehaviorKind.MetadataShareOn: transTextKey = "IDS_CMS_META_SHARE"; break;
                case BehaviorKind.MetadataShareOff: transTextKey = "IDS_CMS_META_SHARE"; break;
                case BehaviorKind.TemperatureOverlayOn: transTextKey = "IDS_CMS_BODY_TEMPERATURE_DETECTION"; break;
                case BehaviorKind.TemperatureOverlayOff: transTextKey = "IDS_CMS_BODY_TEMPERATURE_DETECTION"; break;
            }

            if (transTextKey == string.Empty) return string.Empty;

            string transText = CommonLibrary.Language.GetInstance().GetText(transTextKey);

            // Unlike GetMultiLangText, no CheckFoundLang test runs before caching, so whatever
            // GetText returned is stored and reused.
            m_multiLangWithoutOnOffCache[kind] = transText;

            return transText;
        }


        /// <summary>
        /// Treats an empty string or "NO TEXT", compared case-insensitively through ToUpper, as a
        /// missing translation.
        /// </summary>
        private static bool CheckFoundLang(string translatedLang)
        {
            if (translatedLang == string.Empty || translatedLang.ToUpper() == "NO TEXT")
                return false;

            return true;
        }
    }
}
