using System;
using Common;

namespace SimplePacking.Model.OperatorWorkplace.Services.ForProject
{
	/// <summary>
	/// Проект из .spb-файла и срок действия его подписки
	/// </summary>
	public class SpbProject
	{
		private static readonly TimeSpan AboutToBeExpiredPeriod = TimeSpan.FromDays(3);

		public SpbProject(string fileName, Project project, DateTime expiresAt)
		{
			FileName = fileName;
			Project = project;
			ExpiresAt = expiresAt;
		}

		public string FileName { get; }

		public Project Project { get; }

		/// <summary>
		/// Окончание подписки, местное время
		/// </summary>
		public DateTime ExpiresAt { get; }

		public bool CanExecute() => DateTime.Now < ExpiresAt;

		public bool GetIsAboutToBeExpired() => ExpiresAt - DateTime.Now < AboutToBeExpiredPeriod;
	}
}
