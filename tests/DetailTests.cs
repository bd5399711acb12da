/*
 * Tests render the Detail page and each of its section components through a ComplianceHost and
 * check the text a user would see. The main theory finds a section by its whitespace-folded h4
 * heading and reads the element after that heading's row. It joins the section's table cells, or
 * its paragraphs when there are no cells, with "|", so each expected section is written as one
 * string. Other tests cover a tax number with no record and a detail without a target agency. A
 * service whose every call fails must raise exactly one error toast named after the section.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Blazored.Toast.Services;
using Bunit;
using Valratra.Meldavo.CRM.Compliance.View;
using Valratra.Meldavo.CRM.Compliance.View.Components;
using Valratra.Meldavo.SharedModel;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 2 to 10: the detail page and its sections.</summary>
    public class DetailTests
    {
        /// <summary>
        /// Each section's heading, from the resources, and its cells (or paragraphs), white space
        /// folded; {0} and {1} stand for the year before last and last year.
        /// </summary>
        [Theory]
        [InlineData("Agente", "Ana Silva|ana@example.pt|123456789|asilva")]
        [InlineData("Mudanças de agência", "02/03/2015|Entrada|PTN|16/09/2019|Transferência|LXC")]
        [InlineData("Formações", "10/05/2023|Branqueamento de capitais|n/d|n/d")]
        [InlineData("Prémios", "2023|Melhor consultora|n/d|n/d")]
        [InlineData("Produção por ano", "{0}|8 200,50 €|{1}|12 345,67 €")]
        [InlineData("Produção do ano anterior", "Total: 12 345,67 €|10% por cento: 1 234,57 €")]
        [InlineData("Penalizações", "2022|250,00 €|Documentação em falta|2024|120,50 €|Atraso no registo")]
        [InlineData("Incidências", "22/04/2021|Reclamação de cliente|08/01/2024|Contrato sem assinatura")]
        [InlineData("Ex-colegas na agência de destinoAgência de destino - FRS", "Bruno Costa|Consultor|Faro Sul|bruno@example.pt|234567891")]
        public void SectionShowsItsTitleAndRows(string heading, string cells)
        {
            using var host = new ComplianceHost();
            // The target agency 3 gives the former-colleagues section an agency. Without it that
            // section shows "Registo não encontrado", as a later test checks.
            var cut = host.Render<Detail>(p => p.Add(d => d.TaxNumber, "123456789").Add(d => d.TargetAgencyId, 3));

            // The expected years come from today's date, so in 2025 {0} becomes 2023 and {1}
            // becomes 2024.
            var lastYear = DateTime.Today.Year - 1;
            Assert.Equal(string.Format(cells, lastYear - 1, lastYear), Section(cut, heading));
            // No toast means no section's service call reported an error.
            Assert.Empty(host.Toasts);
        }

        [Fact]
        public void UnknownTaxNumberShowsRecordNotFound()
        {
            using var host = new ComplianceHost();
            var cut = host.Render<Detail>(p => p.Add(d => d.TaxNumber, "999999999"));

            // Skip(1) allows the page's first h4 but no section headings after it.
            Assert.Empty(cut.FindAll("h4").Skip(1));
            Assert.Equal("Registo não encontrado", cut.Find("p").TextContent);
        }

        [Fact]
        public void FormerColleaguesWithoutTargetAgencyShowRecordNotFound()
        {
            using var host = new ComplianceHost();
            var cut = host.Render<Detail>(p => p.Add(d => d.TaxNumber, "123456789"));

            // With a target agency the heading has the agency text appended, as in the theory's
            // last row. Here it is the bare heading.
            Assert.Equal("Registo não encontrado", Section(cut, "Ex-colegas na agência de destino"));
        }

        [Theory]
        [InlineData(typeof(AgentComponent), "Agente")]
        [InlineData(typeof(UserAgencyChangeComponent), "Mudanças de agência")]
        [InlineData(typeof(AgentTrainingsComponent), "Formações")]
        [InlineData(typeof(AgentAwardsComponent), "Prémios")]
        [InlineData(typeof(RankingAgentProductionComponent), "Produção por ano")]
        [InlineData(typeof(ProductionLastYearComponent), "Produção do ano anterior")]
        [InlineData(typeof(RankingPenaltyComponent), "Penalizações")]
        [InlineData(typeof(AgentIncidentsComponent), "Incidências")]
        [InlineData(typeof(PreviousColleaguesComponent), "Ex-colegas na agência de destino")]
        public void FailedServiceCallShowsAnErrorToastTitledWithTheSection(Type section, string heading)
        {
            // DispatchProxy.Create builds an IComplianceService whose every call goes to
            // FailingService.Invoke.
            using var host = new ComplianceHost(DispatchProxy.Create<IComplianceService, FailingService>());
            // A render fragment is used because the section type is only known at run time.
            host.Render(builder =>
            {
                builder.OpenComponent(0, section);
                builder.AddAttribute(1, "TaxNumber", "123456789");
                if (section == typeof(PreviousColleaguesComponent))
                {
                    // Only the former-colleagues section is given a target agency, as the detail
                    // page does.
                    builder.AddAttribute(2, "TargetAgencyId", (int?)3);
                }
                builder.CloseComponent();
            });

            // The toast text is the section heading, then " - Error: ", then the failing service's
            // single error.
            Assert.Equal((ToastLevel.Error, $"{heading} - Error: API indisponível"), Assert.Single(host.Toasts));
        }

        /// <summary>The text of the section under the heading: its cells, else its paragraphs.</summary>
        private static string Section(IRenderedComponent<Detail> cut, string heading)
        {
            // Single throws when no heading or more than one heading folds to the given text, so a
            // missing or doubled section fails the test.
            var title = cut.FindAll("h4").Single(h => Fold(h.TextContent) == heading);
            // The section's content is the element that follows the row holding its heading.
            var content = title.Closest("div.row").NextElementSibling;
            var cells = content.QuerySelectorAll("td");
            // A table of two rows with two cells each gives "a|b|c|d".
            return string.Join("|", (cells.Length > 0 ? cells : content.QuerySelectorAll("p")).Select(c => Fold(c.TextContent)));
        }

        private static string Fold(string text)
        {
            // Any run of white space, line breaks included, becomes one space and the ends are
            // trimmed. For example, "Total:\n  12 345,67 €" compares as "Total: 12 345,67 €".
            return Regex.Replace(text, @"\s+", " ").Trim();
        }

        /// <summary>An IComplianceService whose every call answers a failed result.</summary>
        public class FailingService : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args)
            {
                // The method's return type is taken as Task<T>. T is created with its
                // parameterless constructor and cast to ServiceResult, so every interface method
                // must return a task of such a type.
                var result = (ServiceResult)Activator.CreateInstance(method.ReturnType.GetGenericArguments()[0]);
                result.Errors.Add("API indisponível");
                // Task.FromResult is closed over the runtime result type, so the returned object
                // is exactly the Task<T> the interface method declares.
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(result.GetType()).Invoke(null, new object[] { result });
            }
        }
    }
}
