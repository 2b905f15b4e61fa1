using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IUserRepository : IBaseEntityRepository<User>
    {
        Task<User?> FindByUsernameAsync(string username, string[]? includes = null);
        /// <summary>
        /// Nullable results: callers must handle a username or PIN that matches no user.
        /// </summary>
        Task<User?> FindByPinCodeAsync(string pinCode, string[]? includes = null);
        Task<bool> PinCodeExistsAsync(string pinCode, Guid? userId = null);
    }
}
