namespace Common.Utils
{
    /// <summary>
    /// A range of whole numbers, both ends included.
    /// </summary>
    public class Range
    {
        public Range(int min, int max)
        {
            Min = min;
            Max = max;
        }

        public int Min { get; }

        public int Max { get; }

        public bool Contains(int value) => value >= Min && value <= Max;
    }
}
