using System.Collections.Generic;
using System.Text.RegularExpressions;

// libgdiplus under Mono is not thread-safe: two tests measuring strings at once crash the test host
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace APIReport.Tests
{
    /// <summary>Reads the tables back out of getResult's HTML</summary>
    static class Html
    {
        private static readonly Regex dataCell = new Regex("<td align = \"\\w+\" style=\"(?<style>[^\"]*)\" width=\"(?<width>\\d+)\" height=\"\\d+\" bgcolor=\"#(?<bg>\\w{6})\"><font color = \"#(?<fg>\\w{6})\">(?<text>.*?)</font></td>");
        private static readonly Regex headerCell = new Regex("<td align = \"center\" style=\"[^\"]*\"(?: width=\"\\d+\")? ?height=\"\\d+\" bgcolor=\"#(?<bg>\\w{6})(?:\" colspan = \"(?<span>\\d+))?\"><font color = \"#\\w{6}\"><b>(?<text>.*?)</b>");

        /// <summary>the data rows, each a list of its cells</summary>
        public static List<List<Match>> rows(string html)
        {
            List<List<Match>> result = new List<List<Match>>();
            foreach (string row in Regex.Split(html, "<tr  >"))
            {
                List<Match> cells = new List<Match>();
                foreach (Match m in dataCell.Matches(row))
                    cells.Add(m);
                if (cells.Count > 0) result.Add(cells);
            }
            return result;
        }

        /// <summary>the header cells</summary>
        public static List<Match> header(string html)
        {
            List<Match> cells = new List<Match>();
            foreach (Match m in headerCell.Matches(html))
                cells.Add(m);
            return cells;
        }
    }
}
