// Stand-in for the VMS SDK (VideoOS.Platform): the search API a search plug-in overrides, with
// RunSearch as the host's way to run a definition's search and collect what it fires.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.Platform.Search.Results;

namespace VideoOS.Platform.Search
{
    public class SearchScope { }

    public abstract class SearchAgentPlugin
    {
        public abstract SearchFilterCategory SearchFilterCategory { get; protected set; }
        public abstract Guid Id { get; protected set; }
        public abstract string Name { get; protected set; }
        public abstract SearchDefinition CreateSearchDefinition(SearchScope searchScope);
        public abstract void Init();
        public abstract void Close();
    }

    public abstract class SearchFilterCategory
    {
        protected SearchFilterCategory(string name, Icon icon, IEnumerable<SearchFilter> searchFilters)
        {
            Name = name;
            Icon = icon;
            SearchFilters = searchFilters;
        }

        public string Name { get; }
        public Icon Icon { get; }
        public IEnumerable<SearchFilter> SearchFilters { get; }
    }

    public abstract class SearchFilter
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public abstract FilterValueBase CreateValue();
        public virtual void ResetValue(FilterValueBase value) { }
        public virtual FilterConfigurationBase GetFilterConfiguration() => new FilterConfigurationBase();
    }

    /// <summary>The values the user set, per filter.</summary>
    public class SearchCriteria
    {
        private readonly List<KeyValuePair<SearchFilter, FilterValueBase>> m_values = new List<KeyValuePair<SearchFilter, FilterValueBase>>();

        public void AddFilterValue(SearchFilter filter, FilterValueBase value) => m_values.Add(new KeyValuePair<SearchFilter, FilterValueBase>(filter, value));

        public IEnumerable<FilterValueBase> GetFilterValues(SearchFilter filter) => m_values.Where(v => v.Key == filter).Select(v => v.Value).ToList();
    }

    public abstract class SearchDefinition
    {
        protected SearchDefinition(SearchScope searchScope) { SearchScope = searchScope; }

        public SearchScope SearchScope { get; }
        public SearchCriteria SearchCriteria { get; } = new SearchCriteria();

        public event Action<Guid, IEnumerable<SearchResultData>> SearchResultsReady;

        protected abstract void Search(Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> items, CancellationToken cancellationToken);

        protected void FireSearchResultsReadyEvent(Guid sessionId, IEnumerable<SearchResultData> results) => SearchResultsReady?.Invoke(sessionId, results);

        /// <summary>Runs one search session and returns every result it fired, in order.</summary>
        public List<SearchResultData> RunSearch(DateTime from, DateTime to, IEnumerable<Item> items, CancellationToken cancellationToken = default(CancellationToken))
        {
            var sessionId = Guid.NewGuid();
            var found = new List<SearchResultData>();
            Action<Guid, IEnumerable<SearchResultData>> collect = (id, results) => { if (id == sessionId) found.AddRange(results); };
            SearchResultsReady += collect;
            try { Search(sessionId, from, to, items, cancellationToken); }
            finally { SearchResultsReady -= collect; }
            return found;
        }
    }

    public abstract class SearchResultData
    {
        protected SearchResultData(Guid id) { Id = id; }

        public Guid Id { get; }
        public Item Item { get; set; }
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime TriggerTime { get; set; }

        public Task<ICollection<ResultProperty>> GetPropertiesAsync() => GetPropertiesAsync(CancellationToken.None);

        protected virtual Task<ICollection<ResultProperty>> GetPropertiesAsync(CancellationToken token) => Task.FromResult<ICollection<ResultProperty>>(new List<ResultProperty>());
    }

    public abstract class SearchUserControlsPlugin
    {
        public abstract Guid Id { get; protected set; }
        public abstract string Name { get; protected set; }
        public abstract IEnumerable<Guid> SearchResultUserControlTypes { get; protected set; }
        public abstract IEnumerable<Type> SearchFilterConfigurationTypes { get; protected set; }
        public virtual SearchResultUserControl CreateSearchResultUserControl(Guid searchResultUserControlType) => null;
        public virtual SearchFilterEditControl CreateSearchFilterEditControl(FilterConfigurationBase filterConfiguration) => null;
    }

    public class SearchResultUserControl : System.Windows.Controls.UserControl { }

    public class SearchFilterEditControl : System.Windows.Controls.UserControl
    {
        public FilterValueBase FilterValue { get; set; }
        public virtual void Init() { }
        public virtual void Close() { }
    }
}

namespace VideoOS.Platform.Search.FilterCategories
{
    public class OtherSearchFilterCategory : SearchFilterCategory
    {
        public OtherSearchFilterCategory(string name, Icon icon, IEnumerable<SearchFilter> searchFilters) : base(name, icon, searchFilters) { }
    }
}

namespace VideoOS.Platform.Search.FilterConfigurations
{
    public enum EditControlDisplayMode { Button, TextBox, ButtonTextBox }

    public class FilterConfigurationBase
    {
        public EditControlDisplayMode DisplayMode { get; set; }
    }
}

namespace VideoOS.Platform.Search.FilterValues
{
    public abstract class FilterValueBase
    {
        public abstract string Serialize();
        public abstract bool Deserialize(string data);
        public abstract string FallbackDisplayValue();
    }

    public class StringFilterValue : FilterValueBase
    {
        public string Text { get; set; } = "";
        public override string Serialize() => Text;
        public override bool Deserialize(string data) { Text = data; return true; }
        public override string FallbackDisplayValue() => Text;
    }
}

namespace VideoOS.Platform.Search.Results
{
    public class ResultProperty
    {
        public ResultProperty(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public string Value { get; }
    }
}
