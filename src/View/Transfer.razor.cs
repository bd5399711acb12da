/*
 * Lets a user pick a target agency for the agent with a given tax number and asks the compliance
 * service to verify that transfer. On initialization it loads the agency list sorted by name and
 * then looks up the agent. The agency picker filters that cached list locally and records the
 * choice, and the verify action sends both ids. Service-reported errors appear as toasts that join
 * the returned messages, while thrown exceptions show a generic localized message.
 */
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Valratra.Meldavo.CRM.Compliance.Resources;
using Valratra.Meldavo.SharedModel.Models.Agency;
using Valratra.Meldavo.SharedModel.Models.Agents;
using Valratra.Meldavo.SharedModel.Operations.Agent;
using Valratra.Meldavo.SharedModel.Operations.Agency;
using Valratra.Meldavo.SharedModel.Services.Agency.V2;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;
using System.Threading.Tasks;
using System.Linq;
using System;
using System.Collections.Generic;
using Valratra.Meldavo.SharedModel.Operations.Compliance;

namespace Valratra.Meldavo.CRM.Compliance.View
{
    public partial class Transfer
    {
        #region Localization

        [Inject]
        private IStringLocalizer<Resources.Transfer> Loc { get; set; }

        #endregion Localization

        [Inject]
        private IAgencyService AgencyService { get; set; }

        [Inject]
        private IComplianceService ComplianceService { get; set; }

        [Inject]
        public IToastService toastService { get; set; }

        private bool Loading { get; set; }

        [Parameter]
        public EventCallback<string> NavigateToIndex { get; set; }

        [Parameter]
        public string TaxNumber { get; set; }

        public AgentModel ModelObject { get; set; }

        public List<AgencyListItem> CollectionOfAgencies { get; set; } = new List<AgencyListItem>();

        private AgencyListItem SelectedAgency { get; set; }

        protected override async Task OnInitializedAsync()
        {
            Loading = true;

            var agencies = await this.AgencyService.GetAgencyList(new ListAgenciesRequest());
            // A null or failed agency response leaves the empty list in place, so the picker has
            // no entries.
            if (agencies != null && agencies.IsSuccess == true)
            {
                CollectionOfAgencies = agencies.Items.OrderBy(a => a.Name).ToList();
            }

            // The agent lookup is skipped for an empty tax number, which leaves ModelObject null.
            if (!string.IsNullOrEmpty(TaxNumber))
            {
                try
                {
                    var response = await ComplianceService.AgentSearch(new SearchRequest()
                    {
                        TaxNumber = TaxNumber,
                    });
                    // A null response shows no toast and leaves ModelObject unset.
                    if (response != null)
                    {
                        if (response.IsSuccess == true)
                        {
                            // Only the first match is kept, and an empty result gives null.
                            this.ModelObject = response.Value.FirstOrDefault();
                        }
                        else
                        {
                            toastService.ShowError(string.Join(" ", response.Errors.ToArray()), Loc["ToastErrorTitle"]);
                        }
                    }
                }
                catch (Exception)
                {
                    toastService.ShowError(Loc["ToastErrorDescription"], Loc["ToastErrorTitle"]);
                }
            }

            Loading = false;
        }

        private async Task<IEnumerable<AgencyListItem>> OnAgencySearch(string searchText)
        {
            // Filters the cached list without another service call, matching case-insensitively by
            // lower-casing both sides; for example, "nor" matches "North Office". Task.FromResult
            // wraps the list to fit the asynchronous search signature.
            return await Task.FromResult(CollectionOfAgencies
                .Where(x => x.Name.ToLower().Contains(searchText?.ToLower()))
                .ToList());
        }

        public async Task OnAgencyChanged(AgencyListItem agencyItem)
        {
            this.SelectedAgency = agencyItem;

            // Asks Blazor to re-render so that anything depending on the selection updates.
            StateHasChanged();
        }

        private async Task OnVerifyTransferClick()
        {
            Loading = true;
            try
            {
                // Both ModelObject and SelectedAgency must be set; if either is null, reading its
                // id throws, and the catch shows the generic error toast.
                var request = new TransferRequest
                {
                    AgentId = this.ModelObject.InetUserId,
                    TargetAgencyId = this.SelectedAgency.Id
                };
                var response = await ComplianceService.VerifyTransfer(request);
                if (response != null)
                {
                    if (response.IsSuccess)
                    {
                        // On success, the text returned by the service becomes the toast message,
                        // with an empty title.
                        toastService.ShowSuccess(response.Value, "");
                    }
                    else
                    {
                        toastService.ShowError(string.Join(" ", response.Errors.ToArray()), Loc["ToastErrorTitle"]);
                    }
                }
            }
            catch (Exception)
            {
                toastService.ShowError(Loc["ToastErrorDescription"], Loc["ToastErrorTitle"]);
            }

            // Cleared after the try/catch, so the loading state ends whether verification
            // succeeded, failed or threw.
            Loading = false;
        }
    }
}
