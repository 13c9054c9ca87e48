namespace SimplePacking.Model.OperatorWorkplace.Services.ForProject
{
	/// <summary>
	/// Настройки загруженного проекта
	/// </summary>
	public class SpbProjectSettings
	{
		/// <summary>
		/// Путь к .spb-файлу проекта
		/// </summary>
		public string SpbFileName { get; set; }
	}
}
