using System;

namespace Util
{
    public class FileItem
    {
        public FileItem()
        {
        }

        public FileItem(string path, DateTime date)
        {
            Path = path;
            Date = date;
        }

        public string Path { get; set; }
        public DateTime Date { get; set; }
    }
}
