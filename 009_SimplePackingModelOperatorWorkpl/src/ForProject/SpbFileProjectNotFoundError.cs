using FluentResults;

namespace SimplePacking.Model.OperatorWorkplace.Services.ForProject
{
	/// <summary>
	/// Файл проекта .spb не найден (или не выбран)
	/// </summary>
	public class SpbFileProjectNotFoundError : Error
	{
		public static SpbFileProjectNotFoundError Instance { get; } = new SpbFileProjectNotFoundError();
	}
}
