using RestSharp;

namespace Dorrozo.Core.Helpers
{
    /// <summary>
    /// Sends one request per call with RestSharp; the body goes as JSON when it is not null.
    /// Failures are not thrown: callers read IsSuccessful on the response.
    /// </summary>
    public static class RestHelper
    {
        public static IRestResponse RSGet(string url, object body) => Gonder(url, body, Method.GET);

        public static IRestResponse RSPost(string url, object body) => Gonder(url, body, Method.POST);

        private static IRestResponse Gonder(string url, object body, Method method)
        {
            var client = new RestClient(url);
            var request = new RestRequest(method);
            if (body != null)
                request.AddJsonBody(body);
            return client.Execute(request);
        }
    }
}
