/*
 * Entity service for Company that reads the first stored row and routes updates without an id onto
 * that row.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class CompanyService(
        AppDbContext dbContext,
        ICompanyRepository companyRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<Company>(dbContext, companyRepository, entityEventStore),
            ICompanyService
    {
        public async Task<Company?> GetAsync()
        {
            // Null is possible here, and UpdateAsync uses that to decide on an insert.
            return await _repository.GetFirstAsync();
        }

        // There is a single company row: an update without id goes to that row, or creates it.
        public override async Task<Company> UpdateAsync(Company company)
        {
            if (!company.Id.HasValue)
            {
                var current = await GetAsync();
                if (current == null)
                    return await AddAsync(company);

                // Copying Id and CreatedAt makes the base update target the stored row and keep
                // its creation time instead of the incoming value.
                company.Id = current.Id;
                company.CreatedAt = current.CreatedAt;
            }

            return await base.UpdateAsync(company);
        }
    }
}
