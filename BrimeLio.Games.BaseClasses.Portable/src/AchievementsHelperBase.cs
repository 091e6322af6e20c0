/*
 * Declares the asynchronous achievement operations a platform supplies: loading the published
 * achievements, publishing one achievement and defining a set through a game network provider. The
 * last two report success as a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrimeLio.Games.BaseClasses.Portable
{
    public abstract class AchievementsHelperBase
    {
        public abstract Task<IEnumerable<Achievement>> LoadPublishedAchievementsAsync();
        public abstract Task<bool> PublishAchievementAsync(Achievement achievement);
        public abstract Task<bool> DefineAchievementsAsync(Achievement[] achievements, IGameNetworkProvider gameNetworkProvider);
    }
}
