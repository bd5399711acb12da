/*
 * Declares _Imports as a component so the using directives above apply to the project's Razor
 * files.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;
using Blazored.Toast.Services;
using System.ComponentModel.DataAnnotations;
using Valratra.Meldavo.SharedModel;
using Valratra.Meldavo.CRM.Shared.Components;
using Valratra.Meldavo.CRM.Compliance.Resources;
using Valratra.Meldavo.SharedModel.Operations;


namespace Valratra.Meldavo.CRM.Compliance
{
    public class _Imports : ComponentBase
    {
        /// <summary>
        /// Adds nothing to the render tree, so the component itself renders no output.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
        }
    }
}
