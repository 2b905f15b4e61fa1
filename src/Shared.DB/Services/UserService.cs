using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services;

/// <summary>
/// Entity service for users, with lookups by username and by PIN code. Each lookup passes straight
/// to IUserRepository with the includes names unchanged.
/// </summary>
public class UserService(
    AppDbContext dbContext,
    IEmployeeRepository employeeRepository,
    IUserRepository userRepository,
    IEntityEventStore entityEventStore)
    : BaseDBEntityService<User>(dbContext, userRepository, entityEventStore),
        IUserService
{
    private readonly IEmployeeRepository _employeeRepository = employeeRepository;
    private readonly IUserRepository _userRepository = userRepository;

    /// <summary>
    /// Finds a user by their username
    /// </summary>
    /// <param name="username">The username to search for</param>
    /// <param name="includes">Array of related entity names to include</param>
    /// <returns>The found user or null if not found</returns>
    public async Task<User?> FindByUsernameAsync(string username, string[] includes = null)
    {
        return await _userRepository.FindByUsernameAsync(username, includes);
    }

    public async Task<User?> FindByPinCodeAsync(string pinCode, string[] includes = null)
    {
        return await _userRepository.FindByPinCodeAsync(pinCode, includes);
    }

    /// <summary>
    /// userId is passed to the repository exactly as given and may be null.
    /// </summary>
    public async Task<bool> PinCodeExistsAsync(string pinCode, Guid? userId)
    {
        return await _userRepository.PinCodeExistsAsync(pinCode, userId);
    }
}
