using System;

namespace Alvolia
{
    /// <summary>
    /// One chat found by an IM scanner, with the name of the program it came from.
    /// </summary>
    public class Chat
    {
        public Chat()
        {
        }

        public Chat(string chatName, string displayName, DateTime created, string source)
        {
            ChatName = chatName;
            DisplayName = displayName;
            Created = created;
            Source = source;
        }

        public string ChatName { get; set; }
        public string DisplayName { get; set; }
        public DateTime Created { get; set; }
        public string Source { get; set; }
    }
}
