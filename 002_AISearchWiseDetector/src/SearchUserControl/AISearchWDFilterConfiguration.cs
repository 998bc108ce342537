/*
 * Empty configuration given to filters other than the shared area filter.
 */
using VideoOS.Platform.Search.FilterConfigurations;

namespace AISearchWiseDetector.SearchUserControl
{
    public class AISearchWDFilterConfiguration : FilterConfigurationBase
    {
    }
}
