using System;
using FluentResults;

namespace SimplePacking.Model.OperatorWorkplace.Services.ForProject
{
	/// <summary>
	/// project.xml из .spb-файла не загрузился в Common.Project
	/// </summary>
	public class LegacyProjectLoadingError : Error
	{
		public Exception LoadingException { get; }

		public LegacyProjectLoadingError(Exception loadingException)
			: base(loadingException.Message)
		{
			LoadingException = loadingException;
		}
	}
}
