namespace Util
{
    /// <summary>
    /// One listed trace: what it is (Title) and where or what it is (Value).
    /// </summary>
    public class LocalRecords
    {
        public LocalRecords()
        {
        }

        public LocalRecords(string title, string value)
        {
            Title = title;
            Value = value;
        }

        public string Title { get; set; }
        public string Value { get; set; }
    }
}
