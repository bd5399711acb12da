/*
 * Code-behind of the component that loads one agent for its TaxNumber parameter.
 * OnInitializedAsync sets Loading, awaits AgentSearch and keeps the first match in ModelObject. A
 * null answer, a failed one and an exception from the call all reach one catch block, which shows
 * an error toast rather than letting the exception escape. Loading is cleared afterwards on every
 * path.
 */
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Valratra.Meldavo.CRM.Compliance.Resources;
using Valratra.Meldavo.SharedModel.Models.Agents;
using Valratra.Meldavo.SharedModel.Operations.Agent;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Valratra.Meldavo.CRM.Compliance.View.Components
{
    /// <summary>
    /// Shows the agent's own data for the TaxNumber parameter, searched once when the component
    /// initializes.
    /// </summary>
    public partial class AgentComponent
    {
        #region Localization

        /// <summary>
        /// Its keys come from the Detail resources, not from Search or Transfer; the toast heading
        /// uses AgentTitle.
        /// </summary>
        [Inject]
        private IStringLocalizer<Resources.Detail> Loc { get; set; }

        #endregion Localization

        [Inject]
        private IComplianceService Service { get; set; }

        [Inject]
        private IToastService toastService { get; set; }

        private bool Loading { get; set; }
        private AgentModel ModelObject { get; set; }

        [Parameter]
        public string TaxNumber { get; set; }

        protected override async Task OnInitializedAsync()
        {
            Loading = true;

            try
            {
                var response = await this.Service.AgentSearch(new SearchRequest()
                {
                    TaxNumber = TaxNumber,
                });
                if (response != null)
                {
                    if (response.IsSuccess == true)
                    {
                        // Only the first match is shown; with none the view shows RecordNotFound.
                        this.ModelObject = response.Value.FirstOrDefault();
                    }
                    else
                    {
                        // The errors are joined by spaces, so ["A", "B"] gives the message "A B".
                        throw new Exception(
                            string.Join(" ", response.Errors.ToArray())
                        );
                    }
                }
                else
                {
                    throw new Exception("fail to fetch");
                }
            }
            catch (Exception ex)
            {
                // With AgentTitle as T, the toast reads "T - Error: message", because
                // ToastServiceExtensions puts the heading in front of the message.
                toastService.ShowError(ex.Message, $"{Loc["AgentTitle"]} - Error");
            }

            // Sits outside the try so that it also runs after a failure.
            Loading = false;
        }
    }
}
