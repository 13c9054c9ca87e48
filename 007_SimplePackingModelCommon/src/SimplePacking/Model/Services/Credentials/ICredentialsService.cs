using System.Threading;
using System.Threading.Tasks;
using FluentResults;

namespace SimplePacking.Model.Services.Credentials
{
    /// <summary>
    /// Зашифрованное хранилище данных авторизации: один файл на тип
    /// </summary>
    public interface ICredentialsService
    {
        Task<Result<T>> GetCredentialsAsync<T>(CancellationToken ct);

        Task PutCredentialsAsync<T>(T creds, CancellationToken ct);
    }
}
