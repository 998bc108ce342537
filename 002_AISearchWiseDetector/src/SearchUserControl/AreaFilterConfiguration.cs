/*
 * Shows the area filter as a button with a text box in the filter panel.
 */
using VideoOS.Platform.Search.FilterConfigurations;

namespace AISearchWiseDetector.SearchUserControl
{
    public class AreaFilterConfiguration : FilterConfigurationBase
    {
        public AreaFilterConfiguration()
        {
            this.DisplayMode = EditControlDisplayMode.ButtonTextBox;
        }
    }
}
