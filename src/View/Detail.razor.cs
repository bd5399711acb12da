/*
 * Looks up the agents registered under the TaxNumber parameter once, when the component
 * initializes, and keeps only how many came back in NumberOfAgents. Loading is true during that
 * lookup. Any failure is shown as an error toast whose title is the localized agent title.
 * OnTransferClick passes the same tax number back to the parent through NavigateToTransfer.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Valratra.Meldavo.CRM.Compliance.Resources;
using Valratra.Meldavo.SharedModel.Operations.Agent;
using System.Linq;
using System.Threading.Tasks;
using Blazored.Toast.Services;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;

namespace Valratra.Meldavo.CRM.Compliance.View
{
    public partial class Detail : ComponentBase
    {
        [Inject]
        private IStringLocalizer<Resources.Detail> Loc { get; set; }
        [Inject]
        private IComplianceService Service { get; set; }
        [Inject]
        public IToastService toastService { get; set; }
        private bool Loading { get; set; }

        [Parameter]
        public EventCallback<string> NavigateToIndex { get; set; }
        
        [Parameter]
        public EventCallback<string> NavigateToTransfer { get; set; }

        [Parameter]
        public string TaxNumber { get; set; }
        
        [Parameter]
        public int? TargetAgencyId { get; set; }
        /// <summary>
        /// Stays 0 when the lookup fails, because the catch block never assigns it.
        /// </summary>
        private int NumberOfAgents { get; set; } = 0;
        
        protected override async Task OnInitializedAsync()
        {
            Loading = true;

            try
            {
                var response = await Service.AgentSearch(new SearchRequest()
                {
                    TaxNumber = TaxNumber
                });

                // A null response and an unsuccessful one are both turned into exceptions, so the
                // single catch below produces one toast for either case.
                if (response is null)
                {
                    throw new System.Exception("fail to fetch");
                }

                if (response.IsSuccess == false)
                {
                    // The error messages are joined with single spaces: Errors of "A" and "B"
                    // become the toast text "A B".
                    throw new System.Exception(string.Join(" ", response.Errors.ToArray()));
                }

                NumberOfAgents = response.Value.Count();
            }
            catch (System.Exception ex)
            {
                toastService.ShowError(ex.Message, $"{Loc["AgentTitle"]} - Error");
            }

            // This sits after the try/catch, so Loading is cleared whether the search succeeded or
            // failed.
            Loading = false;
        }

        private async Task OnTransferClick()
        {
            await NavigateToTransfer.InvokeAsync(TaxNumber);
        }

   
    }
}
