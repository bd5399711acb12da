/*
 * Loads the awards recorded for one tax number when the component initializes and keeps them for
 * rendering, showing a localized error toast when the lookup fails. The service response is
 * checked for null and for success, and both failure paths are turned into exceptions so that a
 * single catch block reports them.
 */
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Valratra.Meldavo.CRM.Compliance.Resources;
using Valratra.Meldavo.SharedModel.Models.AgentAwards;
using Valratra.Meldavo.SharedModel.Operations.AgentAwards;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Valratra.Meldavo.CRM.Compliance.View.Components
{
    public partial class AgentAwardsComponent
    {
        #region Localization

        [Inject]
        private IStringLocalizer<Resources.Detail> Loc { get; set; }

        #endregion Localization

        [Inject]
        private IComplianceService Service { get; set; }


        [Inject]
        private IToastService toastService { get; set; }

        /// <summary>
        /// True while the search runs; it is set back to false after the try/catch, so it clears on
        /// success and on error alike.
        /// </summary>
        private bool Loading { get; set; }
        /// <summary>
        /// Stays null until a successful response supplies its value.
        /// </summary>
        private List<AgentAwardsModel> Collection { get; set; }

        [Parameter]
        public string TaxNumber { get; set; }

        protected override async Task OnInitializedAsync()
        {
            Loading = true;

            try
            {
                var response = await this.Service.AgentAwardsSearch(new SearchRequest()
                {
                    TaxNumber = TaxNumber,
                });
                if (response != null)
                {
                    if (response.IsSuccess == true)
                    {
                        this.Collection = response.Value;
                    }
                    else
                    {
                        // Joins every error message with single spaces into one exception message,
                        // which the catch then shows as the toast body.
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
                // The toast title combines the localized awards title with a fixed error suffix.
                toastService.ShowError(ex.Message, $"{Loc["AgentAwardsTitle"]} - Error");
            }

            Loading = false;
        }
    }
}
