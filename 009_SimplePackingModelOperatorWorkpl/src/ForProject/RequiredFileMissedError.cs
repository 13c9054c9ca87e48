using FluentResults;

namespace SimplePacking.Model.OperatorWorkplace.Services.ForProject
{
	/// <summary>
	/// В .spb-файле нет обязательного файла
	/// </summary>
	public class RequiredFileMissedError : Error
	{
		public string FileName { get; }

		public RequiredFileMissedError(string fileName)
			: base($"Required file {fileName} is missed")
		{
			FileName = fileName;
		}
	}
}
