// Stand-in for the CRM API's data: the agencies and agents that ComplianceServiceStub and
// AgencyServiceStub answer from, read from a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Valratra.Meldavo.SharedModel.Models.AgentAwards;
using Valratra.Meldavo.SharedModel.Models.AgentIncidents;
using Valratra.Meldavo.SharedModel.Models.AgentTrainings;
using Valratra.Meldavo.SharedModel.Models.RankingPenalty;

namespace Stubs
{
    public class CrmData
    {
        public List<AgencyRecord> Agencies { get; set; } = new List<AgencyRecord>();
        public List<AgentRecord> Agents { get; set; } = new List<AgentRecord>();

        public static CrmData Load(string path)
        {
            return JsonSerializer.Deserialize<CrmData>(File.ReadAllText(path), new JsonSerializerOptions(JsonSerializerDefaults.Web));
        }
    }

    public class AgencyRecord
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
    }

    public class AgentRecord
    {
        public string InetUserId { get; set; }
        public string FiscalIdNumber { get; set; }
        public string DocumentNumber { get; set; }
        public string ShortName { get; set; }
        public string EmailAddress { get; set; }
        public string ProfileDescription { get; set; }
        /// <summary>The agency the agent belongs to now.</summary>
        public int AgencyId { get; set; }
        public List<AgencyChangeRecord> AgencyChanges { get; set; } = new List<AgencyChangeRecord>();
        public List<AgentTrainingsModel> Trainings { get; set; } = new List<AgentTrainingsModel>();
        public List<AgentAwardsModel> Awards { get; set; } = new List<AgentAwardsModel>();
        public List<ProductionRecord> Production { get; set; } = new List<ProductionRecord>();
        public List<RankingPenaltyModel> Penalties { get; set; } = new List<RankingPenaltyModel>();
        public List<AgentIncidentsModel> Incidents { get; set; } = new List<AgentIncidentsModel>();
    }

    public class AgencyChangeRecord
    {
        public DateTime Date { get; set; }
        public string ChangeType { get; set; }
        public int AgencyId { get; set; }
    }

    public class ProductionRecord
    {
        public DateTime Date { get; set; }
        public decimal Value { get; set; }
    }
}

namespace Stubs
{
    using System.Threading.Tasks;
    using Valratra.Meldavo.SharedModel;

    internal static class Answer
    {
        public static Task<ServiceResult<T>> Ok<T>(T value)
        {
            return Task.FromResult(new ServiceResult<T> { IsSuccess = true, Value = value });
        }

        public static Task<ServiceResult<T>> Fail<T>(string error)
        {
            return Task.FromResult(new ServiceResult<T> { IsSuccess = false, Errors = { error } });
        }
    }
}
