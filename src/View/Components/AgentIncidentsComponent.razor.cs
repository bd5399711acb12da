/*
 * Shows the incidents recorded against an agent's tax number as a block with two rows: a localized
 * heading, then a spinner, a date/note table or a not-found message. OnInitializedAsync runs the
 * compliance search once and keeps the returned list. A null response, an unsuccessful one or a
 * thrown call all end up as an error toast instead. BuildRenderTree reads only Loading and
 * Collection, so Blazor's render during the awaited search shows the spinner, and the render after
 * the task completes shows the outcome.
 */
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Valratra.Meldavo.CRM.Compliance.Resources;
using Valratra.Meldavo.CRM.Shared.Components;
using Valratra.Meldavo.CRM.Shared.Helpers;
using Valratra.Meldavo.SharedModel.Models.AgentIncidents;
using Valratra.Meldavo.SharedModel.Operations.AgentIncidents;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Valratra.Meldavo.CRM.Compliance.View.Components
{
    public class AgentIncidentsComponent : ComponentBase
    {
        [Inject] IStringLocalizer<Resources.Detail> Loc { get; set; }
        [Inject] IComplianceService Service { get; set; }
        [Inject] IToastService toastService { get; set; }
        /// <summary>
        /// True only while OnInitializedAsync is awaiting the search; BuildRenderTree picks the
        /// spinner branch on it before looking at Collection.
        /// </summary>
        bool Loading { get; set; }
        /// <summary>
        /// Read only in OnInitializedAsync, which runs once per component instance, so changing the
        /// parameter later does not start a new search.
        /// </summary>
        [Parameter] public string TaxNumber { get; set; }
        /// <summary>
        /// Stays null when the search fails, which renders the same not-found message as an empty
        /// result.
        /// </summary>
        List<AgentIncidentsModel> Collection { get; set; }

        protected override async Task OnInitializedAsync()
        {
            Loading = true;
            try
            {
                var response = await Service.AgentIncidentsSearch(new SearchRequest { TaxNumber = TaxNumber  });
                if (response != null)
                {
                    if (response.IsSuccess)
                    {
                        Collection = response.Value;
                    }
                    else
                    {
                        // Thrown inside the try so the catch below turns the server's errors,
                        // joined with single spaces, into the toast text.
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
                // Toast title is the localized section title followed by " - Error".
                toastService.ShowError(ex.Message, $"{Loc["AgentIncidentsTitle"]} - Error");
            }

            // Reached after success and failure alike, because the catch does not rethrow; the
            // render after completion therefore always leaves the spinner branch.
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
            builder.AddContent(5, Loc["AgentIncidentsTitle"].Value);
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
                // Header labels are fixed, non-localized markup written straight into the table,
                // with no thead; each row below must keep the same two-cell order.
                builder.AddMarkupContent(14, "<tr><th scope=\"col\">Data</th><th scope=\"col\">Descição</th></tr>");
                foreach (var item in Collection)
                {
                    // Sequence numbers 15 to 19 repeat for every item, and no key is set, so
                    // Blazor's diff matches rows by position.
                    builder.OpenElement(15, "tr");
                    builder.OpenElement(16, "td");
                    builder.AddContent(17, HtmlHelper.ConvertDateToString(item.CreatedDate, "dd/MM/yyyy"));
                    builder.CloseElement();
                    builder.OpenElement(18, "td");
                    // The note is passed as plain content, so Blazor writes it as encoded text,
                    // not as markup.
                    builder.AddContent(19, item.Note);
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
