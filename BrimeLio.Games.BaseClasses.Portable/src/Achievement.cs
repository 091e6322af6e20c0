/*
 * Holds one achievement's point value and title, and flags for whether it has been achieved and
 * whether it has been published.
 */
namespace BrimeLio.Games.BaseClasses.Portable
{
    public class Achievement
    {
        public int Points { get; set; }
        public string Title { get; set; }
        public bool Achieved { get; set; }
        public bool Published { get; set; }
    }
}
