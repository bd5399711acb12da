/*
 * Shows the agency change history for one tax number. On initialization it asks the compliance
 * service for changes matching the TaxNumber parameter, keeps the returned list, and turns any
 * failure into an error toast. The hand-built render tree then shows a spinner while loading, a
 * date/movement/agency table when rows exist, or a localized not-found message otherwise. The
 * Loading flag and Collection are the only state passed from the fetch to the render.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Valratra.Meldavo.CRM.Compliance.Resources;
using Valratra.Meldavo.CRM.Shared.Components;
using Valratra.Meldavo.CRM.Shared.Helpers;
using Valratra.Meldavo.SharedModel.Models.UserAgencyChange;
using Valratra.Meldavo.SharedModel.Operations.UserAgencyChange;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;

namespace Valratra.Meldavo.CRM.Compliance.View.Components
{
    public class UserAgencyChangeComponent : ComponentBase
    {
        [Inject]
        private IStringLocalizer<Resources.Detail> Loc { get; set; }

        [Inject]
        private IComplianceService Service { get; set; }

        [Inject]
        private IToastService toastService { get; set; }

        /// <summary>
        /// Read only in OnInitializedAsync, so changing this parameter later does not start a new
        /// search.
        /// </summary>
        [Parameter]
        public string TaxNumber { get; set; }

        private bool Loading { get; set; }
        /// <summary>
        /// Stays null when the fetch fails; rendering treats null and empty alike as no records.
        /// </summary>
        private List<UserAgencyChangeModel> Collection { get; set; }

        protected override async Task OnInitializedAsync()
        {
            this.Loading = true;

            try
            {
                var result = await this.Service.UserAgencyChangeSearch(new SearchRequest()
                {
                    TaxNumber = this.TaxNumber
                });

                // A null result and an unsuccessful one both become exceptions, so the single
                // catch below shows exactly one toast; a failed result's messages are joined with
                // spaces.
                if (result != null)
                {
                    if (result.IsSuccess)
                    {
                        this.Collection = result.Value;
                    }
                    else
                        throw new Exception(string.Join(" ", result.Errors.ToArray()));
                }
                else
                    throw new Exception("fail to fetch");
            }
            catch (Exception ex)
            {
                // The toast heading appends " - Error" to the localized title, and the exception
                // message becomes its body.
                this.toastService.ShowError(ex.Message, $"{this.Loc["UserAgencyChangeTitle"]} - Error");
            }

            // Cleared after the catch, so the spinner ends on both success and failure; Blazor
            // re-renders when initialization completes.
            this.Loading = false;
        }

        /// <summary>
        /// Each sequence number belongs to one call site so the renderer can match frames between
        /// renders; the row loop reuses 14 to 22 for every item.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // title row
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row mt-4");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12");
            builder.OpenElement(4, "h4");
            builder.AddContent(5, this.Loc["UserAgencyChangeTitle"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(6, "\r\n");

            // content row
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "row");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-12");

            // The three branches are exclusive: spinner first, then table, else the not-found
            // paragraph.
            if (this.Loading)
            {
                builder.OpenComponent<Spinner>(25);
                builder.AddAttribute(26, "Display", this.Loading);
                builder.CloseComponent();
            }
            else if (this.Collection != null && this.Collection.Count() > 0)
            {
                builder.OpenElement(11, "table");
                builder.AddAttribute(12, "class", "table");
                builder.AddMarkupContent(13,
                    "<tr><th scope=\"col\">Data</th>\r\n                        <th scope=\"col\">Movimento</th>\r\n                        <th scope=\"col\">Agencia</th></tr>");

                foreach (var item in this.Collection)
                {
                    // Missing nested objects show "n/d" instead of failing on a null reference.
                    var changeType = item.ChangeType != null ? item.ChangeType.ChangeType : "n/d";
                    var agency = item.Agency != null ? item.Agency.ShortName : "n/d";

                    builder.OpenElement(14, "tr");

                    builder.OpenElement(15, "td");
                    // The change date is written as day/month/year, for example 05/03/2021.
                    builder.AddContent(16, HtmlHelper.ConvertDateToString(item.ChangeDate, "dd/MM/yyyy"));
                    builder.CloseElement();
                    builder.AddMarkupContent(17, "\r\n                            ");

                    builder.OpenElement(18, "td");
                    builder.AddContent(19, changeType);
                    builder.CloseElement();
                    builder.AddMarkupContent(20, "\r\n                            ");

                    builder.OpenElement(21, "td");
                    builder.AddContent(22, agency);
                    builder.CloseElement();

                    builder.CloseElement();
                }

                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(23, "p");
                builder.AddContent(24, this.Loc["RecordNotFound"].Value);
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
