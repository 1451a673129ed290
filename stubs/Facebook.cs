// Stand-in for the Facebook SDK (Facebook.Unity), sign-in and social. Not the service: the user
// is never logged in, and every call answers with an error.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public enum HttpMethod { GET, POST, DELETE }

    public interface IGraphResult
    {
        string RawResult { get; }
        string Error { get; }
    }

    class ErrorResult : IGraphResult
    {
        public string RawResult => "";
        public string Error => "not logged in";
    }

    public delegate void FacebookDelegate<T>(T result);

    public static class FB
    {
        public static bool IsLoggedIn => false;
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, Dictionary<string, string> formData = null) =>
            callback?.Invoke(new ErrorResult());
    }
}
