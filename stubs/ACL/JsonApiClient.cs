// Stands in for ACL's JsonApiClient, from the maker's library that no registry serves.
using Newtonsoft.Json;

namespace ACL;

public abstract class JsonApiClient(string baseUrl)
{
    private static readonly HttpClient HttpClient = new();

    protected abstract JsonSerializerSettings JsonSerializerSettings { get; }

    protected async Task<T?> GetData<T>(string path, Dictionary<string, string> parameters)
    {
        var query = await new FormUrlEncodedContent(parameters).ReadAsStringAsync();
        using var response = await HttpClient.GetAsync($"{baseUrl.TrimEnd('/')}/{path}?{query}");
        response.EnsureSuccessStatusCode();
        return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync(), JsonSerializerSettings);
    }
}
