/*
 * Adds up an agent's production values for the last year and shows the total together with ten
 * percent of it. OnInitializedAsync makes a single compliance call, sums the Value of every
 * returned entry and derives the margin from that sum. Any failure becomes an error toast. Unlike
 * the list sections, rendering has no not-found branch: once loading ends it always shows both
 * amounts, which keep their default of zero if the call failed.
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
using System.Linq;
using System.Threading.Tasks;

namespace Valratra.Meldavo.CRM.Compliance.View.Components
{
    public class ProductionLastYearComponent : ComponentBase
    {
        [Inject] IStringLocalizer<Resources.Detail> Loc { get; set; }
        [Inject] IComplianceService Service { get; set; }
        [Inject] IToastService toastService { get; set; }
        private bool Loading { get; set; }
        /// <summary>
        /// Decimal, so the sum and the percentage use exact base-10 arithmetic; zero until a
        /// successful response.
        /// </summary>
        public decimal TotalNegociation { get; set; }
        public decimal NegociationMargin { get; set; }
        [Parameter] public string TaxNumber { get; set; }

        protected override async Task OnInitializedAsync()
        {
            Loading = true;
            try
            {
                // The request carries only the tax number.
                var response = await Service.ProductionLastYear(new SearchRequest { TaxNumber = TaxNumber });
                if (response != null)
                {
                    if (response.IsSuccess)
                    {
                        // An empty result sums to 0; a null Value makes Sum throw, and that
                        // exception is caught below like any other failure.
                        TotalNegociation = response.Value.Sum(x => x.Value);
                        // Multiplies before dividing: a total of 1234.50 gives 12345.00 / 100 =
                        // 123.45.
                        NegociationMargin = TotalNegociation * 10 / 100;
                    }
                    else
                    {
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
                // Toast title is the localized section heading plus " - Error".
                toastService.ShowError(ex.Message, $"{Loc["ProductionLastYearTitle"]} - Error");
            }

            // Reset after either outcome, so the next render shows the amounts instead of the
            // spinner.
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
            builder.AddContent(5, Loc["ProductionLastYearTitle"].Value);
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
            else
            {
                builder.OpenElement(12, "p");
                builder.AddContent(13, "Total: ");
                builder.AddContent(14, HtmlHelper.ConvertDecimalToMoney(TotalNegociation));
                builder.CloseElement();
                builder.OpenElement(15, "p");
                // Literal label; the percentage it names has to match the factor applied in
                // OnInitializedAsync.
                builder.AddContent(16, "10% por cento: ");
                builder.AddContent(17, HtmlHelper.ConvertDecimalToMoney(NegociationMargin));
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
