/*
 * Shows an agent's production as a two-column table, one row per dictionary entry, with the
 * integer key beside a money amount, fetched once by tax number. OnInitializedAsync stores the
 * dictionary the compliance service returns, or reports the failure as an error toast.
 * BuildRenderTree then shows the spinner while Loading is true, the table when the dictionary has
 * entries, and otherwise the not-found message.
 */
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Valratra.Meldavo.CRM.Compliance.Resources;
using Valratra.Meldavo.CRM.Shared.Components;
using Valratra.Meldavo.CRM.Shared.Helpers;
using Valratra.Meldavo.SharedModel.Operations.RankingAgentProduction;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Valratra.Meldavo.CRM.Compliance.View.Components
{
    public class RankingAgentProductionComponent : ComponentBase
    {
        [Inject] IStringLocalizer<Resources.Detail> Loc { get; set; }
        [Inject] IComplianceService Service { get; set; }
        [Inject] IToastService toastService { get; set; }
        /// <summary>
        /// True only while the service call is pending; checked before the dictionary in the
        /// render.
        /// </summary>
        bool Loading { get; set; }
        /// <summary>
        /// Consumed once during initialization, so a later change does not reload the data.
        /// </summary>
        [Parameter] public string TaxNumber { get; set; }
        /// <summary>
        /// Null until a successful response; each key fills the first column as is and its decimal
        /// fills the second.
        /// </summary>
        Dictionary<int, decimal> Collection { get; set; }

        protected override async Task OnInitializedAsync()
        {
            Loading = true;
            try
            {
                // Single request wrapping only the tax number in a SearchRequest.
                var response = await Service.RankingAgentProductionRankingByYear(new SearchRequest { TaxNumber = TaxNumber });
                if (response != null)
                {
                    if (response.IsSuccess)
                    {
                        Collection = response.Value;
                    }
                    else
                    {
                        // Thrown inside the try so the catch shows the server errors, joined by
                        // spaces, as the toast message.
                        throw new Exception(string.Join(" ", response.Errors.ToArray()));
                    }
                }
                else
                {
                    throw new Exception($"fail to fetch");
                }
            }
            catch (Exception ex)
            {
                toastService.ShowError(ex.Message, $"{Loc["RankingAgentProductionTitle"]} - Error");
            }

            // The catch does not rethrow, so this runs on every outcome and ends the spinner.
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
            builder.AddContent(5, Loc["RankingAgentProductionTitle"].Value);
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
                // Fixed, non-localized header in raw markup with no thead; it matches the two
                // cells written per entry below.
                builder.AddMarkupContent(14, "<tr><th scope=\"col\">Data</th><th scope=\"col\">Valor</th></tr>");
                // Rows follow the dictionary's enumeration order; nothing here sorts the keys.
                foreach (var item in Collection)
                {
                    builder.OpenElement(15, "tr");
                    builder.OpenElement(16, "td");
                    // The int key is written through AddContent's object overload, so it appears
                    // in its default string form.
                    builder.AddContent(17, item.Key);
                    builder.CloseElement();
                    builder.OpenElement(18, "td");
                    // Amount formatted as money by the shared helper.
                    builder.AddContent(19, HtmlHelper.ConvertDecimalToMoney(item.Value));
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
