/*
 * Request objects for the calls of IComplianceService and IAgencyService. Each search sits in its
 * own namespace so that all of them can be named SearchRequest, and callers tell them apart by
 * namespace, as in Operations.Agent.SearchRequest.
 */
namespace Valratra.Meldavo.SharedModel.Operations.Agent
{
    /// <summary>
    /// Finds agents by TaxNumber, or by DocumentNumber when TaxNumber is empty.
    /// </summary>
    public class SearchRequest
    {
        public string TaxNumber { get; set; }
        public string DocumentNumber { get; set; }
    }
}

namespace Valratra.Meldavo.SharedModel.Operations.AgentAwards
{
    public class SearchRequest
    {
        public string TaxNumber { get; set; }
    }
}

namespace Valratra.Meldavo.SharedModel.Operations.AgentIncidents
{
    public class SearchRequest
    {
        public string TaxNumber { get; set; }
    }
}

namespace Valratra.Meldavo.SharedModel.Operations.AgentTrainings
{
    public class SearchRequest
    {
        public string TaxNumber { get; set; }
    }
}

namespace Valratra.Meldavo.SharedModel.Operations.RankingAgentProduction
{
    public class SearchRequest
    {
        public string TaxNumber { get; set; }
    }
}

namespace Valratra.Meldavo.SharedModel.Operations.RankingPenalty
{
    public class SearchRequest
    {
        public string TaxNumber { get; set; }
    }
}

namespace Valratra.Meldavo.SharedModel.Operations.UserAgencyChange
{
    public class SearchRequest
    {
        public string TaxNumber { get; set; }
    }
}

namespace Valratra.Meldavo.SharedModel.Operations.Agency
{
    /// <summary>
    /// Carries no filter, yet GetAgencyList still takes it as its argument.
    /// </summary>
    public class ListAgenciesRequest
    {
    }
}

namespace Valratra.Meldavo.SharedModel.Operations.Compliance
{
    /// <summary>
    /// Input of VerifyTransfer: AgentId is a string, while TargetAgencyId is the int Id that
    /// AgencyListItem and AgencyModel use.
    /// </summary>
    public class TransferRequest
    {
        public string AgentId { get; set; }
        public int TargetAgencyId { get; set; }
    }
}
