// Stand-in for the CRM API's agency service (IAgencyService): answers from CrmData.
using System.Linq;
using System.Threading.Tasks;
using Valratra.Meldavo.SharedModel;
using Valratra.Meldavo.SharedModel.Models.Agency;
using Valratra.Meldavo.SharedModel.Operations.Agency;
using Valratra.Meldavo.SharedModel.Services.Agency.V2;

namespace Stubs
{
    public class AgencyServiceStub : IAgencyService
    {
        private readonly CrmData data;

        public AgencyServiceStub(CrmData data)
        {
            this.data = data;
        }

        public Task<ServiceListResult<AgencyListItem>> GetAgencyList(ListAgenciesRequest request)
        {
            return Task.FromResult(new ServiceListResult<AgencyListItem>
            {
                IsSuccess = true,
                Items = data.Agencies.Select(a => new AgencyListItem { Id = a.Id, Name = a.Name }).ToList()
            });
        }

        public Task<ServiceResult<AgencyModel>> GetById(int id)
        {
            var agency = data.Agencies.FirstOrDefault(a => a.Id == id);
            return agency == null
                ? Answer.Fail<AgencyModel>($"Agência {id} desconhecida.")
                : Answer.Ok(new AgencyModel { Id = agency.Id, ShortName = agency.ShortName });
        }
    }
}
