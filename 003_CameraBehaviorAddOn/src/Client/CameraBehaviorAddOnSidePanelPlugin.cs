/*
 * Side-panel plug-in that the client framework loads for this add-on. Init prepares the shared
 * Language instance and applies the current UI culture to it. Each GenerateWpfUserControl call
 * returns a new CameraBehaviorAddOnSidePanelWpfUserControl. The panel is offered only in the
 * built-in live workspace.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Client;

namespace CameraBehaviorAddOn.Client
{
    public class CameraBehaviorAddOnSidePanelPlugin : SidePanelPlugin
    {
        public override void Init()
        {
            // Language Setting
            CommonLibrary.Language.GetInstance().InitLanguage();
            // The language data is initialized before the culture is applied. The culture is read
            // from the thread the framework calls Init on, so panel texts follow that thread's UI
            // culture.
            CommonLibrary.Language.GetInstance().SetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        public override void Close()
        {
        }

        public override SidePanelWpfUserControl GenerateWpfUserControl()
        {
            // A new control is built on every call; no instance is kept or reused here.
            return new CameraBehaviorAddOnSidePanelWpfUserControl();
        }

        public override Guid Id
        {
            get
            {
                return CameraBehaviorAddOnDefinition.CameraBehaviorAddOnSidePanel;
            }
        }

        public override string Name
        {
            get
            {
                return "Elmebex Live Plug-in";
            }
        }

        public override List<SidePanelPlaceDefinition> SidePanelPlaceDefinitions
        {
            get
            {
                return new List<SidePanelPlaceDefinition>
                {
                    new SidePanelPlaceDefinition()
                    {
                        // There is one place definition: the live workspace in its Normal state.
                        // No other workspace or state is listed, so the panel appears nowhere
                        // else.
                        WorkSpaceId = VideoOS.Platform.ClientControl.LiveBuildInWorkSpaceId,
                        WorkSpaceStates = new List<VideoOS.Platform.WorkSpaceState>
                        {
                            VideoOS.Platform.WorkSpaceState.Normal
                        }
                    }
                };
            }
        }
    }
}
