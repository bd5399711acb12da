/*
 * bUnit context that wires the compliance module the way the example host does, over CrmData that
 * the tests build, so that a component renders against known records. The constructor registers
 * localization, Blazored toasts and the two stubs sharing one data set. It also lets a test swap
 * in its own IComplianceService and hooks IToastService.OnShow to keep every toast shown. Toasts
 * turns the kept message fragments into text each time it is read. Data dates the production
 * records from today, so the last-year figures hold in any year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Blazored.Toast;
using Blazored.Toast.Services;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Stubs;
using Valratra.Meldavo.SharedModel.Models.AgentAwards;
using Valratra.Meldavo.SharedModel.Models.AgentIncidents;
using Valratra.Meldavo.SharedModel.Models.AgentTrainings;
using Valratra.Meldavo.SharedModel.Models.RankingPenalty;
using Valratra.Meldavo.SharedModel.Services.Agency.V2;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;

namespace Tests
{
    /// <summary>
    /// Joins the module as the example host does (localization, toasts, the CRM API stand-in) on
    /// data that the tests own, and records the toasts shown.
    /// </summary>
    public sealed class ComplianceHost : BunitContext
    {
        private readonly List<(ToastLevel Level, RenderFragment Message)> shown = new List<(ToastLevel, RenderFragment)>();

        /// <summary>
        /// Single requires each message fragment to render to exactly one node, whose text is
        /// taken, giving entries such as (Error, "heading: message").
        /// </summary>
        public List<(ToastLevel Level, string Text)> Toasts => shown.Select(t => (t.Level, Render(t.Message).Nodes.Single().TextContent)).ToList();

        /// <summary>
        /// With no service given, compliance answers come from the same data as agencies. A test
        /// can pass its own service, for instance one that fails, to reach the error toast.
        /// </summary>
        public ComplianceHost(IComplianceService complianceService = null)
        {
            var data = Data();
            Services.AddLocalization();
            Services.AddBlazoredToast();
            // The ?? expression is typed IComplianceService, so either service is registered under
            // the interface the components inject.
            Services.AddSingleton(complianceService ?? new ComplianceServiceStub(data));
            Services.AddSingleton<IAgencyService>(new AgencyServiceStub(data));
            // Resolving a service here builds bUnit's provider, so every registration has to come
            // before this call; the third argument of OnShow is ignored.
            Services.GetRequiredService<IToastService>().OnShow += (level, message, _) => shown.Add((level, message));
        }

        /// <summary>
        /// Ana Silva (agency 1, earlier at 2) with two records of every kind; Bruno Costa, her
        /// former colleague at agency 2, now at agency 3.
        /// </summary>
        public static CrmData Data()
        {
            // With Y for last year, RankingAgentProductionRankingByYear gives {Y-1: 8200.5, Y:
            // 12345.67} and ProductionLastYear gives {2: 10000, 7: 2345.67}.
            var lastYear = DateTime.Today.Year - 1;
            // These collection initializers add to the lists that CrmData already creates, which
            // is why those properties start non-null.
            return new CrmData
            {
                Agencies =
                {
                    new AgencyRecord { Id = 1, Name = "Lisboa Centro", ShortName = "LXC" },
                    new AgencyRecord { Id = 2, Name = "Porto Norte", ShortName = "PTN" },
                    new AgencyRecord { Id = 3, Name = "Faro Sul", ShortName = "FRS" }
                },
                Agents =
                {
                    new AgentRecord
                    {
                        // Agency history {2, 1}, now at 1. The second agent, now at 3, also passed
                        // through 2, so that agent is the only former colleague at agency 3, and a
                        // transfer check to agency 1 fails. The second training and award hold
                        // only nulls, covering the missing-value paths.
                        InetUserId = "asilva", FiscalIdNumber = "123456789", DocumentNumber = "CC1111",
                        ShortName = "Ana Silva", EmailAddress = "ana@example.pt", AgencyId = 1,
                        AgencyChanges =
                        {
                            new AgencyChangeRecord { Date = new DateTime(2015, 3, 2), ChangeType = "Entrada", AgencyId = 2 },
                            new AgencyChangeRecord { Date = new DateTime(2019, 9, 16), ChangeType = "Transferência", AgencyId = 1 }
                        },
                        Trainings =
                        {
                            new AgentTrainingsModel { TrainingDate = new DateTime(2023, 5, 10), AgentTrainingType = new AgentTrainingType { Name = "Branqueamento de capitais" } },
                            new AgentTrainingsModel { TrainingDate = null, AgentTrainingType = null }
                        },
                        Awards =
                        {
                            new AgentAwardsModel { AwardYear = 2023, AgentAwardType = new AgentAwardType { Description = "Melhor consultora" } },
                            new AgentAwardsModel { AwardYear = null, AgentAwardType = null }
                        },
                        Production =
                        {
                            new ProductionRecord { Date = new DateTime(lastYear - 1, 6, 12), Value = 8200.5m },
                            new ProductionRecord { Date = new DateTime(lastYear, 2, 3), Value = 10000m },
                            new ProductionRecord { Date = new DateTime(lastYear, 7, 15), Value = 2345.67m }
                        },
                        Penalties =
                        {
                            new RankingPenaltyModel { Year = 2022, MovementValue = 250m, Note = "Documentação em falta" },
                            new RankingPenaltyModel { Year = 2024, MovementValue = 120.5m, Note = "Atraso no registo" }
                        },
                        Incidents =
                        {
                            new AgentIncidentsModel { CreatedDate = new DateTime(2021, 4, 22), Note = "Reclamação de cliente" },
                            new AgentIncidentsModel { CreatedDate = new DateTime(2024, 1, 8), Note = "Contrato sem assinatura" }
                        }
                    },
                    new AgentRecord
                    {
                        InetUserId = "bcosta", FiscalIdNumber = "234567891", DocumentNumber = "CC2222",
                        ShortName = "Bruno Costa", EmailAddress = "bruno@example.pt", ProfileDescription = "Consultor", AgencyId = 3,
                        AgencyChanges = { new AgencyChangeRecord { Date = new DateTime(2016, 1, 11), ChangeType = "Entrada", AgencyId = 2 } }
                    }
                }
            };
        }
    }
}
