/*
 * Lets the user pick a target agency and run an agent search, then hands the first match to the
 * parent. On initialization it loads the agency list, sorted by name. OnAgencySearch filters that
 * cached list for the typeahead, and OnAgencyChanged records the chosen agency and its id.
 * OnSearchClick sends modelObject to the compliance agent search. When at least one agent comes
 * back, it invokes NavigateToDetail with that agent's FiscalIdNumber and TargetAgencyId, and any
 * error becomes a localized error toast.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Valratra.Meldavo.CRM.Compliance.Resources;
using Valratra.Meldavo.SharedModel.Operations.Agent;
using Valratra.Meldavo.SharedModel.Models.Agency;
using Syncfusion.Blazor.Inputs;
using System.Linq;
using System.Threading.Tasks;
using Blazored.Toast.Services;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;
using Valratra.Meldavo.SharedModel.Models.Agents;
using Valratra.Meldavo.SharedModel.Services.Agency.V2;
using Blazored.Typeahead;
using System.Collections.Generic;
using Valratra.Meldavo.SharedModel.Operations.Agency;

namespace Valratra.Meldavo.CRM.Compliance.View
{
    public partial class Search : ComponentBase
    {
        [Inject]
        private IStringLocalizer<Resources.Search> Loc { get; set; }
        [Inject]
        private IComplianceService Service { get; set; }
        [Inject]
        private IAgencyService AgencyService { get; set; }

        [Inject]
        public IToastService toastService { get; set; }
        private bool Loading { get; set; }
        private bool LoadingResults { get; set; }

        public bool enterClicked { get; set; } = false;

        [Parameter]
        public EventCallback<(string, int?)> NavigateToDetail { get; set; }

        /// <summary>
        /// Sent to the agent search as-is by OnSearchClick, so whatever the form binds into it
        /// forms the search criteria.
        /// </summary>
        public SearchRequest modelObject { get; set; } = new SearchRequest();

        private AgencyListItem SelectedAgency { get; set; }

        public List<AgencyListItem> CollectionOfAgencies { get; set; } = new List<AgencyListItem>();

        public List<AgentModel> Collection { get; set; }
 
        /// <summary>
        /// Assigned only by OnAgencyChanged; it stays null until an agency is picked, and null is
        /// then what reaches the detail navigation.
        /// </summary>
        public int? TargetAgencyId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            Loading = true;

            var response = await AgencyService.GetAgencyList(new ListAgenciesRequest());

            // A null or unsuccessful agency response leaves CollectionOfAgencies as its initial
            // empty list, so the typeahead offers nothing.
            if (response != null)
            {
                if (response.IsSuccess)
                {
                    CollectionOfAgencies = response.Items.OrderBy(a => a.Name).ToList();
                }
            }

            Loading = false;
        }

        private async Task KeyboardEventHandler(Microsoft.AspNetCore.Components.Web.KeyboardEventArgs args)
        {
        }
        
        private async Task OnSearchClick()
        {
            LoadingResults = true;

            // Cleared before searching so a failed or empty search leaves no earlier results in
            // place.
            Collection = null;

            try
            {
                var response = await Service.AgentSearch(modelObject);

                // A null response falls through without an exception, so no toast is shown and no
                // navigation happens.
                if (response is not null)
                {
                    if (response.IsSuccess == false)
                    {
                        throw new System.Exception(string.Join(" ", response.Errors.ToArray()));
                    }

                    // Navigation needs a non-null, non-empty result; with three matches, only the
                    // first match's FiscalIdNumber is passed on.
                    if(response.Value is not null && response.Value.Count() > 0)
                    {
                        Collection = response.Value;

                        var agent = Collection.FirstOrDefault();

                        await NavigateToDetail.InvokeAsync((agent.FiscalIdNumber, TargetAgencyId));
                    }
                }
            }
            catch (System.Exception ex)
            {
                toastService.ShowError(ex.Message, Loc["ToastErrorTitle"]);
            }

            StateHasChanged();
            LoadingResults = false;
        }

        private async Task<IEnumerable<AgencyListItem>> OnAgencySearch(string searchText)
        {
            // Filters the already loaded list instead of calling the service: a lowercase
            // substring test on Name, so "nor" matches "North Agency".
            return await Task.FromResult(CollectionOfAgencies.Where(x => x.Name.ToLower().Contains(searchText?.ToLower())).ToList());
        }

        public async Task OnAgencyChanged(AgencyListItem agencyItem)
        {
            SelectedAgency = agencyItem;
            // The null-conditional means clearing the selection also resets TargetAgencyId to
            // null.
            TargetAgencyId = agencyItem?.Id;
            StateHasChanged();
        }

    }
}
