// Stand-in for the CRM API's compliance service (IComplianceService): computes every answer from
// CrmData.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Valratra.Meldavo.SharedModel;
using Valratra.Meldavo.SharedModel.Models.Agency;
using Valratra.Meldavo.SharedModel.Models.AgentAwards;
using Valratra.Meldavo.SharedModel.Models.AgentIncidents;
using Valratra.Meldavo.SharedModel.Models.Agents;
using Valratra.Meldavo.SharedModel.Models.AgentTrainings;
using Valratra.Meldavo.SharedModel.Models.RankingPenalty;
using Valratra.Meldavo.SharedModel.Models.UserAgencyChange;
using Valratra.Meldavo.SharedModel.Operations.Compliance;
using Valratra.Meldavo.SharedModel.Services.Compliance.V1;
using Operations = Valratra.Meldavo.SharedModel.Operations;

namespace Stubs
{
    public class ComplianceServiceStub : IComplianceService
    {
        private readonly CrmData data;

        public ComplianceServiceStub(CrmData data)
        {
            this.data = data;
        }

        /// <summary>
        /// Exact match on the tax number, or on the document number when the tax number is empty.
        /// </summary>
        public Task<ServiceResult<List<AgentModel>>> AgentSearch(Operations.Agent.SearchRequest request)
        {
            if (string.IsNullOrEmpty(request.TaxNumber) && string.IsNullOrEmpty(request.DocumentNumber))
            {
                return Answer.Fail<List<AgentModel>>("Indique o NIF ou o número de documento.");
            }

            var agents = string.IsNullOrEmpty(request.TaxNumber)
                ? data.Agents.Where(a => a.DocumentNumber == request.DocumentNumber)
                : data.Agents.Where(a => a.FiscalIdNumber == request.TaxNumber);
            return Answer.Ok(agents.Select(a => new AgentModel
            {
                InetUserId = a.InetUserId,
                ShortName = a.ShortName,
                EmailAddress = a.EmailAddress,
                FiscalIdNumber = a.FiscalIdNumber
            }).ToList());
        }

        public Task<ServiceResult<List<UserAgencyChangeModel>>> UserAgencyChangeSearch(Operations.UserAgencyChange.SearchRequest request)
        {
            return Records(request.TaxNumber, a => a.AgencyChanges.Select(c => new UserAgencyChangeModel
            {
                ChangeDate = c.Date,
                ChangeType = new UserAgencyChangeType { ChangeType = c.ChangeType },
                Agency = data.Agencies.Where(g => g.Id == c.AgencyId).Select(g => new AgencyModel { Id = g.Id, ShortName = g.ShortName }).FirstOrDefault()
            }));
        }

        public Task<ServiceResult<List<AgentTrainingsModel>>> AgentTrainingsSearch(Operations.AgentTrainings.SearchRequest request)
        {
            return Records(request.TaxNumber, a => a.Trainings);
        }

        public Task<ServiceResult<List<AgentAwardsModel>>> AgentAwardsSearch(Operations.AgentAwards.SearchRequest request)
        {
            return Records(request.TaxNumber, a => a.Awards);
        }

        public Task<ServiceResult<List<RankingPenaltyModel>>> RankingPenaltySearch(Operations.RankingPenalty.SearchRequest request)
        {
            return Records(request.TaxNumber, a => a.Penalties);
        }

        public Task<ServiceResult<List<AgentIncidentsModel>>> AgentIncidentsSearch(Operations.AgentIncidents.SearchRequest request)
        {
            return Records(request.TaxNumber, a => a.Incidents);
        }

        /// <summary>The agent's production summed per year, oldest first.</summary>
        public Task<ServiceResult<Dictionary<int, decimal>>> RankingAgentProductionRankingByYear(Operations.RankingAgentProduction.SearchRequest request)
        {
            return Answer.Ok(SumBy(Production(request.TaxNumber), p => p.Date.Year));
        }

        /// <summary>The agent's production of the previous calendar year, summed per month.</summary>
        public Task<ServiceResult<Dictionary<int, decimal>>> ProductionLastYear(Operations.RankingAgentProduction.SearchRequest request)
        {
            var lastYear = DateTime.Today.Year - 1;
            return Answer.Ok(SumBy(Production(request.TaxNumber).Where(p => p.Date.Year == lastYear), p => p.Date.Month));
        }

        public Task<ServiceResult<List<PreviousColleagueModel>>> SearchPreviousColleagues(string taxNumber, int agencyId)
        {
            var agent = Find(taxNumber);
            var colleagues = agent == null ? new List<PreviousColleagueModel>() : Colleagues(agent, agencyId);
            return Answer.Ok(colleagues);
        }

        /// <summary>
        /// Fails for an unknown agent or agency, or an agent who already belongs to that agency;
        /// else names them and counts the agent's former colleagues there.
        /// </summary>
        public Task<ServiceResult<string>> VerifyTransfer(TransferRequest request)
        {
            var agent = data.Agents.FirstOrDefault(a => a.InetUserId == request.AgentId);
            var agency = data.Agencies.FirstOrDefault(g => g.Id == request.TargetAgencyId);
            if (agent == null)
            {
                return Answer.Fail<string>($"Agente {request.AgentId} desconhecido.");
            }
            if (agency == null)
            {
                return Answer.Fail<string>($"Agência {request.TargetAgencyId} desconhecida.");
            }
            if (agent.AgencyId == agency.Id)
            {
                return Answer.Fail<string>($"{agent.ShortName} já pertence à agência {agency.Name}.");
            }
            var count = Colleagues(agent, agency.Id).Count;
            return Answer.Ok($"{agent.ShortName} pode ser transferido para a agência {agency.Name}, onde tem {count} ex-colegas.");
        }

        private AgentRecord Find(string taxNumber)
        {
            return data.Agents.FirstOrDefault(a => a.FiscalIdNumber == taxNumber);
        }

        /// <summary>The agent's records, or none for an unknown tax number.</summary>
        private Task<ServiceResult<List<T>>> Records<T>(string taxNumber, Func<AgentRecord, IEnumerable<T>> select)
        {
            var agent = Find(taxNumber);
            return Answer.Ok(agent == null ? new List<T>() : select(agent).ToList());
        }

        private IEnumerable<ProductionRecord> Production(string taxNumber)
        {
            return Find(taxNumber)?.Production ?? new List<ProductionRecord>();
        }

        private static Dictionary<int, decimal> SumBy(IEnumerable<ProductionRecord> production, Func<ProductionRecord, int> key)
        {
            return production.GroupBy(key).OrderBy(g => g.Key).ToDictionary(g => g.Key, g => g.Sum(p => p.Value));
        }

        /// <summary>
        /// The other agents who now belong to agencyId and whose agency-change history shares an
        /// agency with the agent's.
        /// </summary>
        private List<PreviousColleagueModel> Colleagues(AgentRecord agent, int agencyId)
        {
            var history = agent.AgencyChanges.Select(c => c.AgencyId).ToHashSet();
            return data.Agents
                .Where(o => o != agent && o.AgencyId == agencyId && o.AgencyChanges.Any(c => history.Contains(c.AgencyId)))
                .Select(o => new PreviousColleagueModel
                {
                    AgentName = o.ShortName,
                    ProfileDescription = o.ProfileDescription,
                    AgencyName = data.Agencies.FirstOrDefault(g => g.Id == o.AgencyId)?.Name,
                    EmailAddress = o.EmailAddress,
                    FiscalIdNumber = o.FiscalIdNumber
                })
                .ToList();
        }
    }
}
