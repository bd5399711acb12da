/*
 * Lists the trainings recorded for an agent's tax number under a localized heading, showing the
 * training date and the training type's name. OnInitializedAsync performs one compliance search
 * and either stores the list or reports the failure as an error toast. BuildRenderTree chooses
 * between spinner, table and not-found message from Loading and Collection. Because ComponentBase
 * renders while the initialization task is pending and again once it completes, the spinner is
 * seen first and the outcome afterwards.
 */
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Valratra.Meldavo.CRM.Compliance.Resources;
using Valratra.Meldavo.CRM.Shared.Components;
using Valratra.Meldavo.CRM.Shared.Helpers;
using Valratra.Meldavo.SharedModel.Models.AgentTrainings;
using Valratra.Meldavo.SharedModel.Operations.AgentTrainings;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Valratra.Meldavo.CRM.Compliance.View.Components
{
    public class AgentTrainingsComponent : ComponentBase
    {
        [Inject] IStringLocalizer<Resources.Detail> Loc { get; set; }
        [Inject] IComplianceService Service { get; set; }
        [Inject] IToastService toastService { get; set; }
        /// <summary>
        /// Set for the duration of the awaited search only; the render branch depends on it first.
        /// </summary>
        bool Loading { get; set; }
        /// <summary>
        /// Used once, when the component initializes; later changes do not trigger another fetch.
        /// </summary>
        [Parameter] public string TaxNumber { get; set; }
        /// <summary>
        /// Remains null if the call fails, giving the same not-found output as an empty list.
        /// </summary>
        List<AgentTrainingsModel> Collection { get; set; }

        protected override async Task OnInitializedAsync()
        {
            Loading = true;
            try
            {
                // Single request carrying only the tax number in a SearchRequest.
                var response = await Service.AgentTrainingsSearch(new SearchRequest { TaxNumber = TaxNumber });
                if (response != null)
                {
                    if (response.IsSuccess)
                    {
                        Collection = response.Value;
                    }
                    else
                    {
                        // Thrown within the try on purpose, so server errors, space-joined, reach
                        // the same toast as exceptions from the call itself.
                        throw new Exception(string.Join(" ", response.Errors.ToArray()));
                    }
                }
                else
                {
                    // A null response is treated as a failure with this fixed message.
                    throw new Exception($"fail to fetch");
                }
            }
            catch (Exception ex)
            {
                toastService.ShowError(ex.Message, $"{Loc["AgentTrainingTitle"]} - Error");
            }

            // Cleared whether or not the search succeeded, since the catch swallows the exception.
            Loading = false;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // title row
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row mt-4");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12");
            builder.OpenElement(4, "h4");
            builder.AddContent(5, Loc["AgentTrainingTitle"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // content row
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "row");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "col-12");
            if (Loading)
            {
                builder.OpenComponent<Spinner>(10);
                builder.AddAttribute(11, "Display", Loading);
                builder.CloseComponent();
            }
            else if (Collection != null && Collection.Count > 0)
            {
                builder.OpenElement(12, "table");
                builder.AddAttribute(13, "class", "table");
                // Fixed, non-localized two-column header inserted as raw markup with no thead; the
                // two td elements per row below must match it.
                builder.AddMarkupContent(14, "<tr><th scope=\"col\">Data</th><th scope=\"col\">Descição</th></tr>");
                foreach (var item in Collection)
                {
                    builder.OpenElement(15, "tr");
                    builder.OpenElement(16, "td");
                    // Training date formatted day/month/year by the shared helper.
                    builder.AddContent(17, HtmlHelper.ConvertDateToString(item.TrainingDate, "dd/MM/yyyy"));
                    builder.CloseElement();
                    builder.OpenElement(18, "td");
                    // A training whose type is null still gets a row, with the literal "n/d" in
                    // place of the name.
                    builder.AddContent(19, (item.AgentTrainingType != null) ? item.AgentTrainingType.Name : "n/d");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(20, "p");
                builder.AddContent(21, Loc["RecordNotFound"].Value);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
