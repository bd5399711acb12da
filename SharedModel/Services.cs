/*
 * Contracts of the CRM API that the compliance module calls: IComplianceService for an agent's
 * data and the transfer check, and IAgencyService for agencies. Every call is asynchronous and
 * wraps its answer in a ServiceResult. A caller checks IsSuccess and Errors before reading Value,
 * or Items for the agency list; AgentComponent turns a null answer or a failure into an error
 * toast. Each search except SearchPreviousColleagues takes its own request type from Operations.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Valratra.Meldavo.SharedModel.Models.AgentAwards;
using Valratra.Meldavo.SharedModel.Models.AgentIncidents;
using Valratra.Meldavo.SharedModel.Models.Agents;
using Valratra.Meldavo.SharedModel.Models.AgentTrainings;
using Valratra.Meldavo.SharedModel.Models.RankingPenalty;
using Valratra.Meldavo.SharedModel.Models.UserAgencyChange;
using Valratra.Meldavo.SharedModel.Operations.Compliance;

namespace Valratra.Meldavo.SharedModel.Services.Compliance.V1
{
    /// <summary>
    /// The CRM API's compliance calls, each for the agent with the request's tax number.
    /// </summary>
    public interface IComplianceService
    {
        /// <summary>
        /// Returns a list because the search can match several agents; AgentComponent shows only
        /// the first.
        /// </summary>
        Task<ServiceResult<List<AgentModel>>> AgentSearch(Operations.Agent.SearchRequest request);
        Task<ServiceResult<List<AgentAwardsModel>>> AgentAwardsSearch(Operations.AgentAwards.SearchRequest request);
        Task<ServiceResult<List<AgentIncidentsModel>>> AgentIncidentsSearch(Operations.AgentIncidents.SearchRequest request);
        Task<ServiceResult<List<AgentTrainingsModel>>> AgentTrainingsSearch(Operations.AgentTrainings.SearchRequest request);
        /// <summary>Year to the total produced in it.</summary>
        Task<ServiceResult<Dictionary<int, decimal>>> RankingAgentProductionRankingByYear(Operations.RankingAgentProduction.SearchRequest request);
        /// <summary>Month of the previous calendar year to the total produced in it.</summary>
        Task<ServiceResult<Dictionary<int, decimal>>> ProductionLastYear(Operations.RankingAgentProduction.SearchRequest request);
        Task<ServiceResult<List<RankingPenaltyModel>>> RankingPenaltySearch(Operations.RankingPenalty.SearchRequest request);
        Task<ServiceResult<List<UserAgencyChangeModel>>> UserAgencyChangeSearch(Operations.UserAgencyChange.SearchRequest request);
        /// <summary>
        /// Takes the tax number and agency id as plain arguments rather than as a request object.
        /// </summary>
        Task<ServiceResult<List<PreviousColleagueModel>>> SearchPreviousColleagues(string taxNumber, int agencyId);
        /// <summary>Value: a message for the user.</summary>
        Task<ServiceResult<string>> VerifyTransfer(TransferRequest request);
    }
}

namespace Valratra.Meldavo.SharedModel.Services.Agency.V2
{
    using Valratra.Meldavo.SharedModel.Models.Agency;
    using Valratra.Meldavo.SharedModel.Operations.Agency;

    public interface IAgencyService
    {
        /// <summary>
        /// The answer comes in the Items of a ServiceListResult, not in a Value.
        /// </summary>
        Task<ServiceListResult<AgencyListItem>> GetAgencyList(ListAgenciesRequest request);
        Task<ServiceResult<AgencyModel>> GetById(int id);
    }
}
