/*
 * Subclasses build each call with Request, which adds the token header and an optional serialized
 * body, then run it with Execute on the shared client. Execute records the outcome in
 * LastResponse, turns failures into exceptions and deserializes a successful body into T.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using RestSharp;
using SelsaRix.GarmeTia;

namespace SelsaRix.UploaderStorage
{
    /// <summary>
    /// The REST calls the storage APIs share: a bearer token, JSON in and out, and the last response
    /// kept for the log. A 401 is an APIUnauthorizedException, any other failure an APIException.
    /// </summary>
    public abstract class CloudApi
    {
        protected readonly RestClient Client;

        protected CloudApi(string baseUrl, string token)
        {
            Client = new RestClient(baseUrl);
            Token = token;
        }

        public string Token { get; }

        public string LastResponse { get; private set; }

        protected RestRequest Request(string resource, Method method, object jsonBody = null)
        {
            var request = new RestRequest(resource, method);
            request.AddHeader("Authorization", "Bearer " + Token);
            if (jsonBody != null)
                request.AddParameter("application/json", JsonConvert.SerializeObject(jsonBody), ParameterType.RequestBody);
            return request;
        }

        protected T Execute<T>(RestRequest request)
        {
            IRestResponse response = Client.Execute(request);
            // This is set before the status checks, so LastResponse also describes failed calls.
            LastResponse = $"status:'{response.StatusCode}'. content:'{response.Content}'";
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                throw new APIUnauthorizedException("Storage authorization error: {0}", response.Content);
            // Any status outside 200–299, such as 404 or 302, counts as an error.
            if ((int)response.StatusCode < 200 || (int)response.StatusCode > 299)
                throw new APIException("Storage request error. {0}", LastResponse);
            // An empty or whitespace body, as with a 204, yields default(T), which is null for
            // class types.
            return string.IsNullOrWhiteSpace(response.Content) ? default(T) : JsonConvert.DeserializeObject<T>(response.Content);
        }
    }
}
