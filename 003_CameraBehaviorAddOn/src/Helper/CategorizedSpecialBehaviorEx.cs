/*
 * Builds the button groups for the side panel and their localized On, Off and Run labels.
 * CreateNew makes a group titled from the behavior's kind. An unpaired behavior gets one Run
 * button, and a paired one gets an On or Off button for each member, in the order the pair was
 * found. GetMultiLangText looks labels up through the shared Language instance and keeps each
 * result per ActionKind.
 */
using CameraBehaviorAddOn.Client;
using CameraBehaviorAddOn.Models;
using CommonLibrary;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CameraBehaviorAddOn.Helper
{
    public static class CategorizedSpecialBehaviorEx
    {
        /// <summary>
        /// This cache is static and shared by all callers. A text is fetched once per ActionKind
        /// and served from here afterwards, so later language changes do not reach labels already
        /// cached.
        /// </summary>
        private static Dictionary<ActionKind, string> m_multiLangCache = new Dictionary<ActionKind, string>(3);
        public static string GetMultiLangText(this ActionKind kind)
        {
            if (m_multiLangCache.ContainsKey(kind))
            {
                return m_multiLangCache[kind];
            }

            string strResId = string.Empty;
            switch (kind)
            {
                case ActionKind.On:
                    strResId = "IDS_CMS_ON";
                    break;
                case ActionKind.Off:
                    strResId = "IDS_CMS_OFF";
                    break;
                case ActionKind.Run:
                    strResId = "IDS_CMS_RUN";
                    break;
            }

            // Kinds other than On, Off and Run return an empty string, and that result is not
            // cached.
            if (strResId == string.Empty)
            {
                return string.Empty;
            }

            string newText = Language.GetInstance().GetText(strResId);
            m_multiLangCache[kind] = newText;
            return newText;
        }

        /// <summary>
        /// Both branches take the title from specialBehavior, so a pair is titled by whichever
        /// member came first in the list.
        /// </summary>
        public static CategorizedSpecialBehavior CreateNew(SpecialBehavior neighbor, SpecialBehavior specialBehavior)
        {
            if (neighbor == null)
            {
                return new CategorizedSpecialBehavior()
                {
                    Title = specialBehavior.BehaviorCategory.BehaviorKind.GetMultiLangTextWithoutOnOff(),
                    ActionList = new ObservableCollection<ActionKindViewModel>()
                    {
                        CreateNewOnlyRun(specialBehavior)
                    }
                };
            }
            else
            {
                return new CategorizedSpecialBehavior()
                {
                    Title = specialBehavior.BehaviorCategory.BehaviorKind.GetMultiLangTextWithoutOnOff(),
                    ActionList = new ObservableCollection<ActionKindViewModel>()
                    {
                        CreateNewEitherOnOff(specialBehavior),
                        CreateNewEitherOnOff(neighbor)
                    }
                };
            }
        }

        private static ActionKindViewModel CreateNewEitherOnOff(SpecialBehavior specialBehavior)
        {

            // The On or Off label follows the kind's suffix. Any kind not listed here yields null
            // instead of a button.
            switch (specialBehavior.BehaviorCategory.BehaviorKind)
            {
                case BehaviorKind.HeaterOn:
                case BehaviorKind.AutoTrackingOn:
                case BehaviorKind.MetadataShareOn:
                case BehaviorKind.TemperatureOverlayOn:
                    return new ActionKindViewModel
                    {
                        Name = ActionKind.On.GetMultiLangText(),
                        SpecialBehavior = specialBehavior,
                        ActionKind = ActionKind.On
                    };
                case BehaviorKind.HeaterOff:
                case BehaviorKind.AutoTrackingOff:
                case BehaviorKind.MetadataShareOff:
                case BehaviorKind.TemperatureOverlayOff:
                    return new ActionKindViewModel
                    {
                        Name = ActionKind.Off.GetMultiLangText(),
                        SpecialBehavior = specialBehavior,
                        ActionKind = ActionKind.Off
                    };
                default:
                    return null;
            }
        }

        private static ActionKindViewModel CreateNewOnlyRun(SpecialBehavior specialBehavior)
        {
            return new ActionKindViewModel
            {
                Name = ActionKind.Run.GetMultiLangText(),
                SpecialBehavior = specialBehavior,
                ActionKind = ActionKind.Run
            };
        }
    }
}
