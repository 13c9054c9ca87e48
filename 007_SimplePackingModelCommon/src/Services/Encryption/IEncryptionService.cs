using FluentResults;

namespace SimplePacking.Model.Common.Services.Encryption
{
    /// <summary>
    /// Сервис шифрования
    /// </summary>
    public interface IEncryptionService
	{
		/// <summary>
		/// Шифрует данные
		/// </summary>
		/// <param name="data">Данные</param>
		/// <returns>Base64 - строка с зашифрованными данными</returns>
		string Encrypt(string data);

		/// <summary>
		/// Дешифрует base64 строку
		/// </summary>
		/// <param name="base64data">Данные</param>
		/// <returns>Расшифрованные данные или null</returns>
		Result<string> Decrypt(string base64data);
	}
}
