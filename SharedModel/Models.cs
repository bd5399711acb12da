/*
 * Plain data carriers for the CRM's compliance screens: an agent and a former colleague, agencies,
 * and an agent's awards, incidents, trainings, ranking penalties and agency changes, each kind in
 * its own namespace under Models. They hold values only, with no checks or logic, and the stubs
 * and test data fill them directly. Most dates and the award year are nullable so a record can
 * lack them; HtmlHelper.ConvertDateToString writes "n/d" for a null date.
 */
using System;

namespace Valratra.Meldavo.SharedModel.Models.Agents
{
    public class AgentModel
    {
        public string InetUserId { get; set; }
        public string ShortName { get; set; }
        public string EmailAddress { get; set; }
        public string FiscalIdNumber { get; set; }
    }

    public class PreviousColleagueModel
    {
        public string AgentName { get; set; }
        public string ProfileDescription { get; set; }
        public string AgencyName { get; set; }
        public string EmailAddress { get; set; }
        public string FiscalIdNumber { get; set; }
    }
}

namespace Valratra.Meldavo.SharedModel.Models.Agency
{
    public class AgencyListItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class AgencyModel
    {
        public int Id { get; set; }
        public string ShortName { get; set; }
    }
}

namespace Valratra.Meldavo.SharedModel.Models.AgentAwards
{
    public class AgentAwardsModel
    {
        public int? AwardYear { get; set; }
        /// <summary>
        /// May be null, as in the test data, so code that reads Description must check it first.
        /// </summary>
        public AgentAwardType AgentAwardType { get; set; }
    }

    public class AgentAwardType
    {
        public string Description { get; set; }
    }
}

namespace Valratra.Meldavo.SharedModel.Models.AgentIncidents
{
    public class AgentIncidentsModel
    {
        public DateTime? CreatedDate { get; set; }
        public string Note { get; set; }
    }
}

namespace Valratra.Meldavo.SharedModel.Models.AgentTrainings
{
    public class AgentTrainingsModel
    {
        public DateTime? TrainingDate { get; set; }
        public AgentTrainingType AgentTrainingType { get; set; }
    }

    public class AgentTrainingType
    {
        public string Name { get; set; }
    }
}

namespace Valratra.Meldavo.SharedModel.Models.RankingPenalty
{
    public class RankingPenaltyModel
    {
        /// <summary>
        /// Unlike the other years and dates here, this one is not nullable, so a missing value
        /// reads as 0.
        /// </summary>
        public int Year { get; set; }
        public decimal MovementValue { get; set; }
        public string Note { get; set; }
    }
}

namespace Valratra.Meldavo.SharedModel.Models.UserAgencyChange
{
    public class UserAgencyChangeModel
    {
        public DateTime? ChangeDate { get; set; }
        public UserAgencyChangeType ChangeType { get; set; }
        /// <summary>
        /// Agency.AgencyModel resolves through the enclosing Models namespace to the class in
        /// Models.Agency.
        /// </summary>
        public Agency.AgencyModel Agency { get; set; }
    }

    public class UserAgencyChangeType
    {
        public string ChangeType { get; set; }
    }
}
