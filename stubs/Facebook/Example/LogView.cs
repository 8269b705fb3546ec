// Stand-in for the Facebook SDK example's log view: keeps the lines logged to it.
using System.Collections.Generic;

namespace Facebook.Unity.Example
{
    public static class LogView
    {
        public static readonly List<string> Lines = new List<string>();

        public static void AddLog(string log)
        {
            Lines.Add(log);
        }
    }
}
