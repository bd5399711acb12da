/*
 * Lists people who earlier worked alongside the agent with the given tax number, relative to a
 * target agency, and shows that agency's short name as a badge beside the heading.
 * OnInitializedAsync only toggles Loading unless TargetAgencyId has a value. When it does, the
 * method first loads the agency and then searches the colleagues, each in its own try, so a failed
 * agency lookup still lets the colleague search run. Failures from either call become separate
 * toasts with different titles. BuildRenderTree draws the badge only when the agency was loaded
 * and the table only when colleagues were found.
 */
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Valratra.Meldavo.CRM.Compliance.Resources;
using Valratra.Meldavo.CRM.Shared.Components;
using Valratra.Meldavo.SharedModel.Models.Agency;
using Valratra.Meldavo.SharedModel.Models.Agents;
using Valratra.Meldavo.SharedModel.Services.Agency.V2;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Valratra.Meldavo.CRM.Compliance.View.Components
{
    public class PreviousColleaguesComponent : ComponentBase
    {
        [Inject] IStringLocalizer<Resources.Detail> Loc { get; set; }
        [Inject] IComplianceService Service { get; set; }
        [Inject] IAgencyService AgencyService { get; set; }
        [Inject] IToastService toastService { get; set; }
        /// <summary>
        /// True for the whole of both sequential calls, so the spinner covers the agency lookup and
        /// the colleague search together.
        /// </summary>
        bool Loading { get; set; }
        [Parameter] public string TaxNumber { get; set; }
        /// <summary>
        /// Without a value neither service is called: the heading shows no badge and the content
        /// shows the not-found message.
        /// </summary>
        [Parameter] public int? TargetAgencyId { get; set; }
        /// <summary>
        /// Null unless the colleague search succeeds; null and empty both render the not-found
        /// message.
        /// </summary>
        public List<PreviousColleagueModel> Collection { get; set; }
        /// <summary>
        /// Filled only by a successful agency lookup; while null, the badge next to the heading is
        /// skipped.
        /// </summary>
        public AgencyModel ModelObject { get; set; }
        protected override async Task OnInitializedAsync()
        {
            Loading = true;
            if (TargetAgencyId.HasValue)
            {
                try
                {
                    // Awaited before the colleague search starts, so the two calls never overlap.
                    var response = await AgencyService.GetById(TargetAgencyId.Value);
                    if (response != null)
                    {
                        if (response.IsSuccess)
                        {
                            ModelObject = response.Value;
                        }
                        else
                        {
                            // Thrown into the catch right below, so the agency's server errors,
                            // space-joined, become the toast message.
                            throw new Exception(string.Join(" ", response.Errors.ToArray()));
                        }
                    }
                    else
                    {
                        throw new Exception($"fail to fetch Agency");
                    }
                }
                catch (Exception ex)
                {
                    // Fixed, non-localized title that tells this toast apart from the
                    // colleague-search toast.
                    toastService.ShowError(ex.Message, $"Agency - Error");
                }

                // Separate try: reached even when the agency lookup above failed, so a missing
                // badge does not prevent the table.
                try
                {
                    // The tax number and agency id go as two separate arguments, not wrapped in a
                    // request object.
                    var response = await Service.SearchPreviousColleagues(TaxNumber, TargetAgencyId.Value);
                    if (response != null)
                    {
                        if (response.IsSuccess)
                        {
                            Collection = response.Value;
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
                    // Titled with the localized section name, unlike the agency failure above.
                    toastService.ShowError(ex.Message, $"{Loc["PreviousColleaguesTitle"]} - Error");
                }
            }

            // Runs on every path, including when TargetAgencyId is null and nothing was fetched.
            Loading = false;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // title row, with the target agency badge when known
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row mt-4");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12");
            builder.OpenElement(4, "h4");
            builder.OpenElement(5, "span");
            builder.AddContent(6, Loc["PreviousColleaguesTitle"].Value);
            builder.CloseElement();
            // Badge text is built from three content frames: the localized label, a literal " - "
            // separator and the agency's ShortName.
            if (ModelObject != null)
            {
                builder.OpenElement(7, "small");
                builder.AddAttribute(8, "class", "ml-1");
                builder.OpenElement(9, "span");
                builder.AddAttribute(10, "class", "badge badge-info");
                builder.AddContent(11, Loc["TargetAgencyLabel"].Value);
                builder.AddContent(12, " - ");
                builder.AddContent(13, ModelObject.ShortName);
                builder.CloseElement();
                builder.CloseElement();
            }
            // Closes the h4, then the column div, then the row div; the span and small opened
            // above were already closed inside their own blocks.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // content row
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "row");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "col-12");
            if (Loading)
            {
                builder.OpenComponent<Spinner>(18);
                builder.AddAttribute(19, "Display", Loading);
                builder.CloseComponent();
            }
            else if (Collection != null && Collection.Count > 0)
            {
                builder.OpenElement(20, "table");
                builder.AddAttribute(21, "class", "table");
                // Five fixed header cells as raw markup; each row below emits five td elements in
                // the same order, so adding a column means changing both.
                builder.AddMarkupContent(22, "<tr><th scope=\"col\">Nome</th><th scope=\"col\">Perfil</th><th scope=\"col\">Agencia</th><th scope=\"col\">Email</th><th scope=\"col\">NIF</th></tr>");
                foreach (var item in Collection)
                {
                    // Sequence numbers 23 to 34 repeat per colleague with no key, so rows are
                    // diffed by position.
                    builder.OpenElement(23, "tr");
                    builder.OpenElement(24, "td");
                    builder.AddAttribute(25, "scope", "row");
                    builder.AddContent(26, item.AgentName);
                    builder.CloseElement();
                    builder.OpenElement(27, "td");
                    builder.AddContent(28, item.ProfileDescription);
                    builder.CloseElement();
                    builder.OpenElement(29, "td");
                    builder.AddContent(30, item.AgencyName);
                    builder.CloseElement();
                    builder.OpenElement(31, "td");
                    builder.AddContent(32, item.EmailAddress);
                    builder.CloseElement();
                    builder.OpenElement(33, "td");
                    builder.AddContent(34, item.FiscalIdNumber);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            else
            {
                // Also reached when no target agency was given, because Collection was never
                // assigned.
                builder.OpenElement(35, "p");
                builder.AddContent(36, Loc["RecordNotFound"].Value);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
