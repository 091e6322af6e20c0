/*
 * Persists the game's data object as JSON in a single file in PCLStorage local storage. LoadData
 * reads the file text through LoadDataString and deserializes it, and returns a fresh default
 * object when the file is missing or empty. SaveData serializes the object to a string and passes
 * it to SaveDataString, which replaces any existing file. The string-level methods are virtual, so
 * a subclass can redirect storage while keeping the JSON handling. Both string-level methods wrap
 * any storage exception in a NotImplementedException that carries the original as its inner
 * exception.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PCLStorage;
using BrimeLio.Games.BaseClasses.Portable;

namespace BrimeLio.Games.BirdVsDrone.Portable
{
    public class BirdVsDroneDataLoader : IGameDataLoader<BirdVsDroneData, BirdVsDroneDataUpdateValues, LocalHighScore, LocalHighScoreTable>
    {
        // file name which handles the data
        String filename = "data.json";

        public virtual async Task<BirdVsDroneData> LoadData()
        {
            JsonSerializer serializer = JsonSerializer.Create();
            String data = await LoadDataString();
            // A null result (no file) and empty text both go to a new default object instead of a
            // deserialization attempt.
            if (!String.IsNullOrEmpty(data))
                using (StringReader reader = new StringReader(data))
                    using (JsonTextReader jsonReader = new JsonTextReader(reader))
                        return serializer.Deserialize<BirdVsDroneData>(jsonReader);
            return new BirdVsDroneData();
        }

        public virtual async Task SaveData(BirdVsDroneData data)
        {
            JsonSerializer serializer = JsonSerializer.Create();
            using (StringWriter stringWriter = new StringWriter())
            using (JsonTextWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                serializer.Serialize(jsonWriter, data);
                String dataAsString = stringWriter.ToString();
                await SaveDataString(dataAsString);
            }
        }

        protected virtual async Task SaveDataString(String dataAsString)
        {
            try
            {
                // ReplaceExisting overwrites the earlier file, so only the most recent save
                // survives.
                IFile myFile = await FileSystem.Current.LocalStorage.CreateFileAsync(filename, CreationCollisionOption.ReplaceExisting);
                await myFile.WriteAllTextAsync(dataAsString);
            }
            catch (Exception e)
            {
                throw new NotImplementedException("IO exception handling not implemented.", e);
            }
        }

        protected virtual async Task<String> LoadDataString()
        {
            try
            {
                IFolder localFolder = FileSystem.Current.LocalStorage;
                // Existence is checked first so that a missing file yields null instead of an
                // exception from GetFileAsync.
                if (await localFolder.CheckExistsAsync(filename) == ExistenceCheckResult.FileExists)
                    return await (await localFolder.GetFileAsync(filename)).ReadAllTextAsync();
                else
                    return null;
            }
            catch (Exception e)
            {
                throw new NotImplementedException("IO exception handling not implemented.", e);
            }
        }
    }
}
