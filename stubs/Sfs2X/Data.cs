// Stand-in for the SmartFoxServer 2X client API, written for this project.

using System.Globalization;

namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        void PutUtfString(string key, string val);
        string GetUtfString(string key);
        void PutDouble(string key, double val);
        double GetDouble(string key);
        void PutBool(string key, bool val);
        bool ContainsKey(string key);
    }

    // Values are kept as plain objects; getters convert leniently and return null/0/false for missing keys.
    public class SFSObject : ISFSObject
    {
        private readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public void PutUtfString(string key, string val) => data[key] = val;
        public void PutDouble(string key, double val) => data[key] = val;
        public void PutBool(string key, bool val) => data[key] = val;

        public string GetUtfString(string key) =>
            Find(key) is object v ? Convert.ToString(v, CultureInfo.InvariantCulture) : null;

        public double GetDouble(string key) =>
            Find(key) is object v ? Convert.ToDouble(v, CultureInfo.InvariantCulture) : 0;

        public bool ContainsKey(string key) => data.ContainsKey(key);

        private object Find(string key) => data.TryGetValue(key, out var v) ? v : null;
    }
}
