/*
 * Lists the penalty records for an agent's tax number, showing the year, the amount as money and
 * the note for each. OnInitializedAsync makes one compliance search and keeps the list or turns
 * the failure into an error toast. BuildRenderTree relies on Loading and Collection to render a
 * spinner during the awaited search, then the table, or a not-found message when nothing usable
 * came back.
 */
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Valratra.Meldavo.CRM.Compliance.Resources;
using Valratra.Meldavo.CRM.Shared.Components;
using Valratra.Meldavo.CRM.Shared.Helpers;
using Valratra.Meldavo.SharedModel.Models.RankingPenalty;
using Valratra.Meldavo.SharedModel.Operations.RankingPenalty;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Valratra.Meldavo.CRM.Compliance.View.Components
{
    public class RankingPenaltyComponent : ComponentBase
    {
        [Inject] IStringLocalizer<Resources.Detail> Loc { get; set; }
        [Inject] IComplianceService Service { get; set; }
        [Inject] IToastService toastService { get; set; }
        /// <summary>
        /// True from the start of initialization until the search has either succeeded or been
        /// reported.
        /// </summary>
        bool Loading { get; set; }
        /// <summary>
        /// Read only when the component first initializes; a new value later does not refetch.
        /// </summary>
        [Parameter] public string TaxNumber { get; set; }
        /// <summary>
        /// Null after a failed search; null and empty lists both lead to the not-found message.
        /// </summary>
        List<RankingPenaltyModel> Collection { get; set; }

        protected override async Task OnInitializedAsync()
        {
            Loading = true;
            try
            {
                // One request, carrying only the tax number.
                var response = await Service.RankingPenaltySearch(new SearchRequest { TaxNumber = TaxNumber });
                if (response != null)
                {
                    if (response.IsSuccess)
                    {
                        Collection = response.Value;
                    }
                    else
                    {
                        // Routed through the catch below so that server errors, space-joined, and
                        // call exceptions share a single toast path.
                        throw new Exception(string.Join(" ", response.Errors.ToArray()));
                    }
                }
                else
                {
                    // A null response counts as a failure with this fixed message.
                    throw new Exception($"fail to fetch");
                }
            }
            catch (Exception ex)
            {
                toastService.ShowError(ex.Message, $"{Loc["RankingPenaltyTitle"]} - Error");
            }

            // Reached on every outcome, because the exception is swallowed, so the spinner never
            // stays up after the call ends.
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
            builder.AddContent(5, Loc["RankingPenaltyTitle"].Value);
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
                // Three fixed, non-localized header cells as raw markup; the three td elements per
                // row must stay in this order.
                builder.AddMarkupContent(14, "<tr><th scope=\"col\">Ano</th><th scope=\"col\">Valor</th><th scope=\"col\">Notas</th></tr>");
                foreach (var item in Collection)
                {
                    builder.OpenElement(15, "tr");
                    builder.OpenElement(16, "td");
                    // The year is written as plain content in its default string form.
                    builder.AddContent(17, item.Year);
                    builder.CloseElement();
                    builder.OpenElement(18, "td");
                    // Movement value formatted as money by the shared helper.
                    builder.AddContent(19, HtmlHelper.ConvertDecimalToMoney(item.MovementValue));
                    builder.CloseElement();
                    builder.OpenElement(20, "td");
                    // The note is added as text, so Blazor encodes it instead of treating it as
                    // markup.
                    builder.AddContent(21, item.Note);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            else
            {
                // Sequence numbers 22 and 23 are kept distinct from the 15 to 21 used inside the
                // loop branch.
                builder.OpenElement(22, "p");
                builder.AddContent(23, Loc["RecordNotFound"].Value);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
