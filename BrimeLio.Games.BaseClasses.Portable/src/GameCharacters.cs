using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BrimeLio.Games.BaseClasses.Portable
{
    /// <summary>
    /// Character registry that finds characters through declared fields and keeps a separate cache
    /// for each GC type.
    /// </summary>
    public abstract class GameCharacters<GC> where GC : GameCharacter
    {
        private static List<List<GC>> _characterCache = new List<List<GC>>();

        public static GC GetCharacter(System.Type charactersType, int characterId)
        {
            // Throws if no character has the id.
            return GameCharacters<GC>.GetAllCharacters(charactersType)
                .First(c => c.Id == characterId);
        }

        public static List<GC> GetAllCharacters(System.Type charactersType)
        {
            foreach (var cachedList in _characterCache)
            {
                // A cached list matches when its items are of the types of the requested
                // container's fields.
                if (cachedList.Any(item => charactersType.GetTypeInfo().DeclaredFields.Any(fieldInfo => fieldInfo.FieldType == item.GetType())))
                {
                    return cachedList;
                }
            }

            // Every declared field of a GC subtype, static or not, gives one new instance.
            var fieldInfos = charactersType.GetTypeInfo().DeclaredFields.Where(fieldInfo => fieldInfo.FieldType.GetTypeInfo().IsSubclassOf(typeof(GC)));
            var result = new List<GC>();
            foreach (var fieldInfo in fieldInfos)
            {
                // Each character type needs a public parameterless constructor.
                result.Add(System.Activator.CreateInstance(fieldInfo.FieldType) as GC);
            }

            // If the list is empty it can never match later, so the lookup is rebuilt on each
            // call.
            _characterCache.Add(result);
            return result;
        }
    }
}
