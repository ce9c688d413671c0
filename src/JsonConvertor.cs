/*
 * Pulls the message out of an error body shaped as {"error":{"message":...}}, and falls back to a
 * fixed text or to the raw input.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CommonAPI
{
    public class GraphErrorResponse
    {
        public GraphErrorDetail Error { get; set; }
    }

    public class GraphErrorDetail
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }

    public static class JsonConvertor
    {
        public static string GetErrorMessage(string json)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(json))
                    return "Empty error response";

                var result = JsonConvert.DeserializeObject<GraphErrorResponse>(json);
                // Valid JSON without error.message yields "Unknown error".
                return result?.Error?.Message ?? "Unknown error";
            }
            catch
            {
                // If typed deserialization throws, a loose JObject read is tried instead, and if
                // that also fails the raw text is returned.
                try
                {
                    var jo = JObject.Parse(json);
                    return jo["error"]?["message"]?.ToString() ?? json;
                }
                catch
                {
                    return json;
                }
            }
        }
    }

}
