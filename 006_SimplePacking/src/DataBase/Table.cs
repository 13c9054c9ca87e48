namespace SimplePacking.DataBase
{
    /// <summary>
    /// Names of the marking code tables of the project's data set and of their columns, read through nameof.
    /// </summary>
    public static class Table
    {
        public static class HonestSigns
        {
            public const string Id = nameof(Id);
            public const string Name = nameof(Name);
            public const string SourceFilePath = nameof(SourceFilePath);
            public const string Count = nameof(Count);
            public const string LoadDateTime = nameof(LoadDateTime);
        }

        public static class HonestSignCodes
        {
            public const string HonestSignId = nameof(HonestSignId);
            public const string Code = nameof(Code);
        }
    }
}
