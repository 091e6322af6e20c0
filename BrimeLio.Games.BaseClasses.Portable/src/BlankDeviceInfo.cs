/*
 * An IDeviceInfo whose Model and Version always return the empty string and which holds no state
 * of its own.
 */
namespace BrimeLio.Games.BaseClasses.Portable
{
    public class BlankDeviceInfo : IDeviceInfo
    {
        public string Model
        {
            get
            {
                return string.Empty;
            }
        }

        public string Version
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
