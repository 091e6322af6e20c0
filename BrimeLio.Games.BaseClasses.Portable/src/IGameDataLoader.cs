using System.Threading.Tasks;

namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Describes the functions necessary to load data for a given game.
    /// </summary>
    public interface IGameDataLoader<GAMEDATA, GAMEDATAVALS, HIGHSCORE, HIGHSCORETABLE>
        where GAMEDATA : IBaseGameData<GAMEDATAVALS, HIGHSCORETABLE, HIGHSCORE>
        where HIGHSCORE : HighScore
        where HIGHSCORETABLE : HighScoreTable<HIGHSCORE>
    {
        /// <summary>
        /// Loads the data.
        /// </summary>
        /// <returns>An instance of the Game's 'IBaseGameData' object.</returns>
        Task<GAMEDATA> LoadData();
    }
}
