/*
 * Tests drive the agent search on Index: typing a tax number or document number, optionally
 * picking an agency from the typeahead, and pressing the primary link. Index swaps to the detail
 * view inside the same rendered component, so each test keeps querying the one cut. An empty
 * search must leave the search view in place with a single error toast. The agency typeahead is
 * checked for name order and case-insensitive filtering.
 */
using System.Linq;
using Blazored.Toast.Services;
using Bunit;
using Valratra.Meldavo.CRM.Compliance.View;
using Xunit;

namespace Tests
{
    /// <summary>Job 1, searching an agent, through Index as the host joins it.</summary>
    public class SearchTests
    {
        [Fact]
        public void TaxNumberWithTargetAgencyOpensTheAgentsDetail()
        {
            using var host = new ComplianceHost();
            var cut = host.Render<Index>();

            // The first e-input takes the tax number and the second the document number, and
            // Change raises their change event.
            cut.FindAll("input.e-input")[0].Change("123456789");
            cut.Find(".blazored-typeahead__input").Input("FARO");
            // This clicks the first result the typeahead shows for "FARO".
            cut.Find(".blazored-typeahead__result").Click();
            cut.Find("a.btn-primary").Click();

            // The detail appears after asynchronous loading, so the assertion is retried until it
            // passes or times out.
            cut.WaitForAssertion(() => Assert.Contains("Detalhe do agente", cut.Markup));
            Assert.Contains("Reclamação de cliente", cut.Markup);
            // The chosen agency's code reaches the former-colleagues heading.
            Assert.Contains("Agência de destino - FRS", cut.Markup);
        }

        [Fact]
        public void DocumentNumberDisablesTheTaxNumberAndOpensTheDetail()
        {
            using var host = new ComplianceHost();
            var cut = host.Render<Index>();

            cut.FindAll("input.e-input")[1].Change("CC2222");
            // Entering a document number disables the tax-number input.
            Assert.True(cut.FindAll("input.e-input")[0].HasAttribute("disabled"));
            cut.Find("a.btn-primary").Click();

            cut.WaitForAssertion(() => Assert.Contains("Detalhe do agente", cut.Markup));
            Assert.Contains("11/01/2016", cut.Markup);
        }

        [Fact]
        public void EmptySearchShowsTheErrorToastAndStays()
        {
            using var host = new ComplianceHost();
            var cut = host.Render<Index>();

            cut.Find("a.btn-primary").Click();

            var toast = Assert.Single(host.Toasts);
            Assert.Equal(ToastLevel.Error, toast.Level);
            Assert.StartsWith("Erro na pesquisa: ", toast.Text);
            // The search heading is still present, so the view did not change.
            Assert.Contains("Pesquisa de agente", cut.Markup);
        }

        [Fact]
        public void AgencyTypeaheadListsAgenciesByNameAndFiltersOnAnyCase()
        {
            using var host = new ComplianceHost();
            var cut = host.Render<Index>();

            cut.Find(".blazored-typeahead__dropdown").Click();
            Assert.Equal(new[] { "Faro Sul", "Lisboa Centro", "Porto Norte" },
                cut.FindAll(".blazored-typeahead__result").Select(r => r.TextContent.Trim()));

            // "oRt" matches only "Porto Norte", which shows that case is ignored.
            cut.Find(".blazored-typeahead__input").Input("oRt");
            Assert.Equal("Porto Norte", Assert.Single(cut.FindAll(".blazored-typeahead__result")).TextContent.Trim());
        }
    }
}
