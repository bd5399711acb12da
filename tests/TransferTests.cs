/*
 * Tests move Index from search to detail through OpenDetail, then use Click, which presses a link
 * by its trimmed visible text, to reach the transfer view, verify an agency, and go back. Click
 * needs exactly one link with that text, so a duplicated or missing link fails the test.
 * Verification answers appear as exactly one toast whose level and text are checked.
 */
using System.Linq;
using Blazored.Toast.Services;
using Bunit;
using Valratra.Meldavo.CRM.Compliance.View;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 11 and 12: verifying a transfer, and moving between the views, through Index.</summary>
    public class TransferTests
    {
        [Fact]
        public void TransferButtonOpensTransferWithTheAgentsData()
        {
            using var host = new ComplianceHost();
            var cut = OpenDetail(host);

            Click(cut, "Transferir");

            // The transfer view loads asynchronously, so the test waits for its heading before
            // checking the agent's fields.
            cut.WaitForAssertion(() => Assert.Contains("Transferência de agente", cut.Markup));
            Assert.Contains("InetUserId: asilva", cut.Markup);
            Assert.Contains("FiscalIdNumber: 123456789", cut.Markup);
        }

        [Theory]
        [InlineData("faro", ToastLevel.Success, "Ana Silva pode ser transferido para a agência Faro Sul, onde tem 1 ex-colegas.")]
        [InlineData("lisboa", ToastLevel.Error, "Erro na transferência: Ana Silva já pertence à agência Lisboa Centro.")]
        public void VerifyShowsTheServicesAnswer(string agency, ToastLevel level, string text)
        {
            using var host = new ComplianceHost();
            var cut = OpenDetail(host);
            Click(cut, "Transferir");

            // The agency is typed in lower case and still matches through the typeahead's filter.
            cut.Find(".blazored-typeahead__input").Input(agency);
            cut.Find(".blazored-typeahead__result").Click();
            Click(cut, "Verificar");

            Assert.Equal((level, text), Assert.Single(host.Toasts));
        }

        [Fact]
        public void BackReturnsToSearchFromDetailAndFromTransfer()
        {
            using var host = new ComplianceHost();
            var cut = OpenDetail(host);

            Click(cut, "Voltar");
            Assert.Contains("Pesquisa de agente", cut.Markup);

            // The second pass renders a fresh Index rather than reusing the current one.
            cut = OpenDetail(host);
            Click(cut, "Transferir");
            Click(cut, "Voltar");
            Assert.Contains("Pesquisa de agente", cut.Markup);
        }

        private static IRenderedComponent<Index> OpenDetail(ComplianceHost host)
        {
            var cut = host.Render<Index>();
            // Only a tax number is entered, with no target agency.
            cut.FindAll("input.e-input")[0].Change("123456789");
            Click(cut, "Pesquisar");
            cut.WaitForAssertion(() => Assert.Contains("Detalhe do agente", cut.Markup));
            return cut;
        }

        private static void Click(IRenderedComponent<Index> cut, string text)
        {
            // Single throws when no link or several links carry that text.
            cut.FindAll("a").Single(a => a.TextContent.Trim() == text).Click();
        }
    }
}
